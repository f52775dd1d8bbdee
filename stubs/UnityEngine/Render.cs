// Stand-in for the Unity engine: renderers and materials keep their settings (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader carrying that name; Unity returns null when no shader of
		/// that name exists.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}
	}

	public class Material : Object
	{
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

		public Shader shader;
		public int renderQueue = 2000;

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		// An unset property reads as zero, as Unity does for a property the shader lacks.
		public Color GetColor(string propertyName)
		{
			Color value;
			m_Colors.TryGetValue(propertyName, out value);
			return value;
		}

		public void SetColor(string propertyName, Color color)
		{
			m_Colors[propertyName] = color;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture value;
			m_Textures.TryGetValue(propertyName, out value);
			return value;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			m_Textures[propertyName] = texture;
		}
	}

	public class MaterialPropertyBlock
	{
		internal Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

		public void AddTexture(string name, Texture value)
		{
			m_Textures[name] = value;
		}
	}

	public class Renderer : Component
	{
		Material m_Material;
		Material m_SharedMaterial;
		MaterialPropertyBlock m_PropertyBlock;

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get { return m_SharedMaterial; }
			set
			{
				m_SharedMaterial = value;
				m_Material = null;
			}
		}

		// As in Unity, the first read makes this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (m_Material == null)
				{
					m_Material = m_SharedMaterial != null ? new Material(m_SharedMaterial) : new Material((Shader)null);
					m_SharedMaterial = m_Material;
				}
				return m_Material;
			}
			set
			{
				m_Material = value;
				m_SharedMaterial = value;
			}
		}

		public void SetPropertyBlock(MaterialPropertyBlock properties)
		{
			m_PropertyBlock = properties;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[2];

		public int positionCount { get { return m_Positions.Length; } }

		// The line's look is not drawn by the stand-in.
		public void SetWidth(float start, float end)
		{
		}

		public void SetVertexCount(int count)
		{
			System.Array.Resize(ref m_Positions, count);
		}

		public void SetPosition(int index, Vector3 position)
		{
			m_Positions[index] = position;
		}
	}
}
