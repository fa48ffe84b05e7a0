// Stand-in for Unity's Texture/Texture2D, Sprite, Font and Resources.GetBuiltinResource: plain data holders, nothing is rendered.
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;

		public int width
		{
			get { return m_Width; }
		}

		public int height
		{
			get { return m_Height; }
		}
	}

	public class Texture2D : Texture
	{
		private Color[] pixels;

		// A new texture is blank (all pixels Color.clear).
		public Texture2D(int width, int height)
		{
			m_Width = width;
			m_Height = height;
			pixels = new Color[width * height];
		}

		public Color[] GetPixels()
		{
			return (Color[])pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			Array.Copy(colors, pixels, pixels.Length);
		}

		public void Apply()
		{
		}
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }

		// The sprite takes the texture's name, so the host can tell placeholders apart.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { name = texture != null ? texture.name : "", rect = rect };
		}
	}

	public class Font : Object
	{
	}

	public class Resources
	{
		// A placeholder asset of the requested type, named after the path.
		public static Object GetBuiltinResource(Type type, string path)
		{
			Object asset = (Object)Activator.CreateInstance(type);
			asset.name = path;
			return asset;
		}
	}
}
