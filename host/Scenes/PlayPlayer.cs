// The PlayingMobile scene's player state: the attributes (health, mana and breath with their regeneration, armour
// and the skills' stats) at their plainest values, the player's health (falls, hits, block allergies, drowning,
// death with the die panel, respawn, Hardcore's end), food and drink in hand and the Sand Clock, experience with the
// level on the HUD, the skills window with its reset, the camera's shake and bob with the sounds of steps and hits,
// the player's light and the torch in hand.
using System.Collections.Generic;
using Blocksters.Terrain.chunk;
using UnityEngine;

public static partial class PlayScene
{
	static partial void BuildPlayer(GameObject camera)
	{
		Inventory inventory = GameObject.FindWithTag("Settings").GetComponent<Inventory>();
		var attributes = GameObject.FindWithTag("Attributes").GetComponent<CharacterAttributeList>();
		TerrainLoader terrain = Object.FindObjectOfType<MasterDatabase>().terrain;
		GameObject bag = player.transform.Find("Inventory").gameObject;
		var collector = bag.GetComponent<InventoryCollector>();
		var stats = inventory.GetComponent<StatsCollector>();
		var experience = player.GetComponent<Experience>();
		var motor = player.GetComponent<CharacterMotor>();

		// The attributes, each on a child named as its saved keys ("Max Health", "Current Health"); talents load them.
		var health = Attribute<CharacterAttributeScaled>(attributes, InvStat.Identifier.Health, 100f);
		health.tag = "PlayerHealth";
		var mana = Attribute<CharacterAttributeScaled>(attributes, InvStat.Identifier.Mana, 100f);
		var breath = Attribute<CharacterAttributeScaled>(attributes, InvStat.Identifier.Breath, 30f);
		foreach (CharacterAttributeScaled full in new[] { health, mana, breath })
			full.value = full.maxValue;
		// Regeneration a second; breath comes back in the air and runs down with the head in a liquid or a block.
		Regen<ModifyAttributeRegenBasis>(attributes, InvStat.Identifier.HealthRegen, 0.2f, health);
		Regen<ModifyAttributeRegenBasis>(attributes, InvStat.Identifier.ManaRegen, 1f, mana);
		var head = camera.AddComponent<TerrainNavigator>();
		head.terrain = terrain;
		var breathe = Regen<Breathe>(attributes, InvStat.Identifier.BreathRegen, 3f, breath);
		breathe.health = health;
		breathe.motor = head;
		Attribute<CharacterAttributeMax>(attributes, InvStat.Identifier.Armor, 0f);
		Attribute<CharacterAttributeMax>(attributes, InvStat.Identifier.LootDistance, 0f).absoluteMax = 1f;
		Attribute<CharacterAttributeMax>(attributes, InvStat.Identifier.Speed, 0f).absoluteMax = 1f;
		Attribute<CharacterAttributeMax>(attributes, InvStat.Identifier.FlySpeed, 0f).absoluteMax = 2f;
		foreach (InvStat.Identifier id in new[] { InvStat.Identifier.SwordDamage, InvStat.Identifier.MagicDamage,
			InvStat.Identifier.BowDamage, InvStat.Identifier.BowForce, InvStat.Identifier.GunDamage })
			Attribute<CharacterAttributeMax>(attributes, id, 0f);
		attributes.GetMin(InvStat.Identifier.DigSpeed).absoluteMin = 0.5f;
		var talents = attributes.gameObject.AddComponent<TalentRoot>();
		talents.attributes = attributes;
		talents.trees = new TalentTree[0];
		stats.talents = talents;

		// What is worn (PlayHud.cs): its stats add to the attributes; its trigger (the bag's) grows with the loot distance.
		InvEquipment equipment = talents.equipment = bag.GetComponent<InvEquipment>();

		// Blocks that hurt on contact.
		var allergy = attributes.gameObject.AddComponent<Allergy>();
		allergy.allergies = new[] { Allergic(Allergy.Type.Acid, InvEffect.Identifier.AcidDamage, 10f),
			Allergic(Allergy.Type.Cactus, InvEffect.Identifier.AllergyDamage, 2f), Allergic(Allergy.Type.Lava, InvEffect.Identifier.FireMagic, 20f) };

		// The camera shakes on a hit and bobs with the steps, which sound; the hand tools sway as the player walks.
		var cameraEffect = camera.AddComponent<CameraEffect>();
		cameraEffect.PositionOffset = camera.transform.localPosition;
		cameraEffect.BobRate = new Vector4(0.9f, 0.45f, 0f, 0f);
		cameraEffect.BobAmplitude = new Vector4(0.35f, 0.5f, 0f, 0f);
		Transform hand = camera.transform.Find("Tools");
		var sway = hand.gameObject.AddComponent<CameraBobbling>();
		sway.motor = motor;
		sway.initialLocalPos = sway.m_LocalPosition = sway.PositionOffset = hand.localPosition;
		sway.headBobDistance = new Vector2(0.02f, 0.03f);
		var sounds = player.AddComponent<PlayerSoundController>();
		sounds.terrain = terrain;
		sounds.motor = motor;
		sounds.cameraEffect = cameraEffect;
		AudioClip[] Step(string ground) { return new[] { new AudioClip { name = ground + " Step", length = 0.3f } }; }
		sounds.walkSounds = new PlayerSoundController.WalkSounds { grassStep = Step("Grass"), dirtStep = Step("Dirt"), stoneStep = Step("Stone"),
			sandStep = Step("Sand"), woodStep = Step("Wood"), snowStep = Step("Snow"), glassStep = Step("Glass"), iceStep = Step("Ice"),
			ironStep = Step("Iron"), climbStep = Step("Climb") };
		sounds.jumpSound = new AudioClip { name = "Jump", length = 0.5f };
		sounds.walkSoundsSource = Sound(player, "Steps").audio;
		sounds.waterSoundsSource = Sound(player, "Water");
		sounds.waterSplashSoundSource = Sound(player, "Splash");

		// The player's light: the light of what is held or worn (no torch under water) on the terrain's material (the chunks',
		// PlayEnvironment.cs); the torch in hand swings as the player walks, its flame burning.
		var light = player.AddComponent<PlayerLight>();
		light.equipment = equipment;
		light.motor = head;
		equipment.playerLight = light;
		Tool("Hand Torch", out GameObject torch);
		torch.AddComponent<Animation>();
		var swing = torch.AddComponent<TorchAnimation>();
		swing.motor = motor;
		swing.walkAnimationName = "Walk";
		swing.idleAnimationName = "Idle";
		swing.flameAnimationName = "Flame";

		// The player's health: hits, falls and allergies hurt, the die panel shows at zero, respawn heals.
		var fly = player.AddComponent<FlyController>();
		inventory.flight = fly;
		var shaking = inventory.hud.AddComponent<GUIShaking>();
		shaking.enabled = false;
		var playerHealth = player.AddComponent<PlayerHealth>();
		playerHealth.allergies = new Allergy.Effect[0];
		playerHealth.equipment = equipment;
		playerHealth.attributes = attributes;
		playerHealth.worldLoader = terrain;
		playerHealth.cameraEffect = cameraEffect;
		playerHealth.Player = player.transform;
		playerHealth.damageSounds = new[] { new AudioClip { name = "Hit", length = 0.5f } };
		playerHealth.dieSounds = new[] { new AudioClip { name = "Death", length = 1f } };
		playerHealth.soundSource = Sound(player, "Voice");
		playerHealth.earthQuakeSoundSource = Sound(player, "Earthquake");
		playerHealth.earthQuakeMinFreaquency = 600;
		playerHealth.earthQuakeMaxFreaquency = 1800;
		playerHealth.flying = fly;
		playerHealth.guiShaking = shaking;
		playerHealth.dayTime = Object.FindObjectOfType<DayTimeManager>();
		playerHealth.hardcore = player.AddComponent<HardcoreMode>();
		playerHealth.inventory = collector;
		stats.health = playerHealth;
		// A shield in the left hand takes a hit now and then (one in three), and wears by one for it.
		var shield = Tool("Shield", out GameObject shieldInHand).AddComponent<Shield>();
		shieldInHand.AddComponent<Animation>();
		shield.shieldTool = shieldInHand;
		shield.random = 6f;
		shield.attackedAnimationName = new[] { "Block" };
		shield.protectSounds = new[] { new AudioClip { name = "Shield Block", length = 0.5f } };
		shield.soundSource = playerHealth.soundSource;
		shield.inventoryCollector = collector;
		shield.health = playerHealth;
		GameObject die = MenuScene.Child(inventory.dieGameObject, "Panel");
		inventory.nonRewardedDiePanel = die;
		inventory.nonRewardedDieLabel = MenuScene.Label(die, "Message", "");
		MenuScene.Button(die, "Respawn", "Respawn", player, "RespawnPlayer");
		// In a Hardcore world death ends it: HardcoreMode deletes the world and the mode's character data, the hub leaves unsaved.
		// HardcoreMode works in that mode alone (elsewhere it turns itself off, knowing no world to delete), so only a Hardcore
		// world's panel has the button.
		if (TerrainLoader.Mode == WorldMode.Hardcore)
		{
			var leave = MenuScene.Button(die, "End World", "End World", player, "HardcoreReset").AddComponent<UIButtonMessage>();
			leave.target = inventory.gameObject;
			leave.functionName = "ExitToMenuWithoutSaving";
		}

		// Food and drink in the right hand: the Use key eats or drinks it, its effects go to the player. The Sand Clock in the
		// left hand slows time on the Use Offhand key.
		foreach (string tag in new[] { "EatSounds", "DrinkSound" })
			Sound(inventory.gameObject, tag).tag = tag;
		Food("Food", false, equipment, collector);
		Food("Apple", false, equipment, collector);
		Food("Bread", false, equipment, collector);
		Food("Spoiled Food", false, equipment, collector);
		Food("Health Potion", true, equipment, collector);
		var clock = Tool("Sand Clock", out GameObject clockInHand).AddComponent<SandClock>();
		clock.handToolObj = clockInHand;
		clock.collector = collector;

		// The HUD: health, mana and breath bars with the floating change of health, experience and the level.
		GameObject hud = inventory.hud;
		foreach (CharacterAttributeScaled shown in new[] { health, mana, breath })
		{
			MenuScene.Child(hud, shown.name + " Max").AddComponent<StatMaxValueDisplay>().stat = shown;
			MenuScene.Child(hud, shown.name).AddComponent<StatValueDisplay>().stat = shown;
		}
		var change = hud.AddComponent<HealthChangeDisplay>();
		change.stat = health;
		change.hitLablePos = MenuScene.Child(hud, "Health Change").transform;
		change.hitLable = EngineLoop.Asset(() => ChangeLabel("Hit"));
		change.healLable = EngineLoop.Asset(() => ChangeLabel("Heal"));
		MenuScene.Child(hud, "Experience Max").AddComponent<ExpMaxValueDisplay>().stat = experience;
		MenuScene.Child(hud, "Experience").AddComponent<ExpValueDisplay>().stat = experience;
		MenuScene.Label(hud, "Level", "").gameObject.AddComponent<LvlValueDisplay>().stat = experience;
		experience.levelUpSound = new AudioClip { name = "Level Up", length = 1f };
		experience.levelUpEffect = EngineLoop.Asset(() => new GameObject("Level Up").AddComponent<destroyThisTimed>().gameObject);
		experience.diamondAward = 5;

		// The skills window: each stat's "+" spends a skill point, "Buy" buys one with diamonds; the reset costs diamonds.
		GameObject window = inventory.statsGameObject;
		stats.skillsCamera = window;
		stats.skillPointsLabel = MenuScene.Label(hud, "Skill Points", "");
		var points = MenuScene.Label(window, "Points", "").gameObject.AddComponent<SkillDisplay>();
		points.stats = stats;
		points.translationKey = "Skill Points: {0}";
		stats.skillPointCost = Price(inventory.gameObject, "Skill Point Cost", 10f);
		stats.skillPointResetCost = Price(inventory.gameObject, "Skill Reset Cost", 5f);
		var unlimited = new List<UISlicedSprite>();
		var prices = new List<UILabel>();
		UILabel Unlimited(string row, string skill)
		{
			UILabel label = SkillRow(window, stats, row, skill, out UISlicedSprite plus, out GameObject buy);
			unlimited.Add(plus);
			prices.Add(buy.transform.Find("Label").GetComponent<UILabel>());
			return label;
		}
		stats.healthStats = Unlimited("Health", "Health");
		stats.manaStats = Unlimited("Mana", "Mana");
		stats.breathStats = Unlimited("Breath", "BreathSkill");
		stats.swordAttackStats = Unlimited("Sword", "SwordAttack");
		stats.magicAttackStats = Unlimited("Magic", "MagicAttack");
		stats.bowStats = Unlimited("Bow", "BowShootPower");
		stats.bowAttackStats = Unlimited("Arrow", "BowAttack");
		stats.gunStats = Unlimited("Gun", "GunAttack");
		stats.unlimitedButtons = unlimited.ToArray();
		stats.purchaseSkillLabel = prices.ToArray();
		stats.lootStats = SkillRow(window, stats, "Loot", "LootSkill", out stats.lootButton, out stats.purchaseLoot);
		stats.walkStats = SkillRow(window, stats, "Walk", "MoveSpeed", out stats.walkButton, out stats.purchaseWalk);
		stats.flySpeedStats = SkillRow(window, stats, "Fly", "FlySkill", out stats.flyButton, out stats.purchaseFly);
		stats.digSpeedStats = SkillRow(window, stats, "Dig", "DigSpeed", out stats.digButton, out stats.purchaseDig);
		stats.resetStats = MenuScene.Label(window, "Reset Cost", "");
		GameObject reset = MenuScene.Button(window, "Reset", "Reset Skills", null, "VerifyPurchase");
		stats.resetButton = reset.AddComponent<UIButton>();
		var resetPurchase = reset.AddComponent<SkillResetPurchase>();
		resetPurchase.stats = stats;
		resetPurchase.number = stats.skillPointResetCost;
		resetPurchase.price = stats.resetStats;
		resetPurchase.askName = "Diamond";
		reset.AddComponent<VerifyPurchaseAccess>().verifyName = "Skill Reset";
	}

	/// <summary>The player's attribute of that id, on a child of the attributes named after it.</summary>
	static T Attribute<T>(CharacterAttributeList list, InvStat.Identifier id, float baseMaxValue) where T : CharacterAttribute
	{
		var attribute = MenuScene.Child(list.gameObject, id.ToString()).AddComponent<T>();
		attribute.baseMaxValue = baseMaxValue;
		list[id] = attribute;
		return attribute;
	}

	/// <summary>A regeneration attribute (so much a second) and the modifier that adds it to the target each second.</summary>
	static T Regen<T>(CharacterAttributeList list, InvStat.Identifier id, float perSecond, CharacterAttribute target) where T : ModifyAttributeRegenBasis
	{
		var rate = Attribute<CharacterAttributeRegen>(list, id, perSecond);
		var regen = rate.gameObject.AddComponent<T>();
		regen.attribute = target;
		regen.basis = rate;
		rate.regen = regen;
		return regen;
	}

	/// <summary>The tool of a food or a drink (PlayHud.cs's Tool): held, it is eaten or drunk with the Use key.</summary>
	static void Food(string name, bool isDrink, InvEquipment equipment, InventoryCollector collector)
	{
		var eat = Tool(name, out GameObject hand).AddComponent<EatTool>();
		eat.handTool = hand;
		eat.isDrink = isDrink;
		eat.equipment = equipment;
		eat.inventoryCollector = collector;
		eat.player = player;
	}

	static Allergy.Effect Allergic(Allergy.Type type, InvEffect.Identifier damage, float amount)
	{
		return new Allergy.Effect { type = type, effects = new[] { new InvEffect { id = damage, amount = amount } } };
	}

	static GameObject Sound(GameObject parent, string name)
	{
		GameObject source = MenuScene.Child(parent, name);
		source.AddComponent<AudioSource>().clip = new AudioClip { name = name, length = 1f };
		return source;
	}

	/// <summary>A floating change of health ("-20", "+0.2") that rises and goes after 3 s.</summary>
	static GameObject ChangeLabel(string name)
	{
		var label = new GameObject(name);
		MenuScene.Label(label, "Label", "");
		label.AddComponent<HealthLable>().upSpeed = 0.5f;
		label.AddComponent<destroyThisTimed>().destroyTime = 3f;
		return label;
	}

	/// <summary>A price in diamonds that an experiment may change.</summary>
	static NumberExperiment Price(GameObject parent, string name, float value)
	{
		GameObject holder = MenuScene.Child(parent, name);
		holder.AddComponent<SplitforceVariant>().variantName = name;
		var price = holder.AddComponent<NumberExperiment>();
		price.Value = value;
		return price;
	}

	/// <summary>A row of the skills window: the stat, "+" (spends a skill point) and "Buy" (a point for diamonds).</summary>
	static UILabel SkillRow(GameObject window, StatsCollector stats, string name, string skill, out UISlicedSprite plus, out GameObject buy)
	{
		GameObject row = MenuScene.Child(window, name);
		UILabel label = MenuScene.Label(row, "Stat", "");
		plus = MenuScene.Button(row, "+", "+", stats.gameObject, skill + "LevelUp").AddComponent<UISlicedSprite>();
		buy = MenuScene.Button(row, "Buy", "", stats.gameObject, skill + "Purchase");
		return label;
	}
}
