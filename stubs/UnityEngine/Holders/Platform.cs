// Stand-in of the Unity engine: platform services. This is not an Android device, there is no Social
// platform and no profiler: each answers as such a player would, and keeps what is set. WWW makes real requests.
using System;
using System.Threading.Tasks;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		/// <summary>
		/// Only a one-argument "runOnUiThread" call does anything, and its runnable runs at once on
		/// the calling thread. Unity instead passes every call on to the Java object.
		/// </summary>
		public void Call(string methodName, params object[] args) { if (methodName == "runOnUiThread" && args.Length == 1 && args[0] is AndroidJavaRunnable r) r(); }
		/// <summary>
		/// Gives default(T) whatever the method, unlike Unity, which returns the Java method's
		/// result.
		/// </summary>
		public T Call<T>(string methodName, params object[] args) { return default(T); }
		public T Get<T>(string fieldName) { return default(T); }
		public T GetStatic<T>(string fieldName) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default(T); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	/// <summary>The second touch surface of some Android devices; there is none here.</summary>
	public static class AndroidInput
	{
		public static bool secondaryTouchEnabled { get { return false; } }
		public static int touchCountSecondary { get { return 0; } }
		public static int secondaryTouchWidth { get { return 0; } }
		public static int secondaryTouchHeight { get { return 0; } }
		public static Touch GetSecondaryTouch(int index) { throw new System.ArgumentOutOfRangeException("index"); }
	}

	public static class Handheld
	{
		public static void Vibrate() { }
	}

	public class TouchScreenKeyboard
	{
		public string text { get; set; }
		public bool active { get; set; }
		public bool done { get; set; }
		public static TouchScreenKeyboard Open(string text) { return new TouchScreenKeyboard { text = text, active = true }; }
	}

	public static class SystemInfo
	{
		public static bool supportsImageEffects { get { return true; } }
		/// <summary>
		/// These are fixed answers, where Unity reports the device's real shader level and format
		/// support, so SupportsRenderTextureFormat gives true here even for formats Unity would
		/// refuse.
		/// </summary>
		public static int graphicsShaderLevel { get { return 30; } }
		public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return true; }
	}

	public static class Profiler
	{
		public static bool enabled { get; set; }
		public static string logFile { get; set; }
		public static uint usedHeapSize { get { return (uint)GC.GetTotalMemory(false); } }
		/// <summary>The bytes of the object's own data as the stand-in holds it (no native memory here): each field,
		/// an array at its length, a string at two bytes a character.</summary>
		public static int GetRuntimeMemorySize(Object o)
		{
			int size = 0;
			for (Type t = o.GetType(); t != typeof(object); t = t.BaseType)
				foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(o);
					size += value is Array a ? a.Length * SizeOf(a.GetType().GetElementType()) : value is string s ? s.Length * 2 : SizeOf(f.FieldType);
				}
			return size;
		}

		static int SizeOf(Type type) { return (int)typeof(System.Runtime.CompilerServices.Unsafe).GetMethod("SizeOf").MakeGenericMethod(type).Invoke(null, null); }
	}

	public class WWW : IDisposable
	{
		public WWW(string url) : this(url, null, null) { }
		/// <summary>
		/// The file read or request finishes inside the constructor, so isDone is true at once;
		/// Unity's WWW downloads in the background and isDone turns true later.
		/// </summary>
		public WWW(string url, byte[] postData, System.Collections.Generic.Dictionary<string, string> headers)
		{
			this.url = url;
			if (url.StartsWith("file://"))
			{
				string path = url.Substring(7);
				if (System.IO.File.Exists(path)) bytes = System.IO.File.ReadAllBytes(path);
				else error = "Couldn't open file " + path;
			}
			else Request(postData, headers);
		}

		/// <summary>A real HTTP request (a POST when postData is given), made at once. The data folder's "hosts" file
		/// points a service's host name elsewhere, one "host-name base-URL" a line (for a stand-in on this machine).</summary>
		void Request(byte[] postData, System.Collections.Generic.Dictionary<string, string> headers)
		{
			var uri = new Uri(url);
			string hosts = System.IO.Path.Combine(Application.persistentDataPath, "hosts");
			if (System.IO.File.Exists(hosts))
				foreach (string line in System.IO.File.ReadAllLines(hosts))
				{
					string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
					if (words.Length == 2 && words[0] == uri.Host) uri = new Uri(new Uri(words[1]), uri.PathAndQuery);
				}
			using (var client = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(10) })
			using (var request = new System.Net.Http.HttpRequestMessage(postData == null ? System.Net.Http.HttpMethod.Get : System.Net.Http.HttpMethod.Post, uri))
			{
				if (postData != null) request.Content = new System.Net.Http.ByteArrayContent(postData);
				if (headers != null)
					foreach (var header in headers)
						if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
							request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
				try
				{
					using (System.Net.Http.HttpResponseMessage response = client.Send(request))
					{
						bytes = response.Content.ReadAsByteArrayAsync().Result;
						if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e) when (e is System.Net.Http.HttpRequestException || e is TaskCanceledException || e is AggregateException)
				{
					error = e.Message;
				}
			}
			if (error != null) Debug.Log("WWW: " + url + ": " + error);
		}

		public string url { get; }
		public bool isDone { get { return true; } }
		public string error { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		public int size { get { return bytes.Length; } }
		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
		public void Dispose() { }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
		DateTime lastReportedDate { get; }
	}
}

namespace UnityEngine
{
	/// <summary>No social platform is signed in here: sign-in answers false and there are no achievements.</summary>
	public static class Social
	{
		class LocalUser : SocialPlatforms.ILocalUser
		{
			public bool authenticated { get { return false; } }
			public void Authenticate(Action<bool> callback) { callback(false); }
		}
		public static SocialPlatforms.ILocalUser localUser { get; } = new LocalUser();
		public static void LoadAchievements(Action<SocialPlatforms.IAchievement[]> callback) { callback(new SocialPlatforms.IAchievement[0]); }
	}
}
