// Stand-in for the Unity engine: Camera (headless).
// ScreenPointToRay looks straight down (-y) whatever the camera's rotation: the centre of the camera's
// viewport (rect, in screen fractions) lies under the camera's position, screen x runs along world +x
// and screen y (from the bottom) along world +z, and the viewport's height spans 2 * orthographicSize
// world units (so 5 gives 1136 px = 10 units on a full 640 x 1136 screen).
namespace UnityEngine {
	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);

		// The first live, enabled camera tagged "MainCamera".
		public static Camera main {
			get {
				foreach (var o in FindObjectsOfType(typeof(Camera))) {
					var c = (Camera)o;
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 p) {
			float w = rect.width * Screen.width, h = rect.height * Screen.height;
			float unit = 2 * orthographicSize / h;
			float dx = p.x - (rect.x * Screen.width + w / 2), dy = p.y - (rect.y * Screen.height + h / 2);
			return new Ray(transform.position + new Vector3(dx * unit, 0, dy * unit), new Vector3(0, -1, 0));
		}
	}
}
