// The Menu scene's ambience and texture packs: the menu music while the sound is on, the background's wandering
// texture and its view's start, and in the settings the texture packs (TextureManager lists their folders, the
// ThemeManager loads the chosen one into the block atlas, ThemeAction asks for a restart).
using UnityEngine;

public static partial class MenuScene
{
	static partial void BuildEnvironment(GameObject menu)
	{
		var actions = menu.GetComponent<MenuActions>();
		actions.backSound.audio.clip = new AudioClip { name = "Menu Music" };
		menu.AddComponent<MenuSoundController>().backgroundSoundsSource = actions.backSound.audio;

		var background = Child(menu, "Background");
		background.AddComponent<MeshRenderer>().material.mainTexture = Resources.Load("Theme/terrain") as Texture2D;
		background.AddComponent<MenuBackground>();
		var start = background.AddComponent<MenuStartPosition>();
		start.player = Child(background, "View").transform;
		start.startPosition = new[] { new Vector3(0f, 40f, 0f), new Vector3(120f, 50f, -80f), new Vector3(-60f, 45f, 200f) };

		// The settings' texture packs: a row for each pack's folder.
		new GameObject("ThemeManager").AddComponent<ThemeManager>().filename = "terrain.png";
		GameObject settings = actions.settingsGamePanel;
		GameObject packs = Child(settings, "Texture Packs");
		var textures = packs.AddComponent<TextureManager>();
		textures.panel = Child(packs, "List");
		textures.parent = textures.panel.transform;
		textures.prefab = EngineLoop.Asset(PackRow);
		textures.themeAction = packs;
		var themeAction = packs.AddComponent<ThemeAction>();
		themeAction.menuActions = actions;
		themeAction.myWindow = textures.panel;
		Translated(Button(settings, "Textures", "Texture Packs", packs, "Init"));
	}

	/// <summary>A texture pack's row: its name, and a radio button that chooses it.</summary>
	static GameObject PackRow()
	{
		var row = new GameObject("Pack");
		row.AddComponent<BoxCollider>();
		row.AddComponent<UICheckbox>().startsChecked = false;
		row.AddComponent<UIRadioEvent>();
		Label(row, "Name", "");
		return row;
	}
}
