// Stand-in for the Unity engine: textures hold their pixels; PNG encoding and decoding are real (BigGustave).
using System.IO;
using BigGustave;

namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public class Texture : Object
	{
		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }
	}

	// Pixels are stored row by row from the bottom left corner, as in Unity.
	public class Texture2D : Texture
	{
		Color[] pixels;
		int w;
		int h;

		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			format = textureFormat;
			Resize(width, height);
		}

		public override int width { get { return w; } }
		public override int height { get { return h; } }

		void Resize(int width, int height)
		{
			w = width;
			h = height;
			pixels = new Color[width * height];
		}

		bool hasAlpha { get { return format != TextureFormat.RGB24; } }

		// Coordinates outside the texture are clamped
		public Color GetPixel(int x, int y)
		{
			if (pixels.Length == 0)
			{
				return Color.clear;
			}
			x = Mathf.Clamp(x, 0, w - 1);
			y = Mathf.Clamp(y, 0, h - 1);
			Color c = pixels[y * w + x];
			if (!hasAlpha)
			{
				c.a = 1f;
			}
			return c;
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && x < w && y >= 0 && y < h)
			{
				pixels[y * w + x] = color;
			}
		}

		public void SetPixels(Color[] colors)
		{
			System.Array.Copy(colors, pixels, System.Math.Min(colors.Length, pixels.Length));
		}

		public void Apply()
		{
		}

		// The stand-in screen is blank: the pixels read are opaque black
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int sw = (int)source.width;
			int sh = (int)source.height;
			for (int y = 0; y < sh; y++)
			{
				for (int x = 0; x < sw; x++)
				{
					SetPixel(destX + x, destY + y, Color.black);
				}
			}
		}

		public byte[] EncodeToPNG()
		{
			PngBuilder builder = PngBuilder.Create(w, h, hasAlpha);
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					Color c = GetPixel(x, y);
					builder.SetPixel(new Pixel(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a), false), x, h - 1 - y);
				}
			}
			using (MemoryStream stream = new MemoryStream())
			{
				builder.Save(stream, new PngBuilder.SaveOptions());
				return stream.ToArray();
			}
		}

		// Replaces size and pixels with the PNG's; false (texture unchanged) when the data is no PNG
		public bool LoadImage(byte[] data)
		{
			Png png;
			try
			{
				png = Png.Open(data, (IChunkVisitor)null);
			}
			catch (System.Exception)
			{
				return false;
			}
			format = TextureFormat.RGBA32;
			Resize(png.Width, png.Height);
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					Pixel p = png.GetPixel(x, h - 1 - y);
					pixels[y * w + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
				}
			}
			return true;
		}

		static byte ToByte(float f)
		{
			return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f);
		}
	}
}
