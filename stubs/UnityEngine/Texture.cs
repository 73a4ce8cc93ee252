// Stand-in for the Unity engine's Texture and Texture2D: the pixels are kept in memory, nothing is drawn.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		static Texture2D s_white;
		Color32[] m_pixels;

		// A blank placeholder for an image that is not here (Resources.Load).
		Texture2D() : this(0, 0) { }

		public Texture2D(int width, int height) { Resize(width, height); }

		void Resize(int w, int h)
		{
			width = w;
			height = h;
			m_pixels = new Color32[w * h];
		}

		/// A small white texture, shared.
		public static Texture2D whiteTexture
		{
			get
			{
				if (s_white == null)
				{
					s_white = new Texture2D(4, 4);
					for (int i = 0; i < s_white.m_pixels.Length; i++) s_white.m_pixels[i] = new Color32(255, 255, 255, 255);
				}
				return s_white;
			}
		}

		/// Row by row from the bottom left, width * height colours.
		public void SetPixels(Color[] colors)
		{
			for (int i = 0; i < m_pixels.Length && i < colors.Length; i++) m_pixels[i] = colors[i];
		}

		/// A block of pixels, row by row from (x, y).
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					m_pixels[(y + j) * width + x + i] = colors[j * blockWidth + i];
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			var colors = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					colors[j * blockWidth + i] = m_pixels[(y + j) * width + x + i];
			return colors;
		}

		/// The pixels are already where they are read from: nothing to upload.
		public void Apply() { }

		/// Takes the size of a PNG or JPEG image. Nothing is drawn here, so the pixels are not
		/// decoded: the texture becomes a blank one of that size. False for other data.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!ImageSize(data, out w, out h)) return false;
			Resize(w, h);
			return true;
		}

		static bool ImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null || d.Length < 24) return false;
			if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				// IHDR is the first chunk: width and height big-endian at 16 and 20
				w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
				h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
				return w > 0 && h > 0;
			}
			if (d[0] == 0xFF && d[1] == 0xD8)
			{
				// walk the segments to a start-of-frame marker (C0..CF but C4, C8, CC)
				int i = 2;
				while (i + 9 < d.Length && d[i] == 0xFF)
				{
					int marker = d[i + 1];
					int len = d[i + 2] << 8 | d[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						h = d[i + 5] << 8 | d[i + 6];
						w = d[i + 7] << 8 | d[i + 8];
						return w > 0 && h > 0;
					}
					i += 2 + len;
				}
			}
			return false;
		}
	}
}
