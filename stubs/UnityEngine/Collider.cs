// Stand-in for the Unity engine: Collider, BoxCollider, CapsuleCollider (headless: axis-aligned boxes in world space).
using System;

namespace UnityEngine {
	public abstract class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;

		// The world box: centre and half extents, from the position and the scale of the hierarchy (rotation ignored).
		internal abstract void Box(out Vector3 c, out Vector3 half);

		internal Vector3 WorldScale() {
			Vector3 s = Vector3.one;
			for (Transform t = transform; t != null; t = t.parent) s = Vector3.Scale(s, t.localScale);
			return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
		}

		// The Rigidbody this collider moves with: on its object or the nearest parent.
		internal Rigidbody Body() {
			for (Transform t = transform; t != null; t = t.parent) {
				var b = t.GetComponent(typeof(Rigidbody)) as Rigidbody;
				if (b != null) return b;
			}
			return null;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;

		internal override void Box(out Vector3 c, out Vector3 half) {
			Vector3 s = WorldScale();
			c = transform.position + Vector3.Scale(center, s);
			half = Vector3.Scale(size, s) / 2;
		}
	}

	// Taken as an upright box: radius across x and z, height along y.
	public class CapsuleCollider : Collider {
		public float radius = 0.5f;
		public float height = 2;

		internal override void Box(out Vector3 c, out Vector3 half) {
			Vector3 s = WorldScale();
			c = transform.position + Vector3.Scale(center, s);
			float r = radius * Math.Max(s.x, s.z);
			half = new Vector3(r, Math.Max(height * s.y / 2, r), r);
		}
	}
}
