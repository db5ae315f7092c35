// Stand-in for the Unity engine: Object (instance ids, fake null, Instantiate, Destroy) and the copy of serialized state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		static int lastId;
		readonly int id = ++lastId;
		string objName;
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }
		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// A destroyed object equals null and is false, though the C# reference is not null.
		static bool IsNull(Object o) { return o is null || o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object x ? this == x : o == null && destroyed; }
		public override int GetHashCode() { return id; }

		public static Object Instantiate(Object original) { return Serial.Clone(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Serial.Clone(original, t => { t.position = position; t.rotation = rotation; });
		}

		// Takes effect at the end of the frame. A Transform cannot be destroyed.
		public static void Destroy(Object obj) {
			if (obj is Transform) {
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
				return;
			}
			if (!IsNull(obj)) Engine.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			(target as GameObject ?? ((Component)target).gameObject).keep = true;
		}

		// Live objects (in a scene, not destroyed, on an object active in the hierarchy), in creation order.
		public static Object[] FindObjectsOfType(Type type) {
			var found = new List<Object>();
			foreach (Object o in Engine.objects)
				if (!o.destroyed && type.IsInstanceOfType(o) && (o as GameObject ?? ((Component)o).gameObject).activeInHierarchy) found.Add(o);
			return found.ToArray();
		}
	}

	// Serialized state (see the contract): public or [SerializeField] instance fields, not [NonSerialized],
	// not readonly, on the class and its bases. Instantiate copies them; the scene reader sets them.
	internal static class Serial {
		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

		internal static FieldInfo[] Fields(Type t) {
			FieldInfo[] r;
			if (fields.TryGetValue(t, out r)) return r;
			var list = new List<FieldInfo>();
			for (Type k = t; k != null && k != typeof(object); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly) list.Add(f);
			return fields[t] = list.ToArray();
		}

		internal static object New(Type t) {
			bool ctor = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
			return ctor ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		// Values Unity copies; a field of another reference type keeps what the constructor made.
		static bool Copied(Type t) {
			if (t.IsArray) return Copied(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copied(t.GetGenericArguments()[0]);
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || Plain(t);
		}

		// A [Serializable] class of the game or the stand-ins, not a collection or a delegate.
		static bool Plain(Type t) {
			return t.IsClass && t.Assembly == typeof(Object).Assembly && t.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(IEnumerable).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map) {
			foreach (FieldInfo f in Fields(from.GetType()))
				if (Copied(f.FieldType)) f.SetValue(to, Copy(f.GetValue(from), map));
		}

		// Deep copy; references to objects inside the copied tree point at the copies.
		static object Copy(object v, Dictionary<Object, Object> map) {
			Object o = v as Object;
			if (o is not null) {
				Object m;
				return map.TryGetValue(o, out m) ? m : o;
			}
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Array a) {
				Array r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map), i);
				return r;
			}
			if (v is IList l) {
				var r = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in l) r.Add(Copy(x, map));
				return r;
			}
			object n = New(v.GetType());
			CopyFields(v, n, map);
			return n;
		}

		internal static Object Clone(Object original, Action<Transform> place) {
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(src, null, map);
			root.name = src.name + "(Clone)";
			Transform t = root.transform;
			t.localPosition = src.transform.position;
			t.localRotation = src.transform.rotation;
			t.localScale = src.transform.localScale;
			if (place != null) place(t);
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			Engine.Adopt(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject g, Transform parent, Dictionary<Object, Object> map) {
			var c = new GameObject(g.name, false) { tag = g.tag, layer = g.layer };
			c.self = g.self;
			map[g] = c;
			map[g.transform] = c.transform;
			c.transform.localPosition = g.transform.localPosition;
			c.transform.localRotation = g.transform.localRotation;
			c.transform.localScale = g.transform.localScale;
			foreach (Component k in g.components) {
				if (k is Transform) continue;
				var n = (Component)New(k.GetType());
				c.Attach(n);
				map[k] = n;
			}
			if (parent is not null) c.transform.SetParentRaw(parent);
			foreach (Transform ch in g.transform.children) CopyTree(ch.gameObject, c.transform, map);
			return c;
		}
	}
}
