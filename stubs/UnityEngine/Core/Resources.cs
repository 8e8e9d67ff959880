// Stand-in of the Unity engine: Resources. Data files are read from the Resources folder beside the build
// (002_part/Resources, copied there), a PNG file as a texture; prefabs come from the builders that the host registered by path.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		internal static readonly System.Collections.Generic.Dictionary<string, Texture2D> textures = new System.Collections.Generic.Dictionary<string, Texture2D>();

		public static Object Load(string path)
		{
			GameObject prefab = EngineLoop.Prefab(path);
			if (prefab != null) return prefab;
			string dir = Path.Combine(folder, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault();
			if (file == null) return null;
			if (file.EndsWith(".png"))
			{
				// An image is one asset: every load of the path gives the same texture.
				if (!textures.TryGetValue(path, out Texture2D texture))
				{
					textures[path] = texture = new Texture2D(2, 2) { name = Path.GetFileName(path) };
					texture.LoadImage(File.ReadAllBytes(file));
				}
				return texture;
			}
			return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
		}
		public static Object Load(string path, Type type)
		{
			Object found = Load(path);
			return type.IsInstanceOfType(found) ? found : null;
		}
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static ResourceRequest LoadAsync(string path) { return new ResourceRequest { asset = Load(path), done = true }; }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest { asset = Load<T>(path), done = true }; }

		public static Object[] FindObjectsOfTypeAll(Type type) { return Object.FindObjectsOfType(type); }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] data) { this.data = data; }
		/// <summary>Part of the stand-in: a text asset that a scene builder or test sets on an inspector field.</summary>
		public static TextAsset FromText(string text) { return new TextAsset(System.Text.Encoding.UTF8.GetBytes(text)); }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
	}
}
