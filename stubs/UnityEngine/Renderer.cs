// Stand-in for the Unity engine: Material, Renderer, MeshRenderer, SkinnedMeshRenderer, GUI (headless: state only).
namespace UnityEngine {
	public class Material : Object {
		public Texture mainTexture;
	}

	public class Renderer : Component {
		public Material sharedMaterial;

		// The renderer's material; a new blank one when none is set.
		public Material material {
			get {
				if (sharedMaterial == null) sharedMaterial = new Material();
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public static class GUI {
		public static int depth;
		public static Color color = Color.white;

		public static void DrawTexture(Rect position, Texture image) { }
	}
}
