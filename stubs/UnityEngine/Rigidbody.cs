// Stand-in for the Unity engine: Rigidbody (headless; moved by Physics.Step).
namespace UnityEngine {
	public class Rigidbody : Component {
		public float mass = 1;
		public float drag;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;

		// ForceMode.Force: the force acts for one frame.
		public void AddForce(Vector3 force) {
			if (!isKinematic) velocity += force / mass * Time.deltaTime;
		}
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
	}
}
