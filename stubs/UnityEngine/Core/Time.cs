// Stand-in of the Unity engine: Time, driven by the frame loop (EngineLoop).
namespace UnityEngine
{
	public static class Time
	{
		internal static float frameDelta, scaledTime, realTime;
		internal static bool inFixedStep;
		internal static int frames;

		public static float time { get { return scaledTime; } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta * timeScale; } }
		/// <summary>
		/// Returns deltaTime as it is, unlike Unity, which smooths it over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get { return realTime; } }
		public static int frameCount { get { return frames; } }
	}
}
