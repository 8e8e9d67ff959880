// The Menu scene's panels: worlds (create, list, load, delete), character profiles, the question dialog,
// the error panel and the title screen, with the fields that MenuActions and the lists read.
using UnityEngine;

public static partial class MenuScene
{
	static partial void BuildPanels(GameObject menu)
	{
		var camera = Child(menu, "Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		var music = Child(menu, "Music");
		music.AddComponent<AudioSource>();

		var actions = menu.AddComponent<MenuActions>();
		var worldManager = menu.AddComponent<WorldManager>();
		actions.worldManager = worldManager;
		actions.backSound = music;

		GameObject main = Panel(menu, "Main", true);
		GameObject settings = Panel(menu, "Settings", false);
		GameObject worlds = Panel(menu, "Worlds", false);
		GameObject newWorld = Panel(menu, "NewWorld", false);
		GameObject profiles = Panel(menu, "Profiles", false);
		GameObject profileName = Panel(menu, "ProfileName", false);
		GameObject question = Panel(menu, "Question", false);
		GameObject error = Panel(menu, "Error", false);
		GameObject loading = Panel(menu, "Loading", false);
		actions.mainGamePanel = main;
		actions.settingsGamePanel = settings;
		actions.profilesGamePanel = profiles;
		actions.profileNameGamePanel = profileName;
		actions.loadingScreen = loading;
		actions.unlockWindow = Panel(menu, "Unlock", false);

		// The title screen: play goes to the worlds.
		var splash = main.AddComponent<SplashScreen>();
		splash.titleScreen = main;
		splash.news = Child(main, "News");
		splash.QRBG = Child(main, "QR");
		GameObject play = Button(main, "Play", "Play", null, null);
		Switch(play, main, worlds);
		Button(main, "Exit", "Exit", menu, "Exit");

		// The error panel.
		actions.exeption = error;
		actions.exeptionMessage = Label(error, "Message", "");
		Button(error, "OK", "OK", menu, "Ok");

		// The question dialog: yes, no, or a single OK.
		var confirm = question.AddComponent<UIConfirm>();
		confirm.title = Label(question, "Title", "");
		confirm.label = Label(question, "Message", "");
		confirm.yesButton = Button(question, "Yes", "Yes", question, "OnClickYes");
		confirm.noButton = Button(question, "No", "No", question, "OnClickNo");
		confirm.okButton = Button(question, "OK", "OK", question, "OnClickYes");
		actions.question = confirm;

		// The worlds: one row for each saved world, then a row that opens the new-world panel.
		GameObject worldRows = Child(worlds, "List");
		worldRows.AddComponent<UITable>();
		var worldList = worldRows.AddComponent<UIWorldStorage>();
		worldList.worldManager = worldManager;
		worldList.menuActions = actions;
		worldList.template = EngineLoop.Asset(WorldRow).GetComponent<WorldDisplay>();
		worldList.newWorld = EngineLoop.Asset(NewWorldRow).transform;
		worldList.tweenReverse = worlds;
		worldList.tweenForward = newWorld;
		worldList.background = Label(worlds, "Title", "Worlds");
		worldList.defaultKey = Button(worlds, "Back", "Back", null, null).AddComponent<UIAutoButtonKey>();
		Switch(worldList.defaultKey.gameObject, worlds, main);
		// A chosen world leads on to the characters.
		Switch(worldRows, worlds, profiles);
		actions.worldList = worldList;
		var remover = worlds.AddComponent<WorldRemuver>();
		remover.worldManager = worldManager;
		remover.exeption = error;
		remover.exeptionMessage = actions.exeptionMessage;
		remover.menuAction = menu;
		remover.worldList = worldList;

		// A new world: name, seed and mode.
		var nameInput = Child(newWorld, "Name").AddComponent<UIInput>();
		nameInput.label = Label(nameInput.gameObject, "Label", "");
		var uniqueName = nameInput.gameObject.AddComponent<UniqueWorldName>();
		uniqueName.worldManager = worldManager;
		uniqueName.label = nameInput.label;
		actions.worldName = nameInput.label;
		var seedInput = Child(newWorld, "Seed").AddComponent<UIInputSeed>();
		seedInput.label = Label(seedInput.gameObject, "Label", "");
		actions.worldSeed = seedInput.label;
		var description = Child(newWorld, "Description").AddComponent<ModeDescription>();
		description.lable = Label(description.gameObject, "Label", "");
		GameObject modes = Child(newWorld, "Mode");
		actions.worldTypeStory = Mode(modes, "Story", true, description.gameObject);
		actions.worldTypeCreative = Mode(modes, "Creative", false, description.gameObject);
		actions.worldTypeHardcore = Mode(modes, "Hardcore", false, description.gameObject);
		Button(newWorld, "Create", "Create", menu, "NewWorld");
		Switch(Button(newWorld, "Back", "Back", null, null), newWorld, worlds);
		// Once the world is made, the new-world panel closes (the characters panel opens in NewWorld).
		GameObject created = Child(newWorld, "Created");
		Switch(created, newWorld, null);
		actions.target = new[] { created };
		actions.targetMethod = "OnClick";
		actions.tweenWorld = Child(menu, "WorldTween");
		var worldTween = actions.tweenWorld.AddComponent<UIButtonTween>();
		worldTween.tweenTarget = actions.tweenWorld;
		worldTween.trigger = AnimationOrTween.Trigger.OnActivate;
		actions.tweenWorld.SetActive(false);

		// The characters: one row for each, then a row that opens the name panel.
		GameObject profileRows = Child(profiles, "List");
		profileRows.AddComponent<UITable>();
		var profileList = profileRows.AddComponent<UIProfileStorage>();
		profileList.template = EngineLoop.Asset(() => ProfileRow("Character")).GetComponent<ProfileDisplay>();
		profileList.newProfileTemplate = EngineLoop.Asset(() => ProfileRow("New Character")).GetComponent<ProfileDisplay>();
		profileList.menuActions = actions;
		profileList.defaultKey = Button(profiles, "Back", "Back", null, null).AddComponent<UIAutoButtonKey>();
		Switch(profileList.defaultKey.gameObject, profiles, worlds);
		Switch(profileRows, profiles, profileName);
		var profilesTween = profiles.AddComponent<UIButtonTween>();
		profilesTween.tweenTarget = profiles;
		profilesTween.trigger = AnimationOrTween.Trigger.OnActivate;

		// A new character: its name, then create.
		var profileInput = Child(profileName, "Name").AddComponent<UIInput>();
		profileInput.label = Label(profileInput.gameObject, "Label", "");
		var createProfile = profileName.AddComponent<UICreateProfile>();
		createProfile.newProfileNameInput = profileInput.label;
		createProfile.errorLabel = Label(profileName, "Error", "");
		createProfile.menuActions = actions;
		profileList.newProfileNameInput = profileInput.label;
		profileList.errorLabel = createProfile.errorLabel;
		profileList.newProfile = profileName;
		Button(profileName, "Create", "Create", profileName, "CreateProfile");
		Switch(Button(profileName, "Back", "Back", null, null), profileName, profiles);

		// Loading the play scene: progress bar, hint.
		actions.progressBar = EngineLoop.Asset(ProgressBar);
		actions.hintPrefab = EngineLoop.Asset(() => new GameObject("Hint"));
	}

	static GameObject Panel(GameObject menu, string name, bool active)
	{
		GameObject panel = Child(menu, name);
		panel.AddComponent<UIPanel>();
		panel.SetActive(active);
		return panel;
	}

	internal static UILabel Label(GameObject parent, string name, string text)
	{
		var label = Child(parent, name).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>A button showing text; a tap sends functionName to target (none: the button only tweens).</summary>
	internal static GameObject Button(GameObject parent, string name, string text, GameObject target, string functionName)
	{
		GameObject button = Child(parent, name);
		button.AddComponent<BoxCollider>();
		Label(button, "Label", text);
		if (functionName != null)
		{
			var message = button.AddComponent<UIButtonMessage>();
			message.target = target;
			message.functionName = functionName;
		}
		return button;
	}

	/// <summary>A tap on the object hides one panel and shows the other, as the scene's button tweens do.</summary>
	static void Switch(GameObject button, GameObject hide, GameObject show)
	{
		var off = button.AddComponent<UIButtonTween>();
		off.tweenTarget = hide;
		off.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterForward;
		if (show == null) return;
		var on = button.AddComponent<UIButtonTween>();
		on.tweenTarget = show;
		on.ifDisabledOnPlay = AnimationOrTween.EnableCondition.EnableThenPlay;
	}

	static UICheckbox Mode(GameObject modes, string mode, bool isChecked, GameObject description)
	{
		GameObject button = Button(modes, mode, mode, description, mode);
		var box = button.AddComponent<UICheckbox>();
		box.radioButtonRoot = modes.transform;
		box.startsChecked = isChecked;
		return box;
	}

	/// <summary>The saved world's row: its name and mode, load and delete.</summary>
	static GameObject WorldRow()
	{
		var row = new GameObject("World");
		var display = row.AddComponent<WorldDisplay>();
		display.label = Label(row, "Name", "");
		display.typeSprite = Child(row, "Type").AddComponent<UISlicedSprite>();
		display.backgroundSprite = Child(row, "Background").AddComponent<UISlicedSprite>();
		GameObject load = Button(row, "Play", "Play", row, "OnWorldClick");
		load.AddComponent<UIAutoButtonKey>();
		Button(row, "Delete", "Delete", row, "OnWorldDeleteClick");
		row.AddComponent<ReferenceObject>().refObj = load;
		return row;
	}

	/// <summary>The last row of the worlds: opens the new-world panel (NewWorld points its two tweens).</summary>
	static GameObject NewWorldRow()
	{
		var row = new GameObject("New World");
		GameObject button = Button(row, "Button", "New World", null, null);
		button.AddComponent<UIAutoButtonKey>();
		button.AddComponent<NewWorld>();
		var hide = button.AddComponent<UIButtonTween>();
		hide.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterForward;
		button.AddComponent<UIButtonTween>().ifDisabledOnPlay = AnimationOrTween.EnableCondition.EnableThenPlay;
		row.AddComponent<ReferenceObject>().refObj = button;
		return row;
	}

	/// <summary>A character's row: its name, play and delete; the last row (New Character) has only its button.</summary>
	static GameObject ProfileRow(string text)
	{
		var row = new GameObject(text);
		var display = row.AddComponent<ProfileDisplay>();
		display.label = Label(row, "Name", text);
		GameObject play = Button(row, "Play", "Play", row, "OnCharacterClick");
		play.AddComponent<UIAutoButtonKey>();
		if (text == "Character") Button(row, "Delete", "Delete", row, "OnDeleteClick");
		row.AddComponent<ReferenceObject>().refObj = play;
		return row;
	}

	internal static GameObject ProgressBar()
	{
		var bar = new GameObject("Progress");
		var progress = bar.AddComponent<LoadWithProgress>();
		progress.slider = Child(bar, "Slider").AddComponent<UISlider>();
		progress.lable = Label(bar, "Percent", "");
		return bar;
	}
}
