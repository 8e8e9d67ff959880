// The Menu scene: what Unity would load from the scene file, at its plainest, for the jobs that run in it.
using UnityEngine;

public static partial class MenuScene
{
	public static void Build()
	{
		// The one cursor, kept across scene loads (a later scene's cursor gives way to it).
		var cursor = new GameObject("Cursor");
		cursor.AddComponent<UICustomCursor>();
		Object.DontDestroyOnLoad(cursor);
		var menu = new GameObject("Menu");

		// The language chosen in the settings comes back on start.
		GameObject language = Child(menu, "Language");
		var langLoader = language.AddComponent<LangLoader>();
		langLoader.Key = "Language";
		langLoader.DefaultValue = "N";
		langLoader.functionName = "SetLanguage";

		BuildPanels(menu);
		BuildSettings(menu);
		BuildStore(menu);
		BuildCloud(menu);
		BuildServices(menu);
		BuildTitle(menu);
		BuildEnvironment(menu);
	}

	/// <summary>The menu's panels (MenuPanels.cs), once their scripts are in the build.</summary>
	static partial void BuildPanels(GameObject menu);

	/// <summary>The settings panel (MenuSettings.cs).</summary>
	static partial void BuildSettings(GameObject menu);
	/// <summary>Billing and the purchase of Creative mode (MenuStore.cs).</summary>
	static partial void BuildStore(GameObject menu);

	/// <summary>The cloud window (MenuCloud.cs).</summary>
	static partial void BuildCloud(GameObject menu);

	/// <summary>Logging, profiling and the platform services (MenuServices.cs).</summary>
	static partial void BuildServices(GameObject menu);

	/// <summary>The title screen's logo and motions (MenuTitle.cs).</summary>
	static partial void BuildTitle(GameObject menu);

	/// <summary>The menu's music and background and the settings' texture packs (MenuEnvironment.cs).</summary>
	static partial void BuildEnvironment(GameObject menu);

	internal static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}
}
