// The Menu scene: what Unity would load from the scene file, at its plainest, for the jobs that run in it.
using UnityEngine;

public static class MenuScene
{
	public static void Build()
	{
		var menu = new GameObject("Menu");

		// The language chosen in the settings comes back on start.
		GameObject language = Child(menu, "Language");
		var langLoader = language.AddComponent<LangLoader>();
		langLoader.Key = "Language";
		langLoader.DefaultValue = "N";
		langLoader.functionName = "SetLanguage";
	}

	internal static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}
}
