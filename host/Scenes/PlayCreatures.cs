// The PlayingMobile scene's creatures: their manager, which spawns the kinds below by biome, light and
// distance, and the kinds' prefabs under Resources/<resource>/<kind>, each a body moved by its behaviour tree
// through its AI motor, with its health bar and name (blank art). The kinds are examples.
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using UnityEngine;

public static partial class PlayScene
{
	static partial void BuildCreatures(GameObject camera)
	{
		var mobs = new GameObject("MOBManager");
		mobs.tag = "MOBManager";
		mobs.SetActive(false);
		var manager = mobs.AddComponent<MOBManagement>();
		manager.terrainLoader = Object.FindObjectOfType<MasterDatabase>().terrain;
		// Creatures go with the chunk they stand in when it is dropped.
		manager.terrainLoader.mobManager = mobs;
		manager.player = player.transform;
		manager.timeManager = Object.FindObjectOfType<DayTimeManager>();
		manager.summonEffect = EngineLoop.Asset(() => Effect("Summon", 2f, false));
		manager.damageBarPrefab = EngineLoop.Asset(() => new GameObject("DamageBar").AddComponent<UISlicedSprite>().gameObject);
		manager.poisonDamagePrefab = EngineLoop.Asset(() => Effect("Poison", 0f, true));
		manager.fireDamagePrefab = EngineLoop.Asset(() => Effect("Fire", 0f, true));
		manager.darkDamagePrefab = EngineLoop.Asset(() => Effect("Dark", 0f, true));
		manager.iceDamagePrefab = EngineLoop.Asset(() => Effect("Ice", 0f, true));
		manager.lightingDamagePrefab = EngineLoop.Asset(() => Effect("Lightning", 0f, true));
		manager.magicDamagePrefab = EngineLoop.Asset(() => Effect("Magic", 0f, true));

		// The kinds, in MOBTypes' order. Light is read at the spawn place as the sun lights it: about 240 at
		// midday (less in the rain), under 64 at night, 0 out of the sky (a cave, under a roof).
		var day = new Color32(65, 65, 65, 255);
		var dark = new Color32(64, 64, 64, 255);
		manager.mobs = new[] {
			new MOBManagement.MobSpec(),                                                // None
			new MOBManagement.MobSpec { MinLight = day },                               // HUMMINGBIRD
			new MOBManagement.MobSpec(),                                                // BlackBirdSpawner (no prefab)
			new MOBManagement.MobSpec { MaxLight = dark, maxCount = 4 },                // Zombie
			new MOBManagement.MobSpec { MinLight = day },                               // Deer
			new MOBManagement.MobSpec { MinLight = day, maxCount = 2 },                 // Horse
			new MOBManagement.MobSpec { MaxLight = dark, maxCount = 1 },                // Wizard
			new MOBManagement.MobSpec { MaxLight = dark, maxCount = 2 },                // Ghost
			new MOBManagement.MobSpec { resource = MOBManagement.ResourceType.PetPrefabs }, // Dog
		};
		EngineLoop.RegisterPrefab("MobsPrefabs/HUMMINGBIRD", () => Wild(Creature("HUMMINGBIRD", BehaviourController.LibraryType.Byrds, "Bird", BehaviourController.MobType.Animal, 60f, 0f, 20)));
		EngineLoop.RegisterPrefab("MobsPrefabs/Zombie", Zombie);
		EngineLoop.RegisterPrefab("MobsPrefabs/Deer", () => Wild(Creature("Deer", BehaviourController.LibraryType.Countryside, "Farm", BehaviourController.MobType.Animal, 100f, 0f, 30)));
		EngineLoop.RegisterPrefab("MobsPrefabs/Horse", () => Wild(Creature("Horse", BehaviourController.LibraryType.Terrestrial, "Passive", BehaviourController.MobType.Animal, 150f, 0f, 30)));
		EngineLoop.RegisterPrefab("MobsPrefabs/Wizard", Wizard);
		EngineLoop.RegisterPrefab("MobsPrefabs/Ghost", () => Wild(Creature("Ghost", BehaviourController.LibraryType.Fantasy, "Teleporter", BehaviourController.MobType.Enemy, 150f, 40f, 80)));
		EngineLoop.RegisterPrefab("PetPrefabs/Dog", Dog);

		// Where each kind lives, by Biome: the cold lands (tundra, taiga, boreal forest) have deer and horses by
		// day, zombies, a wizard and ghosts by night; the warm ones (elven forest and space, rain forest, desert,
		// mesa) hummingbirds by day and zombies by night; caves zombies and ghosts.
		var spawner = mobs.AddComponent<BiomeSpawner>();
		spawner.terrainLoader = manager.terrainLoader;
		spawner.mobManager = manager;
		spawner.player = player.transform;
		BiomeSpawner.Fauna cold = Fauna(Chance(MOBTypes.Zombie, 0.3f), Chance(MOBTypes.Wizard, 0.05f), Chance(MOBTypes.Ghost, 0.1f), Chance(MOBTypes.Deer, 0.3f), Chance(MOBTypes.Horse, 0.1f));
		BiomeSpawner.Fauna warm = Fauna(Chance(MOBTypes.Zombie, 0.3f), Chance(MOBTypes.HUMMINGBIRD, 0.4f));
		spawner.fauna = new[] { cold, cold, cold, warm, warm, warm, warm, warm, Fauna(Chance(MOBTypes.Zombie, 0.5f), Chance(MOBTypes.Ghost, 0.3f)) };
		Object.FindObjectOfType<MasterDatabase>().mobManager = manager;
		mobs.SetActive(true);

		// The pets' names, kept with the character, on the camera's tool pivot (tagged Tools).
		GameObject tools = camera.transform.Find("Tools").gameObject;
		tools.tag = "Tools";
		tools.AddComponent<PetNames>().mobManager = mobs;
		BuildPetName(tools.GetComponent<PetNames>());
		BuildPetInventory();
		BuildSummoners(manager);
		var eatSounds = new GameObject("EatSounds");
		eatSounds.tag = "EatSounds";
		eatSounds.AddComponent<AudioSource>();

		// The eyes that look at the player from far away at night.
		var eyes = new GameObject("Eyes").AddComponent<EyeManager>();
		eyes.eyes = new[] { "Eyes" };
		eyes.player = player.transform;
		eyes.timeManager = manager.timeManager;
		EngineLoop.RegisterPrefab("Eyes", () => new GameObject("Eyes"));
	}

	/// <summary>The hub's name window (PlayStore.cs builds it), which names a new pet: its OK sends the name typed to the
	/// pet names.</summary>
	static void BuildPetName(PetNames names)
	{
		Inventory hub = GameObject.FindWithTag("Settings").GetComponent<Inventory>();
		BuildNameWindow(hub);
		names.petInputLabel = hub.petNameWindowLabel;
		hub.petNameMessage.target = names.gameObject;
		hub.petNameMessage.functionName = "OnChangePetName";
	}

	/// <summary>The hub's pet inventory window (invPetInventory, with invPetStorage in it): the pet's slots beside the bag,
	/// filled from the storage of the pet tapped, and its name.</summary>
	static void BuildPetInventory()
	{
		Inventory hub = GameObject.FindWithTag("Settings").GetComponent<Inventory>();
		hub.invPetStorage.transform.parent = hub.invPetInventory.transform;
		hub.invPetStorage.SetActive(true);
		var slots = hub.invPetStorage.AddComponent<UIInventoryItemStorage>();
		slots.template = EngineLoop.Asset(() => Slot<UIStorageSlot>(null, "Slot").gameObject);
		slots.maxItemCount = 9;
		slots.maxRows = slots.maxColumns = 3;
		var rows = hub.invPetStorage.AddComponent<ABTestingStorageExperiment>();
		rows.experiment = new ABTestingExperiment[0];
		rows.variant = new ABTestingVariant[] { hub.invPetStorage.AddComponent<SplitforceVariant>(), hub.invPetStorage.AddComponent<SplitforceVariant>(), hub.invPetStorage.AddComponent<SplitforceVariant>() };
		hub.petLockedRows = hub.invPetInventory.AddComponent<StorageLockedRows>();
		hub.petLockedRows.storageRows = new StorageLockedRows.StorageRow[0];
		hub.petNameInvLabel = MenuScene.Label(hub.invPetInventory, "Name", "");
	}

	/// <summary>The tools in hand that summon (a pet from its egg): the right mouse button (Placing) puts the pet where the
	/// player looks, and the HUD's summon button (GUI/hud/Summon) summons it before the player or sends it away. A pet that
	/// dies comes back after its revival time (or for diamonds, GUI/hud/Revive).</summary>
	static void BuildSummoners(MOBManagement manager)
	{
		Inventory hub = GameObject.FindWithTag("Settings").GetComponent<Inventory>();
		GameObject summon = MenuScene.Button(hub.hud, "Summon", "Summon", null, "UseButton");
		var icon = MenuScene.Child(summon, "Icon").AddComponent<UISlicedSprite>();
		var active = MenuScene.Child(summon, "Active").AddComponent<UISlicedSprite>();
		summon.SetActive(false);

		GameObject hand;
		var revive = MenuScene.Child(hub.hud, "Revive").AddComponent<PurchaseSpeedUp>();
		revive.displayTime = revive.gameObject.AddComponent<UIDisplayTime>();
		revive.displayTime.label = MenuScene.Label(revive.gameObject, "Time", "");
		revive.labelCost = MenuScene.Label(revive.gameObject, "Cost", "");
		revive.settings = hub;
		revive.gameObject.AddComponent<BoxCollider>();
		var purchase = revive.gameObject.AddComponent<UIButtonMessage>();
		purchase.target = revive.gameObject;
		purchase.functionName = "UseButton";
		revive.gameObject.SetActive(false);
		var dog = Summoner<SummonerRevive>(Tool("Dog Egg", out hand), hand, AutoLoadResource.ResourceType.PetPrefabs, "Dog", summon, icon, active);
		dog.revivalSpeedUp = revive;
		dog.revivalMinutes = 1;
		dog.revivalCost = 2;
	}

	static T Summoner<T>(GameObject tool, GameObject hand, AutoLoadResource.ResourceType type, string prefab, GameObject button, UISlicedSprite icon, UISlicedSprite active) where T : Summoner
	{
		tool.AddComponent<MeshRenderer>();
		var placer = tool.AddComponent<SpawnPlacer>();
		InventoryCollector collector = player.transform.Find("Inventory").GetComponent<InventoryCollector>();
		placer.collector = collector;
		placer.equipment = collector.equipment;
		placer.handTool = hand;
		placer.selectorMaterial = new Material(Shader.Find("Diffuse"));
		placer.placeSound = new AudioClip();
		var summoner = tool.AddComponent<T>();
		summoner.type = type;
		summoner.prefabName = prefab;
		summoner.summonEffect = EngineLoop.Asset(() => Effect("Summon", 2f, false));
		summoner.tool = hand;
		summoner.player = player.transform;
		summoner.summonMessage = button.GetComponent<UIButtonMessage>();
		summoner.summonSprite = icon;
		summoner.summonActive = active;
		return summoner;
	}

	static BiomeSpawner.Fauna Fauna(params BiomeSpawner.MobSpec[] mobs) { return new BiomeSpawner.Fauna { mobs = mobs }; }

	static BiomeSpawner.MobSpec Chance(MOBTypes kind, float probability) { return new BiomeSpawner.MobSpec { name = kind, probability = probability }; }

	/// <summary>A blank effect that goes after the given seconds (0: stays until its owner removes it); one made
	/// inactive waits for the code that places it to show it.</summary>
	static GameObject Effect(string name, float seconds, bool active)
	{
		var effect = new GameObject(name);
		if (seconds > 0f) effect.AddComponent<destroyThisTimed>().destroyTime = seconds;
		effect.SetActive(active);
		return effect;
	}

	/// <summary>A creature prefab named after its kind, run by the given tree of the given library: its health with bar,
	/// figures, name and hit figures, the experience it gives, its bite, its death and its sounds.</summary>
	public static GameObject Creature(string name, BehaviourController.LibraryType library, string tree, BehaviourController.MobType type, float health = 20f, float damage = 0f, int experience = 0)
	{
		var body = new GameObject(name);
		body.tag = type.ToString();
		body.AddComponent<CharacterController>();
		body.AddComponent<AABBCharacterController>();
		Health life = type == BehaviourController.MobType.Pet ? body.AddComponent<PetHealth>() : body.AddComponent<Health>();
		life.maxHealth = life.curHealth = health;
		life.allergies = new Allergy.Effect[0];
		life.barObject = MenuScene.Child(body, "Bar");
		life.barObject.AddComponent<UISlicedSprite>();
		life.HPLabel = MenuScene.Child(body, "HP").AddComponent<UILabel>();
		life.NameLabel = MenuScene.Child(body, "Name").AddComponent<UILabel>();
		life.hitLable = EngineLoop.Asset(HitFigure);
		body.AddComponent<AICharacterMotor>().rotationSpeed = 5f;
		var behaviour = body.AddComponent<BehaviourController>();
		behaviour.libraryType = library;
		behaviour.tree = tree;
		behaviour.mobType = type;
		behaviour.animation = body.AddComponent<Animation>();
		behaviour.attackDamage = damage;
		behaviour.experienceGain = experience;
		behaviour.dieEffect = EngineLoop.Asset(() => Effect("Die", 1f, false));
		body.AddComponent<AudioSource>();
		body.AddComponent<MobsSoundController>().sounds = new[] { new AudioClip { name = name + " Sound", length = 1f } };
		return body;
	}

	/// <summary>A wild kind: its strength, size and experience grow with its level (its distance from the world's middle),
	/// and it drops food.</summary>
	static GameObject Wild(GameObject body)
	{
		body.AddComponent<MobLvl>();
		body.GetComponent<Health>().loot = new[] { new Health.LootDrop { prefab = EngineLoop.Asset(() => LootPrefab("Food")) } };
		return body;
	}

	/// <summary>The pet: it follows the player (and comes to the player's side when far), fights what is near, picks up
	/// loot into its own inventory, gains experience and levels, gets hungry and eats food, speaks, answers to its name and
	/// opens its inventory when tapped.</summary>
	static GameObject Dog()
	{
		GameObject body = Creature("Dog", BehaviourController.LibraryType.Pets, "Pet", BehaviourController.MobType.Pet, 100f, 10f, 0);
		GameObject bag = MenuScene.Child(body, "PetInv");
		bag.tag = "PetInv";
		var reach = bag.AddComponent<SphereCollider>();
		reach.isTrigger = true;
		reach.radius = 1f;
		bag.AddComponent<Rigidbody>().isKinematic = true;
		var storage = bag.AddComponent<InventoryStorage>();
		storage.storageName = "Dog";
		storage.size = 9;
		var collector = bag.AddComponent<InventoryCollector>();
		collector.storage = new System.Collections.Generic.List<ItemStorage> { storage };
		collector.playerPanelSlots = new UIPlayerPanelSlot[0];
		body.GetComponent<BehaviourController>().inventory = collector;
		body.AddComponent<PetList>().inventory = collector;
		var experience = body.AddComponent<PetExperience>();
		experience.expBar = MenuScene.Child(body, "Experience");
		experience.label = MenuScene.Child(body, "Level").AddComponent<UILabel>();
		experience.levelUpEffect = EngineLoop.Asset(() => Effect("Level Up", 1f, true));
		var hunger = body.AddComponent<Hunger>();
		hunger.type = PetNames.Type.Dog;
		hunger.maxHunger = 100f;
		hunger.hungerPerSec = 0.2f;
		hunger.hungerBarObject = MenuScene.Child(body, "Hunger");
		hunger.hungerBarIcon = MenuScene.Child(body, "Hungry");
		hunger.hitLable = body.GetComponent<Health>().hitLable;
		hunger.collector = collector;
		hunger.foodDesired = new System.Collections.Generic.List<string> { "Food" };
		Speaks(body, new string[0], new[] { "Woof!" });
		SpeakBubbleControl speech = body.GetComponent<SpeakBubbleControl>();
		speech.hungerSpeak = new[] { "I could eat.", "I am hungry!", "Food, please!" };
		speech.lvlUp = new[] { "I am stronger now!" };
		var button = body.AddComponent<PetInventoryButton>();
		button.type = PetNames.Type.Dog;
		button.petInventory = storage;
		button.nameLabel = body.GetComponent<Health>().NameLabel;
		return body;
	}

	/// <summary>The hostile one of night and the dark: it burns in daylight.</summary>
	static GameObject Zombie()
	{
		GameObject body = Wild(Creature("Zombie", BehaviourController.LibraryType.Terrestrial, "Hostile", BehaviourController.MobType.Enemy, 200f, 50f, 50));
		var burn = body.AddComponent<DieAtNight>();
		burn.MaxLight = new Color32(64, 64, 64, 255);
		burn.fireEffect = EngineLoop.Asset(() => Effect("Burning", 0f, true));
		return body;
	}

	/// <summary>A wizard of the night: heals itself, blasts what is near, calls up zombies and throws homing
	/// fireballs from its hand; it speaks as it goes.</summary>
	static GameObject Wizard()
	{
		GameObject body = Wild(Creature("Wizard", BehaviourController.LibraryType.Fantasy, "Wizard", BehaviourController.MobType.Enemy, 300f, 60f, 150));
		var behaviour = body.GetComponent<BehaviourController>();
		behaviour.attackRange = 4f;
		behaviour.fireball.fireBalls = new[] { EngineLoop.Asset(Fireball) };
		behaviour.fireball.spawnPoint = MenuScene.Child(body, "Hand").transform;
		behaviour.fireball.spawnPoint.localPosition = new Vector3(0f, 1f, 2f);
		behaviour.fireball.demage = 40f;
		behaviour.childRange = 2f;
		Speaks(body, new[] { "The night is mine." }, new[] { "Burn!" });
		return body;
	}

	/// <summary>Gives a creature its speech bubble and its lines: at random, when it chases and when it flees.</summary>
	static void Speaks(GameObject body, string[] random, string[] attack)
	{
		var bubbles = body.AddComponent<AISpeakBubbleControl>();
		bubbles.speakBubbleOffset = 2.5f;
		bubbles.speakBubble = EngineLoop.Asset(() => {
			var bubble = new GameObject("SpeakBubble");
			bubble.AddComponent<AISpeakBubble>().lable = MenuScene.Child(bubble, "Text").AddComponent<UILabel>();
			return bubble;
		});
		var speech = body.AddComponent<SpeakBubbleControl>();
		speech.speakBubble = bubbles;
		speech.randomSpeak = random;
		speech.attackSpeak = attack;
		speech.scarySpeak = speech.killSpeak = speech.collectLoot = speech.lvlUp = speech.hungerSpeak = new string[0];
	}

	/// <summary>A homing fireball: it flies at its target, falls, and bursts where it lands, hurting what is near.</summary>
	static GameObject Fireball()
	{
		var ball = new GameObject("Fireball");
		ball.AddComponent<AABBCharacterController>();
		ball.AddComponent<FireballMotor>();
		var body = ball.AddComponent<BoxCollider>();
		body.isTrigger = true;
		body.size = new Vector3(0.5f, 0.5f, 0.5f);
		ball.AddComponent<AudioSource>();
		var homing = ball.AddComponent<Homing>();
		homing.hitEffect = EngineLoop.Asset(() => Effect("Burst", 1f, true));
		homing.ball = MenuScene.Child(ball, "Ball");
		homing.trail = MenuScene.Child(ball, "Trail");
		return ball;
	}

	/// <summary>The figure of a hit that rises over a creature.</summary>
	static GameObject HitFigure()
	{
		var figure = new GameObject("HitFigure");
		MenuScene.Child(figure, "Text").AddComponent<UILabel>();
		figure.AddComponent<HealthLable>().upSpeed = 1f;
		figure.AddComponent<destroyThisTimed>().destroyTime = 1f;
		return figure;
	}
}
