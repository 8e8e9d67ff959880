// The PlayingMobile scene's terrain and player: the chosen world streams around the player, who spawns on
// its surface, walks with the keys, and saves with the world; the settings window leads back to the menu.
using System.Collections.Generic;
using System.Reflection;
using Blocksters.Terrain;
using UnityEngine;

public static partial class PlayScene
{
	static partial void BuildWorld(GameObject camera)
	{
		// The player's attributes (PlayPlayer.cs gives them their values) and the cursor.
		var attributes = new GameObject("Attributes");
		attributes.tag = "Attributes";
		attributes.AddComponent<CharacterAttributeList>().attributesReference = new List<CharacterAttributeList.Reference>();
		new GameObject("Cursor").AddComponent<UICustomCursor>();

		// The terrain: the world around the player, its chunk objects and structures.
		var database = new GameObject("MasterDatabase").AddComponent<MasterDatabase>();
		var terrainObject = new GameObject("Terrain");
		terrainObject.tag = "Terrain";
		terrainObject.AddComponent<FGWorker>();
		// The structures that the land's generator places: a tree of bark and leaves (Resources/Structures/Tree, an example)
		// in half of the 32-block cells of the forests.
		var structures = terrainObject.AddComponent<StructureLoader>();
		var tree = new StructureLoader.StructurePlacement { structure = Resources.Load<TextAsset>("Structures/Tree"), Probability = 50 };
		structures.Structures = System.Array.ConvertAll(new[] { Biome.taiga, Biome.borialForest, Biome.elvenForest, Biome.rainForest },
			biome => new StructureLoader.StructureSpec { biome = biome, Placement = new[] { tree } });
		var manager = terrainObject.AddComponent<WorldManager>();
		var player = new GameObject("Player");
		player.tag = "Player";
		// Its scripts wake once the whole scene is built, as Unity wakes a loaded scene.
		player.SetActive(false);
		PlayScene.player = player;
		var terrain = terrainObject.AddComponent<TerrainLoader>();
		terrain.player = player.transform;
		terrain.manager = manager;
		terrain.structureLoader = structures;
		terrain.chunkPrefab = EngineLoop.Asset(() => new GameObject("Chunk")).AddComponent<ChunkLoader>();
		database.terrain = terrain;

		// The player: walks on the terrain with the keys, spawns on its surface, saves its state.
		player.AddComponent<CharacterController>();
		player.AddComponent<AABBCharacterController>();
		var motor = player.AddComponent<CharacterMotor>();
		var input = player.AddComponent<FPSInputController>();
		input.motor = motor;
		input.playerCamera = camera.transform;
		var touch = player.AddComponent<TouchControl>();
		touch.motor = motor;
		touch.toolsEffect.handTools = MenuScene.Child(camera, "Tools").transform;
		var experience = player.AddComponent<Experience>();
		camera.transform.parent = player.transform;
		camera.transform.localPosition = new Vector3(0f, 0.7f, 0f);
		var spawner = player.AddComponent<TerrainAwareSpawner>();
		spawner.terrain = terrain;
		var time = new GameObject("DaynightCycleMobile").AddComponent<DayTimeManager>();
		time.worldLoader = terrain;
		time.player = player.transform;
		// The weather (PlayEnvironment.cs gives it its sky, particles and sounds).
		time.weather = time.gameObject.AddComponent<WeatherController>();
		var state = player.AddComponent<PlayerStateSave>();
		state.player = player.transform;
		state.terrain = terrain;
		state.playerSpawner = spawner;
		spawner.state = state;

		state.inventory = BuildInventory(touch, motor);
		state.inventory.openWindowBlur = camera.AddComponent<BlurEffect>();
		// The skills sit on the hub, whose stats window and purchases they answer (PlayPlayer.cs fills the window).
		var stats = state.inventory.gameObject.AddComponent<StatsCollector>();
		stats.attributes = attributes.GetComponent<CharacterAttributeList>();
		experience.stats = state.stats = stats;
		stats.experience = experience;
		state.time = stats.time = time;
	}

	/// <summary>The game's windows (tagged Settings): each window is a panel, closed; the settings window has the
	/// button back to the menu.</summary>
	static Inventory BuildInventory(TouchControl touch, CharacterMotor motor)
	{
		var gui = new GameObject("GUI");
		gui.tag = "Settings";
		var inventory = gui.AddComponent<Inventory>();
		gui.AddComponent<InventoryAccess>();
		foreach (FieldInfo field in typeof(Inventory).GetFields())
			if (field.FieldType == typeof(GameObject) && field.GetValue(inventory) == null)
			{
				GameObject window = MenuScene.Child(gui, field.Name);
				window.SetActive(false);
				field.SetValue(inventory, window);
			}
		inventory.settingsCamera = MenuScene.Child(gui, "Settings").AddComponent<Camera>();
		inventory.settingsCamera.gameObject.SetActive(false);
		inventory.hud.SetActive(true);
		inventory.quickSlotBar.SetActive(true);
		// The settings button on the screen; in the settings window, the way back to the menu.
		MenuScene.Button(inventory.hud, "Settings", "Settings", gui, "MainSettings");
		MenuScene.Button(inventory.settingsCamera.gameObject, "Menu", "Exit to Menu", gui, "ExitToMenu");
		inventory.control = touch;
		inventory.motor = motor;
		inventory.progressBar = EngineLoop.Asset(MenuScene.ProgressBar);
		inventory.guiCamera = MenuScene.Child(gui, "Camera").AddComponent<Camera>();
		inventory.guiCameraScript = inventory.guiCamera.gameObject.AddComponent<UICamera>();
		inventory.guiCameraPanel = inventory.guiCamera.gameObject.AddComponent<UIPanel>();
		inventory.messageWindow = MenuScene.Child(gui, "Message").AddComponent<MessageWindowModifier>();
		inventory.messageWindow.gameObject.SetActive(false);
		inventory.verifyPurchaseWindow = MenuScene.Child(gui, "Verify Purchase").AddComponent<VerifyPurchase>();
		inventory.verifyPurchaseWindow.gameObject.SetActive(false);
		inventory.moga = gui.AddComponent<MogaManager>();
		// The diamond that a dug block may turn up: at its experiment's chance, else at the chance of a creature's (PlayStore.cs).
		var diamondDrop = new GameObject("Diamond Mine Drop");
		diamondDrop.tag = "DiamondMineDrop";
		diamondDrop.AddComponent<SplitforceVariant>().variantName = "Diamond Mine Drop";
		diamondDrop.AddComponent<NumberExperiment>().Value = 0.05f;
		diamondDrop.AddComponent<ItemDropLoot>().lootDrop = new LootDrop();
		return inventory;
	}
}
