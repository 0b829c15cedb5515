// Stands in for Unity's engine: textures with real RGBA pixels (PNG decoded by StbImageSharp) and sprites cut from them.
using System;
using StbImageSharp;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color32[] px;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		/// <summary>
		/// The format and mip-chain arguments are ignored, unlike Unity; every texture keeps one
		/// Color32 per pixel and no mip levels.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) => Resize(width, height);
		void Resize(int w, int h) { width = w; height = h; px = new Color32[w * h]; }
		// Out-of-range coordinates repeat, as the default wrap mode does.
		int Index(int x, int y) => ((y % height + height) % height) * width + (x % width + width) % width;
		public Color GetPixel(int x, int y) => px[Index(x, y)];
		public void SetPixel(int x, int y, Color color) => px[Index(x, y)] = color;
		public Color[] GetPixels() => Array.ConvertAll(px, c => (Color)c);
		public void SetPixels(Color[] colors) => px = Array.ConvertAll(colors, c => (Color32)c);
		public Color32[] GetPixels32() => (Color32[])px.Clone();
		public void SetPixels32(Color32[] colors) => px = (Color32[])colors.Clone();
		/// <summary>
		/// Does nothing here; in Unity, Apply uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }

		// Rows go bottom-up, as in Unity.
		internal bool Decode(byte[] data)
		{
			ImageResult img;
			try { img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			Resize(img.Width, img.Height);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					int i = ((height - 1 - y) * width + x) * 4;
					px[y * width + x] = new Color32(img.Data[i], img.Data[i + 1], img.Data[i + 2], img.Data[i + 3]);
				}
			return true;
		}
	}

	public static class ImageConversion
	{
		/// <summary>
		/// markNonReadable is ignored, so the texture stays readable, unlike Unity, where true
		/// frees the pixel copy after loading.
		/// </summary>
		public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable = false) => tex.Decode(data);
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }
		internal Bounds bounds => new Bounds((rect.size * .5f - pivot) / pixelsPerUnit, rect.size / pixelsPerUnit);
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
			new Sprite { texture = texture, rect = rect, pivot = pivot * rect.size, pixelsPerUnit = pixelsPerUnit };
	}
}
