// Stand-in for the Unity engine: ParticleSystem (headless: no particles, only whether it is alive).
// Playing (from creation when playOnAwake, or from Play) lasts duration seconds of game time unless it
// loops; Emit keeps it alive for duration seconds.
using System;

namespace UnityEngine {
	public class ParticleSystem : Component {
		public float duration = 5;
		public bool loop = true;
		public bool playOnAwake = true;

		[NonSerialized] float playedAt = Time.time;
		[NonSerialized] float emittedAt = float.NegativeInfinity;
		[NonSerialized] int mode;   // 0: as playOnAwake says, 1: played, 2: stopped

		bool playing { get { return (mode == 1 || mode == 0 && playOnAwake) && (loop || Time.time < playedAt + duration); } }

		public void Play() { mode = 1; playedAt = Time.time; }
		public void Stop() { mode = 2; }
		public void Emit(int count) { emittedAt = Time.time; }
		public bool IsAlive() { return playing || Time.time < emittedAt + duration; }
	}
}
