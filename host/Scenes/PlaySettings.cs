// The PlayingMobile scene's settings, controls and screen: the game's settings (GameSettings on the hub) with
// their sliders, checkboxes and choices in the settings window and its controls page, each kept in PlayerPrefs;
// the touch pads, the cross and the look stick; the PC pause menu (IMGUI) with its compasses; the toasts and the
// message window; the statistics window, the gamepad tip and the HUD's counters.
using UnityEngine;

public static partial class PlayScene
{
	static partial void BuildSettings(GameObject camera)
	{
		GameObject gui = GameObject.FindWithTag("Settings");
		Inventory hub = gui.GetComponent<Inventory>();
		TerrainLoader terrain = Object.FindObjectOfType<MasterDatabase>().terrain;
		var touch = player.GetComponent<TouchControl>();
		var experience = player.GetComponent<Experience>();
		DayTimeManager time = Object.FindObjectOfType<DayTimeManager>();

		// The touch controls: the move stick or the cross (GameSettings.MoveControls picks one), the look stick.
		GameObject move = MenuScene.Child(hub.leftJoystick, "Joystick");
		touch.moveTouchPad = Pad(move);
		var center = move.AddComponent<JoyCenter>();
		center.t = MenuScene.Child(move, "Thumb").transform;
		center.joy = touch.moveTouchPad;
		center.collider = move;
		var moveBack = move.AddComponent<GUITexture>();
		move.AddComponent<JoyBack>().joybackButton = moveBack;
		GameObject cross = MenuScene.Child(hub.leftJoystick, "Cross");
		cross.SetActive(false);
		TouchControl.CrossWalk walk = touch.crossWalking;
		walk.up = Cross(cross, "Up"); walk.down = Cross(cross, "Down"); walk.left = Cross(cross, "Left"); walk.right = Cross(cross, "Right");
		walk.upLeft = Cross(cross, "UpLeft"); walk.upRight = Cross(cross, "UpRight"); walk.downLeft = Cross(cross, "DownLeft"); walk.downRight = Cross(cross, "DownRight");
		touch.rotateTouchPad = Pad(hub.rightJoystick);
		touch.rightJoystick = hub.rightJoystick;
		hub.rightJoystick.AddComponent<JoystickEffect>().gui = hub.rightJoystick.AddComponent<GUITexture>();
		touch.cameraPivot = camera.transform;
		player.AddComponent<Pause>();
		// The look by dragging a finger on the screen, and the gamepad's (off until a controller connects).
		var looks = new[] { player.AddComponent<TouchLook>(), camera.AddComponent<TouchLook>() };
		looks[0].axes = InputLook.RotationAxes.MouseX;
		looks[1].axes = InputLook.RotationAxes.MouseY;
		var pads = new[] { player.AddComponent<ControllerLook>(), camera.AddComponent<ControllerLook>() };
		pads[0].axes = InputLook.RotationAxes.MouseX;
		pads[1].axes = InputLook.RotationAxes.MouseY;
		var mogaLooks = new[] { player.AddComponent<MOGALook>(), camera.AddComponent<MOGALook>() };
		foreach (InputLook look in new InputLook[] { looks[0], looks[1], pads[0], pads[1], mogaLooks[0], mogaLooks[1] }) look.enabled = false;
		hub.touchLook = looks;
		var gamepad = player.AddComponent<MOGAInput>();
		gamepad.motor = player.GetComponent<CharacterMotor>();
		gamepad.playerCamera = camera.transform;
		gamepad.moga = hub.moga;
		gamepad.enabled = false;
		// The old GUI's touch pieces: the jump button, the mouse pad, the filters.
		GameObject screen = MenuScene.Child(hub.hud, "Touch");
		screen.AddComponent<b>().jumpButton = MenuScene.Child(screen, "Jump").AddComponent<GUITexture>();
		screen.AddComponent<MouseBack>().mouseBack = MenuScene.Child(screen, "MouseBack").AddComponent<GUITexture>();
		screen.AddComponent<InvFilter>().invFilter = MenuScene.Child(screen, "InvFilter").AddComponent<GUITexture>();
		screen.AddComponent<RayFilter>().rayFilter = MenuScene.Child(screen, "RayFilter").AddComponent<GUITexture>();

		// The game's settings act on the hub's objects; each preference sits on an object that is always awake.
		var settings = gui.AddComponent<GameSettings>();
		gui.AddComponent<LangSwitcher>();
		settings.settings = hub;
		settings.saving = player.GetComponent<PlayerStateSave>();
		settings.control = settings.touchControl = touch;
		settings.motor = player.GetComponent<CharacterMotor>();
		settings.dayTimeManager = time;
		settings.weather = time.weather;
		settings.guiCamera = hub.guiCamera;
		settings.FOV_Camera = new[] { camera.GetComponent<Camera>() };
		settings.mouse = new[] { player.GetComponent<MouseLook>(), camera.GetComponent<MouseLook>() };
		settings.touchLook = looks;
		settings.controllerLook = pads;
		settings.mogaLook = mogaLooks;
		settings.moveJoy = move;
		settings.moveCross = cross;
		settings.joysticks = new[] { touch.moveTouchPad, touch.rotateTouchPad };
		settings.colliders = new[] { move.GetComponent<BoxCollider>(), hub.rightJoystick.GetComponent<BoxCollider>() };
		GameObject preferences = MenuScene.Child(gui, "Preferences");

		// The settings window: resume, save, and two pages, the general settings and the controls.
		GameObject window = hub.settingsCamera.gameObject;
		// The arrow keys move between its buttons, from Resume down.
		var resume = MenuScene.Translated(MenuScene.Button(window, "Resume", "Resume", gui, "GameMode")).AddComponent<UIAutoButtonKey>();
		var save = MenuScene.Translated(MenuScene.Button(window, "Save", "Save", gui, "Save")).AddComponent<UIAutoButtonKey>();
		var leave = MenuScene.Translated(window.transform.Find("Menu").gameObject).AddComponent<UIAutoButtonKey>();
		MenuScene.Translated(hub.hud.transform.Find("Settings").gameObject);
		resume.defaultSelected = true;
		resume.downTarget = save;
		save.upTarget = resume;
		save.downTarget = leave;
		leave.upTarget = save;
		GameObject general = MenuScene.Child(window, "General");
		general.AddComponent<UIPanel>();
		general.AddComponent<ResetScrollBar>().mDrag = general.AddComponent<UIDraggablePanel>();
		GameObject controls = hub.controlPage;
		controls.transform.parent = window.transform;
		controls.name = "Controls";
		GameObject tabs = MenuScene.Child(window, "Tabs");
		Tab(tabs, "General", general, true);
		Tab(tabs, "Controls", controls, false);

		MenuScene.ChoiceSetting(general, preferences, "Language", "Language", "N", gui, "SetLanguage", "System=N", "English=EN", "Deutsch=DE");
		MenuScene.Setting<FloatPreference>(general, preferences, "Volume", "Volume {0:0.00}", "Volume", 0f, 1f, 1f, gui, "SetVolume");
		// How far the terrain streams around the player, sideways and up and down.
		settings.hozChunkDistance = MenuScene.Setting<IntPreference>(general, preferences, "LoadDistance", "Load Distance {0}", "Load Distance", 20, 250, terrain.horDistance, terrain.gameObject, "ApplyHorDistance");
		settings.verChunkDistance = MenuScene.Setting<IntPreference>(general, preferences, "LoadHeight", "Load Height {0}", "Load Height", 20, 150, terrain.verDistance, terrain.gameObject, "ApplyVerDistance");
		MenuScene.Setting<IntPreference>(general, preferences, "FieldOfView", "Field of View {0}", "Field of View", 40, 100, 60, gui, "CameraFOV");
		MenuScene.CheckSetting(general, "AutoJump", "Auto Jump", "Auto Jump", false, gui, "AutoJump");
		MenuScene.CheckSetting(general, "InvertY", "Invert Look", "Invert Look", false, gui, "InvertY");
		MenuScene.CheckSetting(general, "ShowFPS", "Show FPS", "Show FPS", false, gui, "FPSCounterActive");
		MenuScene.CheckSetting(general, "Blur", "Blur Behind Windows", "Blur", false, gui, "WindowBlur");
		MenuScene.CheckSetting(general, "Compass", "Compass", "Compass", true, gui, "EnableComponent");
		// The rest of the game's switches: dig particles, vibration on a hit, the autosave, the hand tools' sway, the
		// movable stick, antialiasing, the terrain's pixel correction, the camera's bob, anisotropic filtering, unloading
		// unused assets (each minute) and the creatures.
		settings.health = player.GetComponent<PlayerHealth>();
		settings.cameraEffect = camera.GetComponent<CameraEffect>();
		settings.antialiasPostEffect = camera.AddComponent<AntialiasingAsPostEffect>();
		settings.pixelCorrection = camera.AddComponent<RepairVoxelTerrainRT>();
		var unload = gui.AddComponent<UnloadResources>();
		unload.unloadEvery = 60f;
		unload.settings = settings;
		MenuScene.CheckSetting(general, "DigParticles", "Dig Particles", "Dig Particles", true, gui, "DigParticles");
		MenuScene.CheckSetting(general, "Vibrate", "Vibrate", "Vibrate", true, gui, "Vibrate");
		MenuScene.CheckSetting(general, "AutoSave", "Auto Save", "Auto Save", true, gui, "AutoSaveActive");
		MenuScene.CheckSetting(general, "ToolsTilt", "Hand Tools Tilt", "Hand Tools Tilt", true, gui, "HandToolsTilt");
		MenuScene.CheckSetting(general, "DynamicJoystick", "Dynamic Joystick", "Dynamic Joystick", true, gui, "DinamicJoy");
		MenuScene.CheckSetting(general, "Antialias", "Antialiasing", "Antialias", false, gui, "Antialias");
		MenuScene.CheckSetting(general, "PixelCorrection", "Pixel Correction", "Pixel Correction", false, gui, "PixelCorrection");
		MenuScene.CheckSetting(general, "Bob", "Camera Bob", "Camera Bob", true, gui, "EnableBob");
		MenuScene.CheckSetting(general, "Anisotropic", "Anisotropic Filtering", "Anisotropic", false, gui, "Anisotropic");
		MenuScene.CheckSetting(general, "UnloadAssets", "Unload Assets", "Unload Assets", false, gui, "UnloadAssets");
		MenuScene.CheckSetting(general, "Creatures", "Creatures", "Creatures", true, gui, "EnableCreatures");

		// The controls page: how the player moves and looks, the tilt, the look stick's speed, a key of the keyboard.
		MenuScene.ChoiceSetting(controls, preferences, "Move", "Move Controls", "Joy", gui, "MoveControls", "Joystick=Joy", "Cross=Cross");
		MenuScene.ChoiceSetting(controls, preferences, "Look", "Look Controls", "Joy", gui, "Rotation", "Joystick=Joy", "Drag=Drag", "Tilt=Tilt");
		MenuScene.Setting<FloatPreference>(controls, preferences, "TiltSensitivity", "Tilt Sensitivity {0:0.00}", "Tilt Sensitivity", 0.05f, 1f, touch.tilt.sensitivity, gui, "TiltSensivity");
		MenuScene.Setting<FloatPreference>(controls, preferences, "StickSpeed", "Stick Speed {0:0}", "Stick Speed", 0f, 60f, 0f, gui, "JoyRotSpeed");
		// The dot shows the tilt from the calibrated pose (on a phone; ScriptEnabler turns it on there).
		hub.tiltDot = MenuScene.Child(controls, "TiltDot");
		var dot = hub.tiltDot.AddComponent<TiltCalibration>();
		dot.control = touch;
		dot.enabled = false;
		var mobile = controls.AddComponent<ScriptEnabler>();
		mobile.platforms = new[] { ScriptEnabler.Platform.Mobile };
		mobile.scripts = new MonoBehaviour[] { dot };
		var useKey = MenuScene.Child(controls, "UseKey").AddComponent<LabelPreference>();
		useKey.gameObject.AddComponent<BoxCollider>();
		useKey.label = MenuScene.Label(useKey.gameObject, "Label", "E");
		useKey.playerPrefsField = "Use Key";

		// The PC pause menu: Escape pauses and shows it; its compass setting, the compass strip at the top.
		var pcMenu = new GameObject("PC Menu");
		var circle = pcMenu.AddComponent<CompasCircle>();
		circle.player = player.transform;
		var pc = pcMenu.AddComponent<GUISettingsPC>();
		pc.earthShader = Shader.Find("Terrain");
		pc.waterShader = Shader.Find("Water");
		pc.selectorShader = Shader.Find("Selector");
		pcMenu.AddComponent<CompassHorisontal>().compTex = new Texture2D(360, 16);
		var compass = MenuScene.Child(hub.hud, "Compass").AddComponent<CompassGUI>();
		compass.compasArrowTransform = MenuScene.Child(compass.gameObject, "Arrow").transform;
		compass.player = player.transform;
		gui.AddComponent<ComponentToggle>().component = compass;

		// The toasts: each notice fades in, stays for its time and fades out (then hides), one after another. The
		// slide stays still: played with the toast, it would still be sliding out (its delay and its length) when
		// the next notice starts, and the two would toggle apart.
		var notify = MenuScene.Child(gui, "Notify").AddComponent<Notify>();
		GameObject toast = MenuScene.Child(notify.gameObject, "Toast");
		notify.lable = MenuScene.Label(toast, "Label", "");
		notify.colorTween = toast.AddComponent<TweenColor>();
		notify.colorTween.from = Color.clear;
		notify.positionTween = notify.gameObject.AddComponent<TweenPosition>();
		notify.positionTween.enabled = notify.colorTween.enabled = false;
		toast.SetActive(false);
		notify.controller = notify.gameObject.AddComponent<UIButtonTween>();
		notify.controller.tweenTarget = toast;
		notify.controller.playDirection = AnimationOrTween.Direction.Toggle;
		notify.controller.ifDisabledOnPlay = AnimationOrTween.EnableCondition.EnableThenPlay;
		notify.controller.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterReverse;

		// The message window: its text and three buttons, which the code points where it needs; the HUD hides
		// while it shows, and the cursor is let go to answer it.
		MessageWindowModifier message = hub.messageWindow;
		message.gameObject.AddComponent<MessageWindow>().mainGUI = hub.hud;
		var freeCursor = message.gameObject.AddComponent<MessageCallDispatcher>();
		freeCursor.target = gui;
		freeCursor.function = "ShowHUDMenu";
		SetField(message, "messageLabel", MenuScene.Label(message.gameObject, "Text", ""));
		message.ok = Answer(message.gameObject, "Ok");
		message.accept = Answer(message.gameObject, "Accept");
		message.cancel = Answer(message.gameObject, "Cancel");
		// Return answers with the first button that shows.
		foreach (GameObject button in new[] { message.ok.button, message.accept.button })
		{
			var submit = button.AddComponent<InputAction>();
			submit.key = "Submit";
			submit.functionName = "OnClick";
		}

		// The statistics window (the Stats key or the HUD's button): level, experience, days and the bag's dirt.
		GameObject statistics = hub.playerStatisticGameObject;
		var stats = statistics.AddComponent<PlayerStatistics>();
		stats.experience = experience;
		stats.time = time;
		stats.currentLevel = MenuScene.Label(statistics, "Level", "");
		stats.experienceStats = MenuScene.Label(statistics, "Experience", "");
		stats.daysPassed = MenuScene.Label(statistics, "Days", "");
		var count = MenuScene.Child(statistics, "Dirt").AddComponent<DisplayCount>();
		SetField(count, "item", "Dirt");
		SetField(count, "count", MenuScene.Label(count.gameObject, "Count", ""));
		MenuScene.Translated(MenuScene.Button(statistics, "Close", "Close", gui, "GameMode"));
		GameObject statsButton = MenuScene.Translated(MenuScene.Button(hub.hud, "Stats", "Stats", gui, "ShowPlayerStatisticPanel"));
		statsButton.AddComponent<IfNotCreative>();

		// The HUD: the frame counter (a setting turns it on), the gamepad's button hints and the gamepad tip,
		// which show only with a controller.
		GameObject fps = MenuScene.Child(hub.hud, "FPS");
		fps.AddComponent<UILabel>();
		fps.AddComponent<HUDFPS>().terrain = terrain;
		fps.SetActive(false);
		settings.fpsCounter = fps;
		GameObject hints = MenuScene.Child(hub.hud, "Hints");
		var quick = hints.AddComponent<HUDQuickAccess>();
		quick.imageA = MenuScene.Label(hints, "A", "A: Jump").gameObject;
		quick.imageX = MenuScene.Label(hints, "X", "X: Use").gameObject;
		hints.AddComponent<ifNoMOGA>();
		screen.AddComponent<ifMOGA>();
		// The keyboard's hints, on a computer without a touch screen.
		MenuScene.Label(hub.hud, "Keys", "I: Bag  E: Use  P: Stats  Esc: Settings").gameObject.AddComponent<DesktopEnabler>();
		var checker = gui.AddComponent<ControllerCheck>();
		checker.input = gamepad;
		checker.moga = hub.moga;
		checker.mogaLook = mogaLooks;
		checker.controllerLook = pads;
		checker.touchLook = looks;
		checker.touchControl = touch;
		GameObject tip = hub.mogaWindow;
		checker.sprite = MenuScene.Child(tip, "Controller").AddComponent<UISlicedSprite>();
		checker.settingsSprite = MenuScene.Child(controls, "Controller").AddComponent<UISlicedSprite>();
		checker.settingsSprite.gameObject.AddComponent<IfController>();
		checker.lable = MenuScene.Label(tip, "Name", "");
		MenuScene.Label(tip, "Tip", "Use the left stick to walk, A to jump, X to use.").translate = true;
		MenuScene.Translated(MenuScene.Button(tip, "Close", "Close", gui, "CloseMogaWindow"));
	}

	/// <summary>A touch stick: a drag moves it off centre; its collider takes the press.</summary>
	static UIJoystick Pad(GameObject stick)
	{
		stick.AddComponent<BoxCollider>();
		return stick.AddComponent<UIJoystick>();
	}

	/// <summary>One button of the movement cross, pressed while held.</summary>
	static CrossController Cross(GameObject cross, string name)
	{
		GameObject button = MenuScene.Child(cross, name);
		button.AddComponent<BoxCollider>();
		return button.AddComponent<CrossController>();
	}

	/// <summary>A tab of the settings window: checked, it shows its page.</summary>
	static void Tab(GameObject tabs, string name, GameObject page, bool selected)
	{
		GameObject tab = MenuScene.Translated(MenuScene.Button(tabs, name, name, null, null));
		var box = tab.AddComponent<UICheckbox>();
		box.radioButtonRoot = tabs.transform;
		box.startsChecked = selected;
		tab.AddComponent<UICheckboxControlledObject>().target = page;
		page.SetActive(selected);
	}

	/// <summary>A button of the message window, which the code shows, names and points where it needs.</summary>
	static MessageWindowModifier.ButtonTarget Answer(GameObject window, string name)
	{
		GameObject button = MenuScene.Button(window, name, name, null, null);
		var answer = new MessageWindowModifier.ButtonTarget { button = button };
		SetField(answer, "label", button.GetComponentsInChildren<UILabel>(true)[0]);
		SetField(answer, "message", button.AddComponent<UIButtonMessage>());
		return answer;
	}
}
