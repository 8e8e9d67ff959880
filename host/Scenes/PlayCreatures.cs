// The PlayingMobile scene's creatures: their manager, which spawns the kinds below by biome, light and
// distance, and the kinds' prefabs under Resources/<resource>/<kind>, each a body moved by its behaviour tree
// through its AI motor, with its health bar and name (blank art). The kinds are examples. The tools in hand that
// bring pets (eggs, the soul catcher), mounts (the saddle), vehicles and elevators, and the hub's pet windows.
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
		// Creatures go with the chunk they stand in when it is dropped; the player's death gets them off the creature ridden.
		manager.terrainLoader.mobManager = mobs;
		player.GetComponent<PlayerHealth>().mobManager = mobs;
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
			new MOBManagement.MobSpec { resource = MOBManagement.ResourceType.PetPrefabs }, // Mech
			new MOBManagement.MobSpec { maxCount = 1 },                                 // Dragon (PlayCombat.cs; a quest brings it)
		};
		// A wild kind's health and bite grow with its level (near the world's middle they are about a tenth of those below):
		// the hostile ones bite the player for 12 to 16 there, above the least hit (5), so that worn armour lessens a bite.
		EngineLoop.RegisterPrefab("MobsPrefabs/HUMMINGBIRD", () => Wild(Creature("HUMMINGBIRD", BehaviourController.LibraryType.Byrds, "Bird", BehaviourController.MobType.Animal, 60f, 0f, 20)));
		EngineLoop.RegisterPrefab("MobsPrefabs/Zombie", Zombie);
		EngineLoop.RegisterPrefab("MobsPrefabs/Deer", () => Wild(Creature("Deer", BehaviourController.LibraryType.Countryside, "Farm", BehaviourController.MobType.Animal, 100f, 0f, 30)));
		EngineLoop.RegisterPrefab("MobsPrefabs/Horse", () => Mounted<Mount>(Wild(Creature("Horse", BehaviourController.LibraryType.Terrestrial, "Passive", BehaviourController.MobType.Animal, 150f, 0f, 30))));
		EngineLoop.RegisterPrefab("MobsPrefabs/Wizard", Wizard);
		EngineLoop.RegisterPrefab("MobsPrefabs/Ghost", () => Wild(Creature("Ghost", BehaviourController.LibraryType.Fantasy, "Teleporter", BehaviourController.MobType.Enemy, 150f, 120f, 80)));
		EngineLoop.RegisterPrefab("PetPrefabs/Dog", () => Pet("Dog", PetNames.Type.Dog, "Pet"));
		EngineLoop.RegisterPrefab("PetPrefabs/Mech", Mech);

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
		BuildRiding(mobs);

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
		var dog = Summoner<SummonerRevive>("Dog Egg", AutoLoadResource.ResourceType.PetPrefabs, "Dog", summon, icon, active);
		dog.revivalSpeedUp = revive;
		dog.revivalMinutes = 1;
		dog.revivalCost = 2;

		// The soul catcher: held on a creature (the left button) for a moment, with mana enough for its health, it takes
		// the creature's soul into an Antique Spawner of its kind, which falls to the bag.
		var catcher = Tool("Soul Catcher", out GameObject hand).AddComponent<SoulCatcher>();
		catcher.collector = player.transform.Find("Inventory").GetComponent<InventoryCollector>();
		catcher.mana = GameObject.FindWithTag("Attributes").GetComponent<CharacterAttributeList>().GetScaled(InvStat.Identifier.Mana);
		catcher.player = player.transform;
		catcher.staffObj = hand;
		catcher.attackDistance = 20;
		catcher.attackLayerMask = ~((1 << 20) | (1 << 26));
		catcher.magicEffect = catcher.spellEffect = EngineLoop.Asset(() => Effect("Soul", 1f, true));
		catcher.lineEffect = EngineLoop.Asset(() => {
			GameObject line = Effect("Soul Line", 0f, true);
			MenuScene.Child(line, "Wave").AddComponent<LineWave>();
			return line;
		});
		catcher.soundSource = MenuScene.Child(catcher.gameObject, "Sound");
		catcher.castSoundSource = MenuScene.Child(catcher.gameObject, "Cast Sound");
		catcher.soundSource.AddComponent<AudioSource>();
		catcher.castSoundSource.AddComponent<AudioSource>();
		catcher.doMagicSound = new AudioClip { name = "Soul Catch", length = 1f };

		// The mech, a pet that can be ridden; the boat and the car; the elevator, put on an electric pipe looked at.
		Summoner<Summoner>("Mech Egg", AutoLoadResource.ResourceType.PetPrefabs, "Mech", summon, icon, active);
		Summoner<Summoner>("Boat", AutoLoadResource.ResourceType.Vehicles, "Boat", summon, icon, active);
		Summoner<Summoner>("Car", AutoLoadResource.ResourceType.Vehicles, "Car", summon, icon, active);
		Summoner<ElevatorSummoner, ElevatorPlacer>("Elevator", AutoLoadResource.ResourceType.Vehicles, "Elevator", summon, icon, active);
	}

	static T Summoner<T>(string item, AutoLoadResource.ResourceType type, string prefab, GameObject button, UISlicedSprite icon, UISlicedSprite active) where T : Summoner
	{
		return Summoner<T, SpawnPlacer>(item, type, prefab, button, icon, active);
	}

	static T Summoner<T, P>(string item, AutoLoadResource.ResourceType type, string prefab, GameObject button, UISlicedSprite icon, UISlicedSprite active) where T : Summoner where P : SpawnPlacer
	{
		P placer = Placer<P>(item, player.transform.Find("Inventory").GetComponent<InventoryCollector>());
		placer.placeSound = new AudioClip { name = "Summon", length = 0.5f };
		var summoner = placer.gameObject.AddComponent<T>();
		summoner.type = type;
		summoner.prefabName = prefab;
		summoner.summonEffect = EngineLoop.Asset(() => Effect("Summon", 2f, false));
		summoner.tool = placer.handTool;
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
		// A pet is on the layer that a tap reaches (Use: its inventory opens), which weapons pass by; the others are hit.
		if (type == BehaviourController.MobType.Pet) body.layer = 29;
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
	static GameObject Pet(string name, PetNames.Type type, string tree)
	{
		GameObject body = Creature(name, BehaviourController.LibraryType.Pets, tree, BehaviourController.MobType.Pet, 100f, 10f, 0);
		GameObject bag = MenuScene.Child(body, "PetInv");
		bag.tag = "PetInv";
		// The reach of its pickup, which rays pass through (Ignore Raycast).
		bag.layer = 2;
		var reach = bag.AddComponent<SphereCollider>();
		reach.isTrigger = true;
		reach.radius = 1f;
		bag.AddComponent<Rigidbody>().isKinematic = true;
		var storage = bag.AddComponent<InventoryStorage>();
		storage.storageName = name;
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
		hunger.type = type;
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
		button.type = type;
		button.petInventory = storage;
		button.nameLabel = body.GetComponent<Health>().NameLabel;
		return body;
	}

	/// <summary>Riding: the saddle in hand mounts the creature tapped (left button) that can be ridden; a tap on a vehicle or
	/// an elevator boards it. The player's keys then steer what is ridden (an elevator: W and S along its pipe, Space
	/// stops it), and the Unmount key (X) or the HUD's unmount button (GUI/UnmountButton) gets off.</summary>
	static void BuildRiding(GameObject mobs)
	{
		Inventory hub = GameObject.FindWithTag("Settings").GetComponent<Inventory>();
		InventoryCollector collector = player.transform.Find("Inventory").GetComponent<InventoryCollector>();
		var saddle = Tool("Saddle", out GameObject hand).AddComponent<Saddle>();
		// Held, a tap on a pet saddles it rather than open its inventory (PetInventoryButton).
		saddle.tag = "Weapon";
		saddle.collector = collector;
		saddle.handTool = hand;
		saddle.terrain = Object.FindObjectOfType<MasterDatabase>().terrain;
		// It reaches the creatures (the default layer) as well as what a tap reaches.
		saddle.hitLayers = saddle.hitLayers | 1;

		var mounted = player.AddComponent<PlayerMounted>();
		mounted.tools = new PlayerMounted.HandTools[0];
		mounted.button = hub.UnmountButton;
		hub.UnmountButton.AddComponent<BoxCollider>();
		MenuScene.Label(hub.UnmountButton, "Label", "Unmount");
		var unmount = hub.UnmountButton.AddComponent<UIButtonMessage>();
		unmount.target = mobs;
		unmount.functionName = "UnMount";
		unmount.includeChildren = true;

		hub.ElevatorButtons = MenuScene.Child(hub.hud, "Elevator").AddComponent<ElevatorActions>();
		hub.ElevatorButtons.moga = hub.moga;
		foreach (string move in new[] { "MoveForward", "MoveBackward", "Stop" })
			MenuScene.Button(hub.ElevatorButtons.gameObject, move, move, hub.ElevatorButtons.gameObject, move);
		hub.ElevatorButtons.gameObject.SetActive(false);

		EngineLoop.RegisterPrefab("Vehicles/Boat", Boat);
		EngineLoop.RegisterPrefab("Vehicles/Car", Car);
		EngineLoop.RegisterPrefab("Vehicles/Elevator", Elevator);
	}

	/// <summary>A creature that can be ridden: the player sits on its saddle, and its walk, idle and flight clips play.</summary>
	static GameObject Mounted<T>(GameObject body) where T : Mount
	{
		var mount = body.AddComponent<T>();
		mount.saddlePivot = MenuScene.Child(body, "Saddle").transform;
		mount.saddlePivot.localPosition = new Vector3(0f, 1f, 0f);
		mount.healthBar = MenuScene.Child(body, "Bars").AddComponent<UIPanel>();
		mount.animation = body.GetComponent<BehaviourController>().animation;
		mount.walkAnimationName = "walk";
		mount.flyAnimationName = "fly";
		mount.idleAnimationName = mount.idleFlyAnimationName = "idle";
		mount.attackAnimationsName = mount.flyAttackAnimationsName = new string[0];
		return body;
	}

	/// <summary>The mech: a pet that fires rockets from its stock (its inventory's Rockets) and bites, and that a saddle
	/// mounts once it is strong enough.</summary>
	static GameObject Mech()
	{
		GameObject body = Mounted<MechMount>(Pet("Mech", PetNames.Type.Mech, "MechPet"));
		var behaviour = body.GetComponent<BehaviourController>();
		var mount = body.GetComponent<MechMount>();
		behaviour.fireballModel = mount.rocketModel = MenuScene.Child(body, "Rocket");
		behaviour.fireball.fireBalls = mount.fireball.fireBalls = new[] { EngineLoop.Asset(Fireball) };
		behaviour.fireball.spawnPoint = mount.fireball.spawnPoint = mount.rocketModel.transform;
		mount.rocketModel.transform.localPosition = new Vector3(0f, 1f, 2f);
		behaviour.fireball.demage = mount.fireball.demage = 30f;
		mount.inventory = behaviour.inventory;
		return body;
	}

	/// <summary>A vehicle's body: tapped, it is boarded; the player sits on its seat.</summary>
	static GameObject Vehicle<T>(string name, out T vehicle) where T : Vehicle
	{
		var body = new GameObject(name);
		body.tag = "Vehicle";
		body.layer = 29;
		body.AddComponent<CharacterController>();
		body.AddComponent<AABBCharacterController>();
		body.AddComponent<AudioSource>();
		vehicle = body.AddComponent<T>();
		vehicle.saddlePivot = MenuScene.Child(body, "Seat").transform;
		vehicle.saddlePivot.localPosition = new Vector3(0f, 0.5f, 0f);
		vehicle.smoothRotationSpeed = 2f;
		return body;
	}

	/// <summary>A boat: it moves only on water.</summary>
	static GameObject Boat()
	{
		GameObject body = Vehicle("Boat", out Boat boat);
		body.AddComponent<BoatMotor>();
		return body;
	}

	/// <summary>A car: it drives on land while the bag holds Fuel, burning one every 10 s; its HUD shows the fuel left and
	/// its speed.</summary>
	static GameObject Car()
	{
		GameObject body = Vehicle("Car", out Car car);
		body.AddComponent<CarMotor>().car = car;
		car.controller = body.GetComponent<CharacterController>();
		car.wheels = new[] { MenuScene.Child(body, "Wheel") };
		car.animation = body.AddComponent<Animation>();
		car.animation.clip = new AnimationClip { name = "idle" };
		car.idleAnimationName = "idle";
		car.idleWipersAnimationName = "wipers";
		car.filledBar = MenuScene.Child(body, "Fuel").AddComponent<UIFilledSprite>();
		car.countLabel = MenuScene.Label(body, "Fuel Count", "");
		car.speedLabel = MenuScene.Label(body, "Speed", "");
		car.audioSource = MenuScene.Child(body, "Engine");
		car.audioSource.AddComponent<AudioSource>().clip = new AudioClip { name = "Engine", length = 1f };
		return body;
	}

	/// <summary>An elevator: it rides along electric pipes, stopping at a generator beside them.</summary>
	static GameObject Elevator()
	{
		var body = new GameObject("Elevator");
		body.layer = 29;
		body.AddComponent<BoxCollider>();
		var elevator = body.AddComponent<Elevator>();
		elevator.saddlePivot = MenuScene.Child(body, "Seat").transform;
		elevator.saddlePivot.localPosition = new Vector3(0f, 1f, 0f);
		return body;
	}

	/// <summary>The hostile one of night and the dark: it burns in daylight.</summary>
	static GameObject Zombie()
	{
		GameObject body = Wild(Creature("Zombie", BehaviourController.LibraryType.Terrestrial, "Hostile", BehaviourController.MobType.Enemy, 200f, 150f, 50));
		var burn = body.AddComponent<DieAtNight>();
		burn.MaxLight = new Color32(64, 64, 64, 255);
		burn.fireEffect = EngineLoop.Asset(() => Effect("Burning", 0f, true));
		return body;
	}

	/// <summary>A wizard of the night: heals itself, blasts what is near, calls up zombies and throws homing
	/// fireballs from its hand; it speaks as it goes.</summary>
	static GameObject Wizard()
	{
		GameObject body = Wild(Creature("Wizard", BehaviourController.LibraryType.Fantasy, "Wizard", BehaviourController.MobType.Enemy, 300f, 150f, 150));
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
