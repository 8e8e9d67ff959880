// Stand-in of the Unity engine: Application, Debug and Screen.
using System;

namespace UnityEngine
{
	public static class Application
	{
		internal static string persistentDataPathValue = ".";
		internal static string loadedLevelNameValue = "";

		public static string persistentDataPath { get { return persistentDataPathValue; } }
		public static string loadedLevelName { get { return loadedLevelNameValue; } }
		/// <summary>
		/// Fixed in this stub: platform is always LinuxPlayer and isPlaying is always true, whereas
		/// Unity reports the platform actually running and gives false in edit mode.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isPlaying { get { return true; } }
		/// <summary>The machine's own network: reachable through its local network while an interface is up.</summary>
		public static NetworkReachability internetReachability { get { return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; } }
		public static AsyncOperation LoadLevelAsync(string levelName) { return EngineLoop.LoadSceneAsync(levelName); }
		/// <summary>
		/// OpenURL only logs and Quit only sets quitRequested in this stub, whereas Unity opens the
		/// URL and closes the player.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void Quit() { quitRequested = true; }
		/// <summary>Set by Quit; the host ends its run when it sees it.</summary>
		public static bool quitRequested { get; internal set; }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5, WindowsEditor = 7,
		IPhonePlayer = 8, XBOX360 = 10, Android = 11, NaCl = 12, LinuxPlayer = 13, FlashPlayer = 15,
		XBOX = 10,
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
	}

	public static class Screen
	{
		static int widthValue = 1280, heightValue = 720;
		public static int width { get { return widthValue; } }
		public static int height { get { return heightValue; } }
		/// <summary>
		/// A fixed 96 in this stub, whereas Unity reports the device's own dpi.
		/// </summary>
		public static float dpi { get { return 96f; } }
		public static bool fullScreen { get; set; }
		public static bool lockCursor { get; set; }
		public static bool showCursor { get; set; } = true;
		public static int sleepTimeout { get; set; }
		public static Resolution currentResolution { get { return new Resolution { width = widthValue, height = heightValue, refreshRate = 60 }; } }
		public static void SetResolution(int width, int height, bool fullscreen) { widthValue = width; heightValue = height; fullScreen = fullscreen; }
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
