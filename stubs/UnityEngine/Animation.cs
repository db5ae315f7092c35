// Stand-in for the Unity engine: Animation, AnimationClip, AnimationState, QueueMode (headless).
// The clips come from the prefab file: "clips": [{"name", "length", "loop", "events": [{"time", "functionName"}]}],
// and "clip" names the default one ({"name": "walk"} is enough when clips lists it). Advance moves the playing
// clip each frame and sends each event it passes as a message to the object; a clip that does not loop stops
// at its length and the next queued clip starts. Cross-fades are instant.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	[Serializable]
	public class AnimationEvent {
		public float time;
		public string functionName;
	}

	[Serializable]
	public class AnimationClip {
		public string name;
		public float length;
		public bool loop;
		public AnimationEvent[] events = new AnimationEvent[0];
	}

	public class AnimationState {
		internal AnimationClip clip;
		public float time;
		public string name { get { return clip.name; } }
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour {
		[SerializeField] AnimationClip defaultClip;
		public bool playAutomatically = true;
		public AnimationClip[] clips = new AnimationClip[0];

		[NonSerialized] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		[NonSerialized] AnimationState current;
		[NonSerialized] List<string> queue = new List<string>();
		[NonSerialized] bool started;

		static readonly Func<bool> busyCheck = Busy;

		// The default clip, as listed in clips when it is there.
		public AnimationClip clip {
			get { return defaultClip == null ? null : Array.Find(clips, c => c.name == defaultClip.name) ?? defaultClip; }
			set { defaultClip = value; }
		}

		// The state of a listed clip, or null.
		public AnimationState this[string name] {
			get {
				if (states.TryGetValue(name, out AnimationState s)) return s;
				AnimationClip c = Array.Find(clips, k => k.name == name);
				if (c == null && defaultClip != null && defaultClip.name == name) c = defaultClip;
				if (c == null) return null;
				return states[name] = new AnimationState { clip = c };
			}
		}

		// Host-only: the name of the playing clip, or null.
		public string playing { get { return current?.name; } }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name) { queue.Clear(); return Begin(name, false); }
		public bool CrossFade(string name) { return Play(name); }
		public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode mode) {
			if (mode == QueueMode.PlayNow || current == null) {
				queue.Clear();
				Begin(name, true);
			} else if (this[name] != null) {
				queue.Add(name);
			} else {
				Begin(name, true);
			}
			return this[name];
		}
		public bool IsPlaying(string name) { return current != null && current.name == name; }

		bool Begin(string name, bool rewind) {
			started = true;
			AnimationState s = this[name];
			if (s == null) {
				Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
				return false;
			}
			if (current != s && current != null) current.time = 0;
			if (rewind) s.time = 0;
			current = s;
			return true;
		}

		// Sends the events with from <= time < to (<= to when the clip ends there).
		void Fire(AnimationState s, float from, float to, bool end) {
			foreach (var e in s.clip.events)
				if (e.time >= from && (e.time < to || end && e.time <= to)) gameObject.SendMessage(e.functionName);
		}

		void Step(float dt) {
			if (!started) {
				started = true;
				if (playAutomatically) Play();
			}
			AnimationState s = current;
			if (s == null) return;
			float len = s.length, from = s.time, to = from + dt;
			if (s.clip.loop) {
				if (len > 0) {
					while (to >= len && current == s) {
						Fire(s, from, len, false);
						from = 0;
						to -= len;
					}
				}
				if (current == s) {
					Fire(s, from, to, false);
					s.time = to;
				}
			} else if (to < len) {
				Fire(s, from, to, false);
				s.time = to;
			} else {
				Fire(s, from, len, true);
				if (current != s) return;
				s.time = 0;
				current = null;
				if (queue.Count > 0) {
					string next = queue[0];
					queue.RemoveAt(0);
					Begin(next, true);
				}
			}
		}

		static IEnumerable<Animation> Live() {
			foreach (var o in FindObjectsOfType(typeof(Animation))) {
				var a = (Animation)o;
				if (a.enabled) yield return a;
			}
		}

		// True while a clip that does not loop plays.
		static bool Busy() {
			foreach (var a in Live())
				if (a.current != null && !a.current.clip.loop) return true;
			return false;
		}

		internal static void Advance(float dt) {
			if (!Engine.busy.Contains(busyCheck)) Engine.busy.Add(busyCheck);
			foreach (var a in new List<Animation>(Live())) a.Step(dt);
		}
	}
}
