// Stand-in for the Unity engine: textures (pixels are kept; nothing is drawn).
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Cubemap : Texture { }

	// A camera's target; it holds its size only.
	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth)
		{
			base.width = width;
			base.height = height;
		}
	}

	public class Sprite : Object { }

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			base.width = width;
			base.height = height;
			pixels = new Color[width * height];
		}

		// Coordinates outside the texture repeat, as with Unity's default wrap mode.
		int index(int x, int y) { return ((y % height + height) % height) * width + (x % width + width) % width; }
		public Color GetPixel(int x, int y) { return pixels[index(x, y)]; }
		public void SetPixel(int x, int y, Color c) { pixels[index(x, y)] = c; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		public void Apply() { }

		// No renderer exists: the screen holds only the main camera's background (black without one).
		public void ReadPixels(Rect source, int destX, int destY)
		{
			Camera cam = Camera.main;
			Color bg = cam != null ? cam.backgroundColor : Color.black;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					if (destX + x < width && destY + y < height) pixels[(destY + y) * width + destX + x] = bg;
		}

		public byte[] EncodeToPNG()
		{
			var data = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++) {
					// Unity's rows start at the bottom, PNG's at the top.
					Color c = pixels[(height - 1 - y) * width + x];
					int o = (y * width + x) * 4;
					data[o] = b8(c.r); data[o + 1] = b8(c.g); data[o + 2] = b8(c.b); data[o + 3] = b8(c.a);
				}
			var ms = new MemoryStream();
			new ImageWriter().WritePng(data, width, height, ColorComponents.RedGreenBlueAlpha, ms);
			return ms.ToArray();
		}
		static byte b8(float f) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f); }

		protected override void OnCloned() { pixels = (Color[])pixels.Clone(); }
	}
}
