// Stand-in of the Unity engine: rendering holders. Nothing is drawn; each keeps what is set and answers from it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] bool enabledValue = true;
		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
		/// <summary>A copy (Instantiate) shares its original's material, as a prefab's copies share its material asset.</summary>
		[field: SerializeField] public Material material { get; set; } = new Material((Shader)null);
		/// <summary>
		/// sharedMaterial and material are one object here. In Unity, reading material gives this
		/// renderer its own copy, so a change made through material here reaches every renderer
		/// sharing it.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
		/// <summary>
		/// Holds a single material: the getter gives a one-element array and the setter keeps only
		/// the first element, unlike Unity, which keeps one material per submesh.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		/// <summary>
		/// Built from the transform's position and scale alone, unlike Unity, which uses the
		/// world-space box of the drawn mesh.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer
	{
		public float time { get; set; }
		public float startWidth { get; set; }
		public float endWidth { get; set; }
		public bool autodestruct { get; set; }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; } = new Mesh();
		/// <summary>
		/// One object again, where Unity's mesh getter gives this filter its own copy of the shared
		/// mesh.
		/// </summary>
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector4[] tangents { get; set; } = new Vector4[0];
		public Color[] colors { get; set; } = new Color[0];
		public Color32[] colors32 { get; set; } = new Color32[0];
		public int[] triangles { get; set; } = new int[0];
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; tangents = new Vector4[0]; colors = new Color[0]; triangles = new int[0]; }
		/// <summary>
		/// Leaves every normal zero, where Unity computes them from the triangles.
		/// </summary>
		public void RecalculateNormals() { normals = new Vector3[vertices.Length]; }
		public void RecalculateBounds() { }
		public void Optimize() { }
		/// <summary>The box around the vertices.</summary>
		public Bounds bounds
		{
			get
			{
				if (vertices.Length == 0) return new Bounds();
				var b = new Bounds(vertices[0], Vector3.zero);
				foreach (Vector3 v in vertices) b.Encapsulate(v);
				return b;
			}
		}
	}

	public class Shader : Object
	{
		public static int globalMaximumLOD { get; set; } = 500;
		public int maximumLOD { get; set; } = 500;
		/// <summary>
		/// Any name gives a new shader, where Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; properties = new Dictionary<string, object>(source.properties); }
		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		T Get<T>(string name) { return properties.TryGetValue(name, out object v) && v is T t ? t : default(T); }
		public void SetColor(string name, Color value) { properties[name] = value; }
		public Color GetColor(string name) { return properties.ContainsKey(name) ? Get<Color>(name) : Color.white; }
		public void SetFloat(string name, float value) { properties[name] = value; }
		public float GetFloat(string name) { return Get<float>(name); }
		public void SetVector(string name, Vector4 value) { properties[name] = value; }
		public Vector4 GetVector(string name) { return Get<Vector4>(name); }
		public void SetTexture(string name, Texture value) { properties[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name); }
		public void SetTextureOffset(string name, Vector2 offset) { properties[name + "_Offset"] = offset; }
		public Vector2 GetTextureOffset(string name) { return Get<Vector2>(name + "_Offset"); }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; }
		public float mipMapBias { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		public void SetPixels(Color[] colors, int miplevel) { if (miplevel == 0) SetPixels(colors); }
		/// <summary>
		/// Copies nothing, where Unity reads the active render target's pixels into the texture.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		/// <summary>A blank image: the stand-in draws nothing, so the encoded file holds the size alone.</summary>
		public byte[] EncodeToPNG() { return System.Text.Encoding.ASCII.GetBytes("PNG " + width + "x" + height); }
		/// <summary>A PNG file takes its size from its header (its pixels stay blank); other data leaves the texture as it is.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
				pixels = new Color[width * height];
			}
			return true;
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public static RenderTexture active { get; set; }
		public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }

	public class Camera : Behaviour
	{
		static readonly List<Camera> all = new List<Camera>();
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		[System.Obsolete] public static Camera mainCamera { get { return main; } }
		public float fieldOfView { get; set; } = 60f;
		[System.Obsolete] public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float depth { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; }
		public DepthTextureMode depthTextureMode { get; set; }
		public RenderTexture targetTexture { get; set; }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }
		public void Render() { }
		/// <summary>
		/// Always a perspective ray from the camera's position, even when orthographic is set;
		/// Unity starts orthographic rays on the near plane and sends them all straight ahead.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, ScreenDirection(position)); }
		public Ray ViewportPointToRay(Vector3 position) { return ScreenPointToRay(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z)); }
		Vector3 ScreenDirection(Vector3 position)
		{
			float h = (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float x = (position.x / Screen.width * 2f - 1f) * h * aspect, y = (position.y / Screen.height * 2f - 1f) * h;
			return transform.TransformDirection(new Vector3(x, y, 1f)).normalized;
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformPoint(position);
			float h = (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			if (Mathf.Approximately(local.z, 0f)) return new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
			return new Vector3((local.x / (local.z * h * aspect) + 1f) / 2f * Screen.width, (local.y / (local.z * h) + 1f) / 2f * Screen.height, local.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) { return transform.position + ScreenDirection(position) * position.z; }
	}

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static float fogDensity { get; set; }
		public static Color fogColor { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; }
		public static Color ambientLight { get; set; }
		public static Material skybox { get; set; }
	}

	public static class QualitySettings
	{
		public static int level { get; private set; } = 5;
		public static int antiAliasing { get; set; }
		public static AnisotropicFiltering anisotropicFiltering { get; set; }
		public static int masterTextureLimit { get; set; }
		public static void SetQualityLevel(int index) { level = index; }
	}
	public enum AnisotropicFiltering { Disable, Enable, ForceEnable }

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
