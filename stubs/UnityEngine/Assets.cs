// Stand-in for the Unity engine: the scene and prefab file reader, Resources, TextAsset and WWW (file URLs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
	// Reads the JSON files of the contract: a scene is an array of root objects, a prefab one object.
	// Objects and components are built first, then the fields are set, so "#Root/Child" can point anywhere in the file.
	internal sealed class SceneReader {
		readonly List<GameObject> roots = new List<GameObject>();
		readonly List<(object target, JsonElement fields)> work = new List<(object, JsonElement)>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static List<GameObject> ReadScene(string file) {
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file))) {
				var r = new SceneReader();
				foreach (JsonElement e in doc.RootElement.EnumerateArray()) r.Build(e, null);
				r.Apply();
				return r.roots;
			}
		}

		// The template is handed to cache before its fields are set, so prefabs may name each other.
		internal static GameObject ReadPrefab(string file, Action<GameObject> cache) {
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file))) {
				var r = new SceneReader();
				GameObject g = r.Build(doc.RootElement, null);
				cache(g);
				r.Apply();
				return g;
			}
		}

		GameObject Build(JsonElement e, Transform parent) {
			JsonElement v;
			var g = new GameObject(e.GetProperty("name").GetString(), false);
			if (e.TryGetProperty("tag", out v)) g.tag = v.GetString();
			if (e.TryGetProperty("layer", out v)) g.layer = v.ValueKind == JsonValueKind.Number ? v.GetInt32() : LayerMask.NameToLayer(v.GetString());
			if (e.TryGetProperty("active", out v)) g.self = v.GetBoolean();
			if (parent is null) roots.Add(g); else g.transform.SetParentRaw(parent);
			if (e.TryGetProperty("components", out v))
				foreach (JsonElement ce in v.EnumerateArray()) {
					string type = ce.GetProperty("type").GetString();
					Component c = g.transform;
					if (type != "Transform") {
						c = (Component)Serial.New(FindType(type));
						g.Attach(c);
					}
					JsonElement fields;
					if (ce.TryGetProperty("fields", out fields)) work.Add((c, fields));
				}
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement ch in v.EnumerateArray()) Build(ch, g.transform);
			return g;
		}

		static Type FindType(string name) {
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			Assembly a = typeof(Object).Assembly;
			t = a.GetType(name) ?? a.GetType("UnityEngine." + name) ?? throw new InvalidDataException("Unknown component type " + name);
			return types[name] = t;
		}

		void Apply() {
			foreach (var (target, fields) in work)
				foreach (JsonProperty p in fields.EnumerateObject()) Set(target, p.Name, p.Value);
		}

		// A serialized field first, else a public settable property; a Transform also takes localEulerAngles.
		void Set(object target, string key, JsonElement v) {
			if (target is Transform tr && key == "localEulerAngles") {
				tr.localRotation = Quaternion.Euler((Vector3)Value(v, typeof(Vector3)));
				return;
			}
			Type t = target.GetType();
			FieldInfo f = Array.Find(Serial.Fields(t), x => x.Name == key);
			if (f != null) {
				f.SetValue(target, Value(v, f.FieldType));
				return;
			}
			PropertyInfo p = t.GetProperties(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(x => x.Name == key && x.CanWrite)
				?? throw new InvalidDataException(t.Name + " has no field " + key);
			p.SetValue(target, Value(v, p.PropertyType));
		}

		object Value(JsonElement v, Type t) {
			switch (v.ValueKind) {
			case JsonValueKind.Null:
				return null;
			case JsonValueKind.True:
			case JsonValueKind.False:
				return v.GetBoolean();
			case JsonValueKind.Number:
				if (t.IsEnum) return Enum.ToObject(t, v.GetInt64());
				return Convert.ChangeType(v.GetDouble(), t == typeof(object) ? typeof(double) : t, CultureInfo.InvariantCulture);
			case JsonValueKind.String:
				string s = v.GetString();
				if (typeof(Object).IsAssignableFrom(t))
					return s.StartsWith("#") ? Ref(s.Substring(1), t) : Resources.Load(s.StartsWith("@Resources/") ? s.Substring(11) : s.TrimStart('@'), t);
				if (t.IsEnum) return Enum.Parse(t, s);
				return t == typeof(string) || t == typeof(object) ? s : Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
			case JsonValueKind.Array:
				List<JsonElement> items = v.EnumerateArray().ToList();
				if (t.IsArray) {
					Array a = Array.CreateInstance(t.GetElementType(), items.Count);
					for (int i = 0; i < items.Count; i++) a.SetValue(Value(items[i], t.GetElementType()), i);
					return a;
				}
				if (typeof(IList).IsAssignableFrom(t)) {
					var l = (IList)Activator.CreateInstance(t);
					Type et = t.IsGenericType ? t.GetGenericArguments()[0] : typeof(object);
					foreach (JsonElement x in items) l.Add(Value(x, et));
					return l;
				}
				// Vector2/3, Quaternion, Color (alpha 1 when left out), Rect as [x, y, ...].
				List<object> fs = items.Select(x => (object)x.GetSingle()).ToList();
				if (t == typeof(Color) && fs.Count == 3) fs.Add(1f);
				return t.GetConstructor(fs.Select(x => typeof(float)).ToArray()).Invoke(fs.ToArray());
			default:
				object o = Serial.New(t);
				foreach (JsonProperty p in v.EnumerateObject()) Set(o, p.Name, p.Value);
				return o;
			}
		}

		// An object of this file by path from one of its roots; for a Component type, that object's component.
		object Ref(string path, Type t) {
			GameObject g = Engine.Find(roots, path);
			if (g is null) throw new InvalidDataException("No object #" + path);
			return typeof(Component).IsAssignableFrom(t) ? g.GetComponent(t) : g;
		}
	}

	public static class Resources {
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		internal static void Clear() { cache.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// <path>.json is a prefab template (cached, never live); with a Component type, that component of it.
		// <path>.txt is a TextAsset. Art with no file is a blank placeholder named after the path. Else null.
		public static Object Load(string path, Type type) {
			string file = Path.Combine(Engine.AssetsRoot, "Resources", path);
			Object r;
			if (File.Exists(file + ".json")) {
				if (!cache.TryGetValue(path, out r)) r = SceneReader.ReadPrefab(file + ".json", g => cache[path] = g);
				if (typeof(Component).IsAssignableFrom(type)) r = ((GameObject)r).GetComponent(type);
			} else if (!cache.TryGetValue(path + "|" + type.Name, out r)) {
				if (File.Exists(file + ".txt")) r = new TextAsset(File.ReadAllText(file + ".txt")) { name = Path.GetFileName(path) };
				else if (type == typeof(AudioClip) || typeof(Texture).IsAssignableFrom(type) || type == typeof(Material)) {
					r = (Object)Activator.CreateInstance(type);
					r.name = path;
				}
				cache[path + "|" + type.Name] = r;
			}
			return r is not null && type.IsInstanceOfType(r) ? r : null;
		}
	}

	public class TextAsset : Object {
		readonly string content;
		internal TextAsset(string text) { content = text; }
		public string text { get { return content; } }
	}

	// Reads file:// URLs from disk at once, so it is done when made.
	public class WWW {
		readonly byte[] data = new byte[0];

		public WWW(string url) {
			if (url.StartsWith("file://")) {
				string path = Uri.UnescapeDataString(url.Substring(7));
				if (File.Exists(path)) data = File.ReadAllBytes(path);
			}
		}

		public bool isDone { get { return true; } }

		// A blank texture, of the image's size when the file is a PNG.
		public Texture2D texture {
			get {
				bool png = data.Length > 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
				return png ? new Texture2D(BigEndian(16), BigEndian(20)) : new Texture2D(1, 1);
			}
		}
		int BigEndian(int at) { return data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3]; }
	}
}
