// Stand-in for the Unity engine: Physics (headless, plain).
// Bodies slide on the floor: each step a non-kinematic Rigidbody moves by its velocity in x and z and turns
// by its angularVelocity; velocity.y moves nothing, except that a body with gravity above the solid collider
// under it falls onto it. A solid collider (enabled, not a trigger, no Rigidbody) pushes a body's colliders
// out along the axis of least overlap and zeroes that velocity component. A trigger overlapping a collider, where one of the two
// moves with a Rigidbody, sends OnTriggerEnter/Stay/Exit(other) to both objects. A pair whose collider is
// destroyed, disabled or deactivated is dropped without Exit, as Unity does. Raycasts hit every enabled
// collider (triggers too) on the mask's layers, except one that holds the ray's origin.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Physics {
		static readonly Dictionary<(int, int), (Collider a, Collider b)> touching = new Dictionary<(int, int), (Collider, Collider)>();

		// An enabled, live collider with its world box and its Rigidbody (or null), taken once a step.
		class Box {
			public Collider c;
			public Rigidbody body;
			public Vector3 center, half;
		}

		static List<Box> Boxes() {
			var list = new List<Box>();
			foreach (var o in Object.FindObjectsOfType(typeof(Collider))) {
				var c = (Collider)o;
				if (!c.enabled) continue;
				var b = new Box { c = c, body = c.Body() };
				c.Box(out b.center, out b.half);
				list.Add(b);
			}
			return list;
		}

		// Overlap depth along each axis; all positive when the boxes overlap.
		static bool Overlap(Box a, Box b, out Vector3 d) {
			d = new Vector3(a.half.x + b.half.x - Math.Abs(a.center.x - b.center.x), a.half.y + b.half.y - Math.Abs(a.center.y - b.center.y),
				a.half.z + b.half.z - Math.Abs(a.center.z - b.center.z));
			return d.x > 0 && d.y > 0 && d.z > 0;
		}

		internal static void Step(float dt) {
			foreach (var o in Object.FindObjectsOfType(typeof(Rigidbody))) {
				var rb = (Rigidbody)o;
				if (rb.isKinematic) continue;
				if (rb.drag > 0) rb.velocity *= Math.Max(0, 1 - rb.drag * dt);
				Transform t = rb.transform;
				t.position += new Vector3(rb.velocity.x, 0, rb.velocity.z) * dt;
				float w = rb.angularVelocity.magnitude;
				if (w > 0) t.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, rb.angularVelocity) * t.rotation;
			}

			List<Box> all = Boxes();
			foreach (var o in Object.FindObjectsOfType(typeof(Rigidbody))) Fall((Rigidbody)o, all, dt);
			foreach (var a in all) {
				Rigidbody rb = a.body;
				if (rb == null || rb.isKinematic || a.c.isTrigger) continue;
				foreach (var wall in all) {
					if (wall.c.isTrigger || wall.body != null || !Overlap(a, wall, out Vector3 d)) continue;
					Vector3 push = Vector3.zero, v = rb.velocity;
					if (d.x <= d.y && d.x <= d.z) { push.x = a.center.x < wall.center.x ? -d.x : d.x; v.x = 0; }
					else if (d.z <= d.y) { push.z = a.center.z < wall.center.z ? -d.z : d.z; v.z = 0; }
					else { push.y = a.center.y < wall.center.y ? -d.y : d.y; v.y = 0; }
					rb.transform.position += push;
					rb.velocity = v;
					foreach (var m in all) if (m.body == rb) m.center += push;
				}
			}

			var now = new HashSet<(int, int)>();
			var live = new HashSet<Collider>();
			foreach (var a in all) {
				live.Add(a.c);
				if (!a.c.isTrigger) continue;
				foreach (var b in all) {
					if (b == a || (b.c.isTrigger && b.c.GetInstanceID() < a.c.GetInstanceID())) continue;
					if ((a.body == null && b.body == null) || a.body == b.body || !Overlap(a, b, out _)) continue;
					int ia = a.c.GetInstanceID(), ib = b.c.GetInstanceID();
					var key = (Math.Min(ia, ib), Math.Max(ia, ib));
					now.Add(key);
					string msg = touching.ContainsKey(key) ? "OnTriggerStay" : "OnTriggerEnter";
					touching[key] = (a.c, b.c);
					a.c.gameObject.SendMessage(msg, b.c, SendMessageOptions.DontRequireReceiver);
					b.c.gameObject.SendMessage(msg, a.c, SendMessageOptions.DontRequireReceiver);
				}
			}
			foreach (var key in new List<(int, int)>(touching.Keys)) {
				if (now.Contains(key)) continue;
				var (a, b) = touching[key];
				touching.Remove(key);
				if (!live.Contains(a) || !live.Contains(b) || !a || !b || !a.enabled || !b.enabled) continue;
				a.gameObject.SendMessage("OnTriggerExit", b, SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage("OnTriggerExit", a, SendMessageOptions.DontRequireReceiver);
			}
		}

		// A body with gravity that is above the top of the solid collider under it falls onto it (the game drops
		// robots in from above); one resting on it stays, whatever pushes it down.
		static void Fall(Rigidbody rb, List<Box> all, float dt) {
			if (rb.isKinematic || !rb.useGravity) return;
			float bottom = float.PositiveInfinity, top = float.NegativeInfinity;
			foreach (var a in all)
				if (a.body == rb && !a.c.isTrigger) bottom = Math.Min(bottom, a.center.y - a.half.y);
			if (float.IsPositiveInfinity(bottom)) return;
			foreach (var w in all) {
				if (w.body != null || w.c.isTrigger || w.center.y + w.half.y > bottom + 0.01f) continue;
				foreach (var a in all)
					if (a.body == rb && Math.Abs(a.center.x - w.center.x) < a.half.x + w.half.x && Math.Abs(a.center.z - w.center.z) < a.half.z + w.half.z)
						top = Math.Max(top, w.center.y + w.half.y);
			}
			if (float.IsNegativeInfinity(top)) return;
			Vector3 v = rb.velocity;
			v.y = bottom > top + 0.001f ? v.y - 9.81f * dt : 0;
			float dy = Math.Max(v.y * dt, Math.Min(0, top - bottom));
			if (dy == top - bottom) v.y = 0;
			rb.transform.position += new Vector3(0, dy, 0);
			foreach (var a in all) if (a.body == rb) a.center.y += dy;
			rb.velocity = v;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) {
			hit = default(RaycastHit);
			foreach (var box in Boxes()) {
				Collider c = box.c;
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 cc = box.center, h = box.half;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				for (int i = 0; i < 3; i++) {
					float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
					float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
					float lo = (i == 0 ? cc.x - h.x : i == 1 ? cc.y - h.y : cc.z - h.z) - o;
					float hi = (i == 0 ? cc.x + h.x : i == 1 ? cc.y + h.y : cc.z + h.z) - o;
					if (d == 0) {
						if (lo > 0 || hi < 0) far = -1;
						continue;
					}
					float t1 = lo / d, t2 = hi / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near < 0 || near > far || near > distance) continue;
				if (hit.collider == null || near < hit.distance)
					hit = new RaycastHit { point = ray.origin + ray.direction * near, distance = near, collider = c };
			}
			return hit.collider != null;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask) {
			return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
		}
	}
}
