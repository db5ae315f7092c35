// Stand-in for the Unity engine: Ray, RaycastHit and LayerMask (headless).
using System.Collections.Generic;

namespace UnityEngine {
	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;

		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct LayerMask {
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

		// Each new name gets the next number from 8 on first sight.
		public static int NameToLayer(string name) {
			if (!layers.TryGetValue(name, out int n)) layers[name] = n = layers.Count + 7;
			return n;
		}
	}
}
