// Stand-in for the Unity engine: Texture, Texture2D, TextureFormat (headless: pixels kept in memory).
using System;

namespace UnityEngine {
	public enum TextureFormat { RGB24 = 3 }

	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	// Pixels row by row from the bottom left, as Unity orders them.
	public class Texture2D : Texture {
		[NonSerialized] Color[] pixels;

		// A placeholder: a small blank texture.
		public Texture2D() : this(8, 8) { }
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) {
			var block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				Array.Copy(pixels, (y + j) * width + x, block, j * blockWidth, blockWidth);
			return block;
		}
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, pixels.Length); }

		// Nothing is drawn, so the screen reads as opaque black.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) {
			for (int j = 0; j < (int)source.height && destY + j < height; j++)
				for (int i = 0; i < (int)source.width && destX + i < width; i++)
					pixels[(destY + j) * width + destX + i] = Color.black;
		}
		public void Apply() { }
	}
}
