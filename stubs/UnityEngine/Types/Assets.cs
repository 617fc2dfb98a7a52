// Stand-in for Unity's asset classes (UnityEngine.Material, Shader, Texture, Texture2D, RenderTexture, Sprite, Font,
// Mesh, TextAsset, AudioClip): plain data holders with no pictures, sound or GPU behind them.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class Shader : Object
	{
		public Shader(string name) { this.name = name; }

		// No shaders are compiled here: any name is found.
		public static Shader Find(string name) { return new Shader(name); }
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; colors["_Color"] = Color.white; }

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
			colors = new Dictionary<string, Color>(source.colors);
			vectors = new Dictionary<string, Vector4>(source.vectors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Material() : this((Shader)null) { }

		public Shader shader { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : new Color(0, 0, 0, 0); }
		public void SetVector(string propertyName, Vector4 vector) { vectors[propertyName] = vector; }
		public Vector4 GetVector(string propertyName) { return vectors.TryGetValue(propertyName, out Vector4 v) ? v : Vector4.zero; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { return floats.TryGetValue(propertyName, out float f) ? f : 0; }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return textures.TryGetValue(propertyName, out Texture t) ? t : null; }
		public bool HasProperty(string propertyName) { return colors.ContainsKey(propertyName) || vectors.ContainsKey(propertyName) || floats.ContainsKey(propertyName) || textures.ContainsKey(propertyName); }

		// The renderer that made this copy through Renderer.material (a copy owned by nobody else).
		internal Renderer Owner { get; set; }
	}

	public class Texture : Object
	{
		private int w = 1, h = 1;

		public virtual int width { get { return w; } set { w = value; } }
		public virtual int height { get { return h; } set { h = value; } }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; set; }
		public Rect rect { get; set; }
	}

	public class Font : Object
	{
		public Material material { get; set; } = new Material();
	}

	// The arrays are copied in and out, as Unity's are: changing a returned array changes nothing until it is set back.
	public class Mesh : Object
	{
		private Vector3[] vertexArray = new Vector3[0];
		private Vector2[] uvArray = new Vector2[0];
		private int[] triangleArray = new int[0];

		public Vector3[] vertices { get { return (Vector3[])vertexArray.Clone(); } set { vertexArray = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvArray.Clone(); } set { uvArray = (Vector2[])value.Clone(); } }
		public int[] triangles { get { return (int[])triangleArray.Clone(); } set { triangleArray = (int[])value.Clone(); } }

		// The mesh filter that made or was given this copy through MeshFilter.mesh.
		internal MeshFilter Owner { get; set; }
	}

	// The host makes text assets with their text (Resources registers them by path).
	public class TextAsset : Object
	{
		public TextAsset() : this("") { }
		public TextAsset(string text) { this.text = text; }

		public string text { get; set; }
		public byte[] bytes { get { return Encoding.UTF8.GetBytes(text ?? ""); } }

		public override string ToString() { return text; }
	}

	public class AudioClip : Object
	{
		public float length { get; set; }
	}
}
