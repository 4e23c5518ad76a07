// Stand-in for Unity's Texture, Texture2D and RenderTexture: sizes and pixels in memory; nothing is uploaded.
using System;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444, RGB24, RGBA32, ARGB32, RGB565 = 7, DXT1 = 10, DXT5 = 12, PVRTC_RGB2 = 30, PVRTC_RGBA2, PVRTC_RGB4, PVRTC_RGBA4, ETC_RGB4 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		[SerializeField] protected int m_Width = 1;
		[SerializeField] protected int m_Height = 1;
		[SerializeField] FilterMode m_FilterMode = FilterMode.Bilinear;
		[SerializeField] TextureWrapMode m_WrapMode;
		[SerializeField] int m_AnisoLevel = 1;

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
		public FilterMode filterMode { get { return m_FilterMode; } set { m_FilterMode = value; } }
		public TextureWrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
		public int anisoLevel { get { return m_AnisoLevel; } set { m_AnisoLevel = value; } }
	}

	public class Texture2D : Texture
	{
		[NonSerialized] Color[] m_Pixels;
		[SerializeField] TextureFormat m_Format = TextureFormat.RGBA32;

		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { m_Width = width; m_Height = height; m_Format = format; }
		public Texture2D() { }

		public TextureFormat format { get { return m_Format; } }

		Color[] pixels { get { if (m_Pixels == null || m_Pixels.Length != m_Width * m_Height) m_Pixels = new Color[m_Width * m_Height]; return m_Pixels; } }

		public Color GetPixel(int x, int y) { x = Mathf.Clamp(x, 0, m_Width - 1); y = Mathf.Clamp(y, 0, m_Height - 1); return pixels[y * m_Width + x]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) pixels[y * m_Width + x] = c; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] c) { Array.Copy(c, pixels, Math.Min(c.Length, pixels.Length)); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public bool Resize(int width, int height) { m_Width = width; m_Height = height; m_Pixels = null; return true; }
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
		public byte[] EncodeToPNG() { return new byte[0]; }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; }
		public static RenderTexture active;
		public bool Create() { return true; }
		public void Release() { }
	}
}
