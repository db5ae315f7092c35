// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour and Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject go;
		internal bool awoken, isOn, started;	// Awake sent; OnEnable sent (live, active, enabled); Start sent

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		internal bool Enabled { get { return !(this is Behaviour b) || b.enabled; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return go.GetComponentsInChildren(type); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			go.SendMessage(methodName, value, options);
		}
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			go.BroadcastMessage(methodName, parameter, options);
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, options); }

		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public Animation animation { get { return go.animation; } }
	}

	public class Behaviour : Component {
		[SerializeField] bool m_Enabled = true;

		public bool enabled {
			get { return m_Enabled; }
			set {
				m_Enabled = value;
				if (go is not null) Engine.Sync(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.StartCoroutine(this, routine);
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
	}

	public class Transform : Component {
		Vector3 pos;
		Quaternion rot = Quaternion.identity;
		Vector3 scale = Vector3.one;
		Transform par;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get { return pos; } set { pos = value; } }
		public Quaternion localRotation { get { return rot; } set { rot = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }

		public Vector3 position {
			get { return par is null ? pos : par.TransformPoint(pos); }
			set { pos = par is null ? value : par.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return par is null ? rot : par.rotation * rot; }
			set { rot = par is null ? value : Quaternion.Inverse(par.rotation) * value; }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		/// <summary>
		/// Unity exposes this as the public lossyScale property and takes rotation into account;
		/// here it stays private and multiplies local scales up the parent chain with rotation
		/// ignored.
		/// </summary>
		Vector3 LossyScale() { return par is null ? scale : Vector3.Scale(par.LossyScale(), scale); }

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 v = rot * Vector3.Scale(scale, p) + pos;
			return par is null ? v : par.TransformPoint(v);
		}
		/// <summary>
		/// Private in this stub, whereas Unity's Transform.InverseTransformPoint is public.
		/// </summary>
		Vector3 InverseTransformPoint(Vector3 p) {
			if (par is not null) p = par.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(rot) * (p - pos);
			return new Vector3(v.x / scale.x, v.y / scale.y, v.z / scale.z);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent {
			get { return par; }
			set {
				Vector3 p = position, s = LossyScale();
				Quaternion r = rotation;
				if (par is not null) par.children.Remove(this); else Engine.roots.Remove(go);
				par = value;
				if (par is not null) par.children.Add(this); else if (go.live) Engine.roots.Add(go);
				position = p;
				rotation = r;
				Vector3 ps = par is null ? Vector3.one : par.LossyScale();
				scale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
				if (go.live) Engine.Refresh(go);
			}
		}
		internal void SetParentRaw(Transform p) {
			par = p;
			p.children.Add(this);
		}

		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
		/// throws a UnityException for a child out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }

		// A path of child names; inactive children too.
		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				t = t.children.Find(c => c.name == part);
				if (t is null) return null;
			}
			return t;
		}
	}
}
