// Stand-in for the Unity engine: textures hold real pixels; sprites, GUI textures and styles hold their settings.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] m_Pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			m_Pixels = new Color[width * height];
		}

		// Coordinates outside the texture repeat, as with Unity's default wrap mode.
		public Color GetPixel(int x, int y)
		{
			x = ((x % width) + width) % width;
			y = ((y % height) + height) % height;
			return m_Pixels[y * width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && x < width && y >= 0 && y < height)
				m_Pixels[y * width + x] = color;
		}

		// Rows from the bottom, left to right.
		public Color[] GetPixels()
		{
			return (Color[])m_Pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			System.Array.Copy(colors, m_Pixels, m_Pixels.Length);
		}

		// Unity uploads the pixels to the graphics card here; with no card, the pixels above are the texture.
		public void Apply()
		{
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite sprite = new Sprite();
			sprite.texture = texture;
			sprite.rect = rect;
			// pivot keeps the value passed in; Unity's Sprite.pivot gives it in pixels.
			sprite.pivot = pivot;
			return sprite;
		}
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
	}

	public class GUIStyle
	{
	}

	public static class Gizmos
	{
		// Gizmos are drawn only in the Unity editor's scene view.
		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}
	}
}
