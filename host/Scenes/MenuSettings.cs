// The Menu scene's settings panel: the language, the graphics details, volume, view distance and fog that
// MenuSettings applies, each kept in PlayerPrefs by its preference; the reset that asks first; the menu camera
// that leans with the device. Also the setting rows that the play scene's settings window is made of.
using UnityEngine;

public static partial class MenuScene
{
	static partial void BuildSettings(GameObject menu)
	{
		GameObject settings = menu.transform.Find("Settings").gameObject;
		GameObject main = menu.transform.Find("Main").gameObject;
		// The language chosen comes back on start (LangLoader) and changes here.
		menu.transform.Find("Language").gameObject.AddComponent<LangSwitcher>();

		Switch(Translated(Button(main, "Settings", "Settings", null, null)), main, settings);
		Switch(Translated(Button(settings, "Back", "Back", null, null)), settings, main);
		Translated(Button(settings, "Reset", "Reset", menu, "ShowResetQuestion"));
		foreach (UILabel label in main.GetComponentsInChildren<UILabel>(true)) label.translate = true;
		UIConfirm question = menu.GetComponent<MenuActions>().question;
		foreach (GameObject button in new[] { question.yesButton, question.noButton, question.okButton }) Translated(button);

		// The settings act on the shaders, the sound, the camera, the fog and the sky; each preference sits on
		// an object that is always awake, so that what was saved applies from the start.
		GameObject preferences = Child(menu, "Preferences");
		var apply = preferences.AddComponent<MenuSettings>();
		apply.earthShader = Shader.Find("Terrain");
		apply.waterShader = Shader.Find("Water");
		apply.grassShader = Shader.Find("Grass");
		apply.selectorShader = Shader.Find("Selector");
		apply.skyboxMaterials = new[] { new Material((Shader)null), new Material((Shader)null) };
		ChoiceSetting(settings, preferences, "Language", "Language", "N", menu.transform.Find("Language").gameObject, "SetLanguage",
			"System=N", "English=EN", "Deutsch=DE");
		IntPreference terrain = Setting<IntPreference>(settings, preferences, "Terrain", "Terrain Detail {0}", "Terrain Detail", 200, 500, 400, preferences, "SetTerrainLOD");
		// The terrain's top detail needs the normal and specular maps that its material has.
		var quality = terrain.gameObject.AddComponent<TerrainQualityCheck>();
		quality.terrainMat = new Material((Shader)null);
		quality.terrainMat.SetTexture("_NormalAtlas", new Texture2D(1, 1));
		quality.ifSpec = 500;
		quality.ifNormal = 400;
		Setting<IntPreference>(settings, preferences, "Water", "Water Detail {0}", "Water Detail", 200, 400, 400, preferences, "SetWaterLOD");
		Setting<IntPreference>(settings, preferences, "Grass", "Grass Detail {0}", "Grass Detail", 200, 400, 400, preferences, "SetGrassLOD");
		Setting<IntPreference>(settings, preferences, "Selector", "Selector Detail {0}", "Selector Detail", 100, 400, 400, preferences, "SetSelectorLOD");
		Setting<IntPreference>(settings, preferences, "Skybox", "Skybox Detail {0}", "Skybox Detail", 0, 1, 1, preferences, "SetSkyboxLOD");
		Setting<FloatPreference>(settings, preferences, "Volume", "Volume {0:0.00}", "Volume", 0f, 1f, 1f, preferences, "SetVolume");
		Setting<FloatPreference>(settings, preferences, "ViewDistance", "View Distance {0:0}", "View Distance", 20f, 300f, 300f, preferences, "SetViewDistance");
		Setting<FloatPreference>(settings, preferences, "Fog", "Fog {0:0.000}", "Fog", 0f, 0.05f, 0f, preferences, "SetFog");

		// What the game is, from its text file, in the chosen language.
		var about = Child(settings, "About").AddComponent<TextDisplay>();
		about.text = Resources.Load("About") as TextAsset;
		about.Format = "{0}";
		about.lable = Label(about.gameObject, "Label", "");
		about.lable.translate = true;

		// The menu's camera, which the view distance reaches, leans as the device tilts.
		GameObject camera = menu.transform.Find("Camera").gameObject;
		camera.tag = "MainCamera";
		camera.AddComponent<CameraTiltMenu>().cameraPivot = camera.transform;
	}

	/// <summary>The button's or label's text is shown in the chosen language.</summary>
	internal static GameObject Translated(GameObject button)
	{
		button.GetComponentsInChildren<UILabel>(true)[0].translate = true;
		return button;
	}

	/// <summary>A slider in a settings page with the label that shows its value.</summary>
	static UISlider SettingSlider(GameObject page, string name, out UILabel label)
	{
		GameObject row = Child(page, name);
		row.AddComponent<BoxCollider>();
		row.AddComponent<UIDragPanelContents>();
		label = Label(row, "Label", "");
		return row.AddComponent<UISlider>();
	}

	/// <summary>A number setting (FloatPreference or IntPreference, which have the same fields): its slider and
	/// label in the page, its preference (saved under key, sent to receiver's function) on a holder that is always
	/// awake.</summary>
	internal static T Setting<T>(GameObject page, GameObject holders, string name, string text, string key, float min, float max, float value, GameObject receiver, string function) where T : MonoBehaviour
	{
		var preference = Child(holders, name).AddComponent<T>();
		UILabel label;
		UISlider slider = SettingSlider(page, name, out label);
		var fields = new System.Collections.Generic.Dictionary<string, object> { { "slider", slider }, { "label", label }, { "sliderlabel", text }, { "Key", key },
			{ "min", min }, { "max", max }, { "DefaultValue", value }, { "eventReceiver", receiver }, { "functionName", function } };
		foreach (var field in fields)
		{
			System.Reflection.FieldInfo info = typeof(T).GetField(field.Key);
			info.SetValue(preference, field.Value is float number ? System.Convert.ChangeType(number, info.FieldType) : field.Value);
		}
		return preference;
	}

	/// <summary>A choice of options ("shown name=value"), one checked at a time, in the page; its preference on a
	/// holder that is always awake.</summary>
	internal static RadiosPreference ChoiceSetting(GameObject page, GameObject holders, string name, string key, string value, GameObject receiver, string function, params string[] options)
	{
		GameObject list = Child(page, name);
		var radios = list.AddComponent<UIRadios>();
		radios.prefab = EngineLoop.Asset(() =>
		{
			var option = new GameObject("Option");
			option.AddComponent<BoxCollider>();
			option.AddComponent<UIDragPanelContents>();
			Label(option, "Label", "");
			option.AddComponent<UICheckbox>().startsChecked = false;
			option.AddComponent<UIRadioEvent>();
			// The mark of the checked option (the checkbox tells it OnActivate).
			option.AddComponent<UICheckboxControlledObject>().target = Label(option, "Checked", "[x]").gameObject;
			return option;
		});
		foreach (string option in options)
		{
			string[] parts = option.Split('=');
			radios.options.Add(new UIRadios.Option { name = parts[0], value = parts[1], translate = true });
		}
		var preference = Child(holders, name).AddComponent<RadiosPreference>();
		preference.list = radios;
		preference.Key = key;
		preference.DefaultValue = value;
		preference.eventReceiver = receiver;
		preference.functionName = function;
		return preference;
	}

	/// <summary>An on/off setting: a checkbox that keeps its state under key and sends it to receiver's function.</summary>
	internal static UICheckbox CheckSetting(GameObject page, string name, string text, string key, bool value, GameObject receiver, string function)
	{
		GameObject row = Button(page, name, text, null, null);
		Translated(row).AddComponent<UIDragPanelContents>();
		// Its mark shows while it is checked, from its first state on.
		row.AddComponent<UICheckboxControlledComponent>().target = Label(row, "Checked", "[x]");
		// The page sleeps in a closed window: a box of the same key on a holder beside the preferences, which is always
		// awake, applies what was saved from the start, as the sliders' preferences do.
		GameObject holder = Child(page.transform.root.Find("Preferences").gameObject, name);
		holder.SetActive(false);
		SavedBox(holder, key, value, receiver, function);
		holder.SetActive(true);
		return SavedBox(row, key, value, receiver, function);
	}

	/// <summary>A checkbox kept in PlayerPrefs under key, which sends its state to receiver's function.</summary>
	static UICheckbox SavedBox(GameObject owner, string key, bool value, GameObject receiver, string function)
	{
		var box = owner.AddComponent<UICheckbox>();
		box.eventReceiver = receiver;
		box.functionName = function;
		var save = owner.AddComponent<UICheckboxSave>();
		save.key = key;
		save.defaultValue = value;
		return box;
	}
}
