// The PlayingMobile scene: what Unity would load from the scene file, at its plainest, for the jobs that run in it.
using UnityEngine;

public static partial class PlayScene
{
	public static void Build()
	{
		var camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		BuildWorld(camera);
	}

	/// <summary>The terrain and the player (PlayWorld.cs), once their scripts are in the build.</summary>
	static partial void BuildWorld(GameObject camera);
}
