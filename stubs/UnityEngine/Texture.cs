// Stand-in for the Unity engine (UnityEngine), written from the game scripts' calls: textures.
// PNG files are read and written through the BigGustave package; a PNG text chunk "Title" becomes the texture's name.
using System;
using System.IO;
using System.Text;
using BigGustave;

namespace UnityEngine
{
	public class Texture : Object
	{
		protected int w, h;
		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		byte[] png;

		public Texture2D(int width, int height) { w = width; h = height; }

		// Reads the size and the title at once; the pixels are decoded when first asked for.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			int at = 8;
			while (at + 8 <= data.Length)
			{
				int length = (data[at] << 24) | (data[at + 1] << 16) | (data[at + 2] << 8) | data[at + 3];
				string type = Encoding.ASCII.GetString(data, at + 4, 4);
				if (type == "IHDR")
				{
					w = (data[at + 8] << 24) | (data[at + 9] << 16) | (data[at + 10] << 8) | data[at + 11];
					h = (data[at + 12] << 24) | (data[at + 13] << 16) | (data[at + 14] << 8) | data[at + 15];
				}
				else if (type == "tEXt")
				{
					string text = Encoding.UTF8.GetString(data, at + 8, length);
					if (text.StartsWith("Title\0")) name = text.Substring(6);
				}
				else if (type == "IDAT") break;
				at += 12 + length;
			}
			png = data;
			pixels = null;
			return true;
		}

		Color[] Pixels()
		{
			if (pixels != null) return pixels;
			pixels = new Color[w * h];
			if (png != null)
			{
				Png image = Png.Open(png);
				for (int y = 0; y < h; y++)
					for (int x = 0; x < w; x++)
					{
						Pixel p = image.GetPixel(x, h - 1 - y);
						pixels[y * w + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
					}
			}
			return pixels;
		}

		// As in Unity, (0, 0) is the bottom left pixel.
		public Color GetPixel(int x, int y)
		{
			if (w == 0 || h == 0) return Color.black;
			x = Math.Clamp(x, 0, w - 1);
			y = Math.Clamp(y, 0, h - 1);
			return Pixels()[y * w + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= w || y >= h) return;
			Pixels()[y * w + x] = color;
		}

		public void Apply() { png = null; }

		public byte[] EncodeToPNG()
		{
			Color[] data = Pixels();
			PngBuilder builder = PngBuilder.Create(Math.Max(w, 1), Math.Max(h, 1), true);
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					Color32 c = data[y * w + x];
					builder.SetPixel(new Pixel(c.r, c.g, c.b, c.a, false), x, h - 1 - y);
				}
			return builder.Save();
		}
	}
}
