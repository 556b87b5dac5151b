// Stand-in for the Unity engine's assets (Texture, Texture2D, AudioClip, Material, Font, Mesh,
// Shader, AnimationClip, AssetBundle): plain data, nothing is decoded or rendered. A blank
// placeholder of each stands in for missing art.
using System;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		public int width;
		public int height;
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode;
		public int anisoLevel = 1;
	}

	public class Texture2D : Texture
	{
		Color[] m_pixels;

		public Texture2D() { }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			m_pixels = new Color[Math.Max(0, width * height)];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (m_pixels != null && x >= 0 && y >= 0 && x < width && y < height) m_pixels[y * width + x] = color;
		}

		public Color GetPixel(int x, int y)
		{
			// Outside the texture this gives clear; Unity instead clamps or repeats the
			// coordinates according to the wrap mode.
			return m_pixels != null && x >= 0 && y >= 0 && x < width && y < height ? m_pixels[y * width + x] : Color.clear;
		}

		public Color[] GetPixels(int miplevel)
		{
			return m_pixels == null ? new Color[0] : (Color[])m_pixels.Clone();
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					if (j * blockWidth + i < colors.Length) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}

		/// <summary>
		/// Apply does nothing here, as there is no GPU copy to update, unlike Unity, where Apply
		/// uploads the pixels set.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }

		// Image bytes are not decoded here: the texture keeps its size.
		public bool LoadImage(byte[] data) { return data != null; }
	}

	public class Cubemap : Texture { }

	public class RenderTexture : Texture { }

	public class AudioClip : Object
	{
		/// <summary>Seconds the clip plays; a blank placeholder plays one second.</summary>
		public float length = 1f;
		public bool isReadyToPlay = true;
		public int samples;
		public int channels = 2;
		public int frequency = 44100;
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}

	public class Shader : Object
	{
		public static readonly System.Collections.Generic.Dictionary<string, object> globals = new System.Collections.Generic.Dictionary<string, object>();

		/// <summary>
		/// Any name gives a new shader of that name, whereas Unity returns null for a shader it
		/// can't find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }

		public static void SetGlobalVector(string propertyName, Vector4 vec) { globals[propertyName] = vec; }
		public static void SetGlobalColor(string propertyName, Color color) { globals[propertyName] = color; }
		public static void SetGlobalFloat(string propertyName, float value) { globals[propertyName] = value; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;
		public int renderQueue = 2000;
		readonly System.Collections.Generic.Dictionary<string, object> m_props = new System.Collections.Generic.Dictionary<string, object>();

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
			foreach (var p in source.m_props) m_props[p.Key] = p.Value;
		}
		public Material(Shader shader) { this.shader = shader; }
		/// <summary>
		/// The contents are ignored and the material is left without a shader.
		/// </summary>
		public Material(string contents) { }

		public void SetTexture(string propertyName, Texture texture) { if (propertyName == "_MainTex") mainTexture = texture; else m_props[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { object v; return propertyName == "_MainTex" ? mainTexture : m_props.TryGetValue(propertyName, out v) ? v as Texture : null; }
		public void SetColor(string propertyName, Color c) { if (propertyName == "_Color") color = c; else m_props[propertyName] = c; }
		public Color GetColor(string propertyName) { object v; return propertyName == "_Color" ? color : m_props.TryGetValue(propertyName, out v) && v is Color ? (Color)v : Color.black; }
		public void SetFloat(string propertyName, float value) { m_props[propertyName] = value; }
		public float GetFloat(string propertyName) { object v; return m_props.TryGetValue(propertyName, out v) && v is float ? (float)v : 0f; }
		public bool HasProperty(string propertyName) { return propertyName == "_MainTex" || propertyName == "_Color" || m_props.ContainsKey(propertyName); }
		public void SetTextureOffset(string propertyName, Vector2 offset) { if (propertyName == "_MainTex") mainTextureOffset = offset; else m_props[propertyName + "_ST_offset"] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { object v; return propertyName == "_MainTex" ? mainTextureOffset : m_props.TryGetValue(propertyName + "_ST_offset", out v) ? (Vector2)v : Vector2.zero; }
		public void SetTextureScale(string propertyName, Vector2 scale) { if (propertyName == "_MainTex") mainTextureScale = scale; else m_props[propertyName + "_ST_scale"] = scale; }
	}

	public class PhysicMaterial : Object { }

	public class Font : Object
	{
		public Material material = new Material();
	}

	public class Mesh : Object
	{
		/// <summary>
		/// Unlike uv, these are plain fields: the array assigned is the one kept and read back,
		/// where Unity copies the array on each get and set.
		/// </summary>
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		Vector2[] m_uv = new Vector2[0];
		/// <summary>As in Unity, the mesh keeps a copy of the array set and gives a copy back.</summary>
		public Vector2[] uv
		{
			get { return (Vector2[])m_uv.Clone(); }
			set { m_uv = (Vector2[])value.Clone(); }
		}
		public Vector2[] uv2 = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public Bounds bounds;

		public int vertexCount { get { return vertices.Length; } }

		public void Clear()
		{
			vertices = new Vector3[0];
			normals = new Vector3[0];
			m_uv = new Vector2[0];
			uv2 = new Vector2[0];
			colors = new Color[0];
			triangles = new int[0];
		}

		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}

		/// <summary>
		/// Every normal is set to straight up, while Unity computes them from the triangles.
		/// </summary>
		public void RecalculateNormals()
		{
			normals = new Vector3[vertices.Length];
			for (int i = 0; i < normals.Length; i++) normals[i] = Vector3.up;
		}

		public void Optimize() { }

		internal Mesh Copy()
		{
			Mesh copy = (Mesh)MemberwiseClone();
			copy.vertices = (Vector3[])vertices.Clone();
			copy.normals = (Vector3[])normals.Clone();
			copy.uv2 = (Vector2[])uv2.Clone();
			copy.colors = (Color[])colors.Clone();
			copy.triangles = (int[])triangles.Clone();
			return copy;
		}
	}

	/// <summary>Bundles are not read here: a loaded bundle holds no assets, so the game's Resources path serves.</summary>
	public class AssetBundle : Object
	{
		public Object mainAsset;

		public Object Load(string name) { return null; }
		public Object Load(string name, Type type) { return null; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
