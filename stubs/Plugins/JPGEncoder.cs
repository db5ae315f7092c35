// Stand-in for the JPGEncoder script: encodes a texture's pixels as JPEG through StbImageWriteSharp.
using System;
using System.IO;
using StbImageWriteSharp;
using UnityEngine;

public class JPGEncoder
{
	Texture2D texture;
	int quality;
	byte[] bytes;

	public JPGEncoder(Texture2D texture, int quality)
	{
		this.texture = texture;
		this.quality = quality;
	}

	public void doEncoding()
	{
		int w = texture.width, h = texture.height;
		Color[] pixels = texture.GetPixels();
		byte[] rgb = new byte[w * h * 3];
		// Texture rows run from the bottom up; JPEG rows from the top down.
		for (int y = 0; y < h; y++) {
			for (int x = 0; x < w; x++) {
				Color c = pixels[(h - 1 - y) * w + x];
				int i = (y * w + x) * 3;
				rgb[i] = ToByte(c.r);
				rgb[i + 1] = ToByte(c.g);
				rgb[i + 2] = ToByte(c.b);
			}
		}
		using (var stream = new MemoryStream()) {
			new ImageWriter().WriteJpg(rgb, w, h, ColorComponents.RedGreenBlue, stream, quality);
			bytes = stream.ToArray();
		}
	}

	public byte[] GetBytes()
	{
		return bytes;
	}

	static byte ToByte(float v)
	{
		return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
	}
}
