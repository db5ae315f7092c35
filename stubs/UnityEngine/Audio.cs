// Stand-in for the Unity engine: AudioClip and AudioSource (headless: state only, nothing is heard).
using System;

namespace UnityEngine {
	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool mute;

		[NonSerialized] bool played;
		[NonSerialized] float playedAt;

		// Plays until clip.length seconds of game time have passed, or for ever when it loops.
		public bool isPlaying { get { return played && clip != null && (loop || Time.time < playedAt + clip.length); } }

		public void Play() { played = true; playedAt = Time.time; }
	}
}
