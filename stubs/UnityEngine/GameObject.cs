// Stand-in for the Unity engine: GameObject (components, activation, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true;	// activeSelf
		internal bool live;			// in the scene (a prefab template never is)
		internal bool keep;			// DontDestroyOnLoad

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { Engine.Adopt(this); }
		internal GameObject(string name, bool unused) {
			this.name = name;
			transform = new Transform();
			Attach(transform);
		}

		internal void Attach(Component c) {
			components.Add(c);
			c.go = this;
		}

		public bool activeInHierarchy { get { return live && ActiveChain; } }
		// The old property: reads activeInHierarchy, sets activeSelf.
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		// activeSelf up to the root; a template answers from its file flags.
		internal bool ActiveChain { get { return self && (transform.parent is null || transform.parent.gameObject.ActiveChain); } }

		public void SetActive(bool value) {
			self = value;
			if (live) Engine.Refresh(this);
		}

		public void SetActiveRecursively(bool state) {
			SetFlag(this, state);
			if (live) Engine.Refresh(this);
		}
		static void SetFlag(GameObject g, bool state) {
			g.self = state;
			foreach (Transform t in g.transform.children) SetFlag(t.gameObject, state);
		}

		public Component GetComponent(Type type) { return components.Find(c => type.IsInstanceOfType(c)); }
		public Component GetComponent(string type) { return components.Find(c => c.GetType().Name == type); }
		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }

		// Depth first, only on active objects, as in Unity 4.
		public Component GetComponentInChildren(Type type) {
			List<Component> found = Search(type, true);
			return found.Count > 0 ? found[0] : null;
		}
		public T GetComponentInChildren<T>() where T : Component { return GetComponentInChildren(typeof(T)) as T; }
		public Component[] GetComponentsInChildren(Type type) { return Search(type, false).ToArray(); }

		List<Component> Search(Type type, bool first) {
			var found = new List<Component>();
			if (ActiveChain) Walk(this, type, found, first);
			return found;
		}
		static void Walk(GameObject g, Type type, List<Component> found, bool first) {
			if (!g.self) return;
			foreach (Component c in g.components)
				if (type.IsInstanceOfType(c)) {
					found.Add(c);
					if (first) return;
				}
			foreach (Transform t in g.transform.children) {
				Walk(t.gameObject, type, found, first);
				if (first && found.Count > 0) return;
			}
		}

		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			var c = (Component)Serial.New(type);
			Attach(c);
			if (live) {
				Engine.objects.Add(c);
				Engine.Sync(c);
			}
			return c;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			Engine.Send(this, methodName, value, options, false);
		}
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, options, false); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			Engine.Send(this, methodName, parameter, options, true);
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, options, true); }

		public Rigidbody rigidbody { get { return GetComponent(typeof(Rigidbody)) as Rigidbody; } }
		public Collider collider { get { return GetComponent(typeof(Collider)) as Collider; } }
		public Animation animation { get { return GetComponent(typeof(Animation)) as Animation; } }
	}
}
