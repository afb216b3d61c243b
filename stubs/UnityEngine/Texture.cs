// Stand-in for the Unity engine (UnityEngine.dll): textures keep their size, pixels and the image
// bytes they were loaded from; render textures keep their size. Nothing is drawn on a GPU.
using System;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		/// <summary>The encoded image last loaded, as it came.</summary>
		public byte[] imageBytes;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		/// <summary>Takes a PNG's size from its header; other data leaves the texture as it was and answers false.</summary>
		public bool LoadImage(byte[] data)
		{
			bool png = data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
			if (!png) return false;
			imageBytes = data;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			pixels = new Color[width * height];
			return true;
		}

		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		public void Apply() { }

		/// <summary>Copies a block of RenderTexture.active (else of the screen) to (destX, destY); nothing is rendered, so the pixels copied are blank.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture from = RenderTexture.active;
			if (source.xMin < 0 || source.yMin < 0 || source.xMax > (from != null ? from.width : Screen.width) || source.yMax > (from != null ? from.height : Screen.height))
			{
				Debug.LogError("Trying to read pixels out of bounds");
				return;
			}
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.clear);
		}
	}

	public class RenderTexture : Texture
	{
		/// <summary>The texture that rendering and ReadPixels use; null is the screen.</summary>
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}
}
