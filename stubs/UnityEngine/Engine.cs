// Stand-in for the Unity engine: the host API (Player and tests drive it), the frame loop, lifecycle, messages, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static string AssetsRoot = Path.Combine(AppContext.BaseDirectory, "Assets");
		public static bool QuitRequested { get; internal set; }
		internal static readonly List<Func<bool>> busy = new List<Func<bool>>();

		internal const float dt = 1f / 60;
		internal static double now;				// Time.time
		internal static int frameCount;			// the frame running, or the last one run
		internal static string pendingLevel;
		internal static readonly List<Object> objects = new List<Object>();		// live GameObjects and components, creation order
		internal static readonly List<GameObject> roots = new List<GameObject>();	// live roots, scene order
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Action> nextFrame = new List<Action>();

		// Resets the engine, reads PlayerPrefs and loads the scene now (Awake and OnEnable run; Start in the first frame).
		public static void Start(string firstScene) {
			objects.Clear();
			roots.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			nextFrame.Clear();
			Resources.Clear();
			Input.Reset();
			pendingLevel = null;
			QuitRequested = false;
			now = 0;
			frameCount = 0;
			PlayerPrefs.Load();
			LoadLevelNow(firstScene);
			ProcessDestroys();
		}

		public static void Frame() {
			frameCount++;
			Action[] actions = nextFrame.ToArray();
			nextFrame.Clear();
			foreach (Action a in actions) {
				try { a(); } catch (Exception e) { LogException(e); }
			}
			for (int i = 0; i < objects.Count; i++)
				if (objects[i] is Component c && c.isOn && !c.started) {
					c.started = true;
					Call(c, "Start");
				}
			int n = objects.Count;
			for (int i = 0; i < n; i++)
				if (objects[i] is Component c && c.isOn && c.started) Call(c, "Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (Ready(c)) Step(c);
			Animation.Advance(dt);
			Physics.Step(dt);
			n = objects.Count;
			for (int i = 0; i < n; i++)
				if (objects[i] is Component c && c.isOn) Call(c, "OnGUI");
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.wait is WaitForEndOfFrame) Step(c);
			coroutines.RemoveAll(c => c.done);
			ProcessDestroys();
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevelNow(level);
				ProcessDestroys();
			}
			now += dt;
		}

		public static void Run(float seconds) {
			for (int i = (int)Math.Round(seconds / dt); i > 0; i--) Frame();
		}

		// Runs at least one frame, then frames until idle, for at most 5 s of game time. Idle: no pending
		// LoadLevel, Destroy, NextFrame action or key press, no live enabled behaviour waiting for Start, no
		// coroutine waiting per frame (on null, WaitForEndOfFrame or WWW; one on WaitForSeconds is idle, one
		// on a nested coroutine counts through that coroutine), and every busy predicate false.
		public static void Settle() {
			double end = now + 5;
			do Frame(); while (!Idle() && now < end);
		}

		static bool Idle() {
			if (pendingLevel != null || destroyQueue.Count > 0 || nextFrame.Count > 0 || Input.Pending) return false;
			foreach (Object o in objects)
				if (o is Component c && c.isOn && !c.started) return false;
			foreach (Coroutine c in coroutines)
				if (!c.done && !(c.wait is WaitForSeconds) && !(c.wait is Coroutine)) return false;
			foreach (Func<bool> b in busy)
				if (b()) return false;
			return true;
		}

		// "Root/Child/Child": names from a live root object down; inactive objects too.
		// A name may end in [n]: the n-th (from 0) object of that name at that level, as clones share one name.
		public static GameObject Find(string path) { return Find(roots, path); }

		// The same from other roots: the scene reader resolves "#Root/Child" in its file with it.
		internal static GameObject Find(List<GameObject> from, string path) {
			return Find(from.ConvertAll(r => r.transform), path.Split('/'), 0);
		}

		static GameObject Find(List<Transform> level, string[] parts, int i) {
			string name = parts[i];
			int k = name.LastIndexOf('['), n;
			if (k > 0 && name.EndsWith("]") && int.TryParse(name.Substring(k + 1, name.Length - k - 2), out n)) name = name.Substring(0, k);
			else n = -1;
			List<Transform> same = level.FindAll(t => t.name == name);
			if (n >= 0) same = n < same.Count ? same.GetRange(n, 1) : new List<Transform>();
			foreach (Transform t in same) {
				GameObject g = i == parts.Length - 1 ? t.gameObject : Find(t.children, parts, i + 1);
				if (g is not null) return g;
			}
			return null;
		}

		public static IEnumerable<GameObject> Roots { get { return roots.ToArray(); } }

		internal static void NextFrame(Action a) { nextFrame.Add(a); }

		// The application ends: OnApplicationQuit to every live behaviour, then every object goes (OnDisable, OnDestroy).
		public static void Stop() {
			foreach (GameObject r in roots.ToArray()) Send(r, "OnApplicationQuit", null, SendMessageOptions.DontRequireReceiver, true);
			foreach (GameObject r in roots.ToArray()) Kill(r);
			objects.RemoveAll(o => o.destroyed);
		}

		public static void Pause(bool paused) {
			foreach (GameObject r in roots.ToArray()) Send(r, "OnApplicationPause", paused, SendMessageOptions.DontRequireReceiver, true);
		}

		// Lifecycle.

		// A new live tree (Instantiate, new GameObject): registered, then Awake and OnEnable.
		internal static void Adopt(GameObject root) {
			if (root.transform.parent is null) roots.Add(root);
			Register(root);
			Refresh(root);
		}

		static void Register(GameObject g) {
			g.live = true;
			objects.Add(g);
			objects.AddRange(g.components);
			foreach (Transform t in g.transform.children) Register(t.gameObject);
		}

		internal static void Refresh(GameObject g) {
			foreach (Component c in g.components.ToArray()) Sync(c);
			foreach (Transform t in g.transform.children.ToArray()) Refresh(t.gameObject);
		}

		// Awake once the object is active; OnEnable/OnDisable as the component goes on or off.
		// Coroutines stop when the object is deactivated.
		internal static void Sync(Component c) {
			GameObject g = c.go;
			if (c.destroyed || g is null) return;
			if (g.activeInHierarchy && !c.awoken) {
				c.awoken = true;
				Call(c, "Awake");
			}
			bool on = g.activeInHierarchy && c.Enabled;
			if (on != c.isOn) {
				c.isOn = on;
				Call(c, on ? "OnEnable" : "OnDisable");
			}
			if (!g.activeInHierarchy && c is MonoBehaviour mb) StopCoroutines(mb);
		}

		static void ProcessDestroys() {
			while (destroyQueue.Count > 0) {
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				Kill(o);
			}
			objects.RemoveAll(o => o.destroyed);
		}

		static void Kill(Object o) {
			if (o.destroyed) return;
			if (o is GameObject g) {
				KillTree(g);
				Transform p = g.transform.parent;
				if (p is not null) p.children.Remove(g.transform); else roots.Remove(g);
			} else if (o is Component c) {
				Retire(c);
				c.go.components.Remove(c);
			} else o.destroyed = true;
		}

		static void KillTree(GameObject g) {
			foreach (Component c in g.components.ToArray()) Retire(c);
			foreach (Transform t in g.transform.children.ToArray()) KillTree(t.gameObject);
			g.destroyed = true;
			g.live = false;
		}

		static void Retire(Component c) {
			if (c.isOn) {
				c.isOn = false;
				Call(c, "OnDisable");
			}
			if (c.awoken) Call(c, "OnDestroy");
			c.destroyed = true;
			if (c is MonoBehaviour mb) StopCoroutines(mb);
		}

		// Destroys every root not kept by DontDestroyOnLoad, then builds Assets/Scenes/<name>.json.
		static void LoadLevelNow(string name) {
			string file = Path.Combine(AssetsRoot, "Scenes", name + ".json");
			if (!File.Exists(file)) {
				Debug.LogError("Level '" + name + "' couldn't be loaded: no " + file);
				return;
			}
			foreach (GameObject r in roots.ToArray())
				if (!r.keep) Kill(r);
			objects.RemoveAll(o => o.destroyed);
			List<GameObject> built = SceneReader.ReadScene(file);
			foreach (GameObject r in built) {
				roots.Add(r);
				Register(r);
			}
			foreach (GameObject r in built) Refresh(r);
		}

		// Messages and lifecycle calls, by reflection.

		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		// Instance methods of that name with at most one parameter, any access, most derived first.
		static MethodInfo[] Methods(Type t, string name) {
			MethodInfo[] r;
			if (methods.TryGetValue((t, name), out r)) return r;
			var list = new List<MethodInfo>();
			for (Type k = t; k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component); k = k.BaseType)
				foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
			return methods[(t, name)] = list.ToArray();
		}

		// A one-parameter method that takes the argument, else a parameterless one, else a one-parameter one.
		static MethodInfo Pick(Type t, string name, object arg) {
			MethodInfo[] ms = Methods(t, name);
			if (arg != null)
				foreach (MethodInfo m in ms)
					if (m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) return m;
			foreach (MethodInfo m in ms)
				if (m.GetParameters().Length == 0) return m;
			return ms.Length > 0 ? ms[0] : null;
		}

		static void Call(Component c, string name) {
			foreach (MethodInfo m in Methods(c.GetType(), name))
				if (m.GetParameters().Length == 0) {
					Invoke(c, m, null);
					return;
				}
		}

		// An exception in game code is logged and the frame goes on, as in Unity. An IEnumerator result runs as a coroutine.
		static void Invoke(Component c, MethodInfo m, object arg) {
			try {
				object r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
			} catch (Exception e) {
				LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
			}
		}

		static void LogException(Exception e) {
			string at = e.StackTrace == null ? "" : " " + e.StackTrace.Split('\n')[0].Trim();
			Debug.LogError(e.GetType().Name + ": " + e.Message + at);
		}

		// To every MonoBehaviour of the object (and of its children for a broadcast); inactive objects get nothing.
		internal static void Send(GameObject g, string name, object arg, SendMessageOptions options, bool broadcast) {
			var targets = new List<GameObject>();
			Collect(g, broadcast, targets);
			bool received = false;
			foreach (GameObject o in targets)
				foreach (Component c in o.components.ToArray()) {
					if (!(c is MonoBehaviour)) continue;
					MethodInfo m = Pick(c.GetType(), name, arg);
					if (m == null) continue;
					received = true;
					Invoke(c, m, arg);
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError((broadcast ? "BroadcastMessage " : "SendMessage ") + name + " has no receiver!");
		}

		static void Collect(GameObject g, bool deep, List<GameObject> into) {
			if (!g.activeInHierarchy) return;
			into.Add(g);
			if (deep) foreach (Transform t in g.transform.children) Collect(t.gameObject, true, into);
		}

		// Coroutines: the first step runs at once; then each resumes in the coroutine phase of a later frame
		// (WaitForSeconds in game time, WWW when done), or at the end of the frame for WaitForEndOfFrame, or
		// right when the nested coroutine it waits on ends.

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			var c = new Coroutine { routine = routine, owner = owner };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c) {
			try {
				if (!c.routine.MoveNext()) {
					Finish(c);
					return;
				}
			} catch (Exception e) {
				LogException(e);
				Finish(c);
				return;
			}
			object w = c.routine.Current;
			c.frame = frameCount;
			if (w is IEnumerator nested) w = StartCoroutine(c.owner, nested);
			if (w is Coroutine k) {
				if (k.done) w = null; else k.parent = c;
			}
			if (w is WaitForSeconds s) c.until = now + s.seconds;
			c.wait = w;
		}

		static void Finish(Coroutine c) {
			c.done = true;
			Coroutine p = c.parent;
			c.parent = null;
			if (p != null && !p.done) Step(p);
		}

		static bool Ready(Coroutine c) {
			if (c.done || c.frame >= frameCount || c.wait is WaitForEndOfFrame || c.wait is Coroutine) return false;
			if (c.wait is WaitForSeconds) return now >= c.until - 1e-9;
			if (c.wait is WWW www) return www.isDone;
			return true;
		}

		static void StopCoroutines(MonoBehaviour mb) {
			foreach (Coroutine c in coroutines)
				if (c.owner == (object)mb) c.done = true;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object wait;		// the yielded value
		internal int frame;			// the frame it yielded in
		internal double until;		// WaitForSeconds: resume time
		internal bool done;
		internal Coroutine parent;	// a coroutine waiting on this one
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
