// The PlayingMobile scene: what Unity would load from the scene file, at its plainest, for the jobs that run in it.
using UnityEngine;

public static class PlayScene
{
	public static void Build()
	{
		var camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
	}
}
