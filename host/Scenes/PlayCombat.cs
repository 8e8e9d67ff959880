// The PlayingMobile scene's weapons and tools in hand: the bare hand and the swords hit the creature in front, the bow
// shoots arrows from the bag (plain, explosive, teleporting), the gun shoots bullets, the staffs spend mana to hurt a
// creature or heal the player, a dragon breathes fire; the radar shows the points around the player, the candle burns,
// the submarine lets the player breathe under water on fuel, a ticket is used up. Each is the tool of its item
// (PlayScene.Tool), with blank art. The HUD shows the cooldown of the tool that waits (GUI/hud/Cooldown) and the buttons
// of the tools that have one.
using UnityEngine;

public static partial class PlayScene
{
	static partial void BuildCombat(GameObject camera)
	{
		Inventory inventory = GameObject.FindWithTag("Settings").GetComponent<Inventory>();
		GameObject hud = inventory.hud;
		var collector = player.transform.Find("Inventory").GetComponent<InventoryCollector>();
		var attributes = GameObject.FindWithTag("Attributes").GetComponent<CharacterAttributeList>();
		GameObject hand, effect = EngineLoop.Asset(() => Effect("Hit", 1f, true));
		// The rays of the hand and the staffs see every layer but the usable objects' (20) and 26: creatures are on Default.
		LayerMask creatures = ~((1 << 20) | (1 << 26));

		// The tools in hand go with the view (the camera's tool pivot): a blade reaches what is in front, the gun finds its
		// player at its root.
		inventory.tools.transform.parent = camera.transform.Find("Tools");
		inventory.tools.transform.localPosition = Vector3.zero;
		inventory.tools.transform.localRotation = Quaternion.identity;
		var cooldown = MenuScene.Child(hud, "Cooldown").AddComponent<Cooldown>();
		cooldown.icon = MenuScene.Child(cooldown.gameObject, "Icon").AddComponent<UISprite>();
		cooldown.fill = MenuScene.Child(cooldown.gameObject, "Fill").AddComponent<UIFilledSprite>();

		// The bare hand hits the creature looked at within 3 m, once a second, besides digging.
		GameObject bare = inventory.tools.transform.Find("Hand").gameObject;
		var punch = bare.AddComponent<HandAttack>();
		punch.user = player;
		punch.handTool = bare.transform.Find("Hand").gameObject;
		punch.attackLayerMask = creatures;
		punch.attackDistance = 3f;
		punch.attackEffect = effect;
		punch.attackSounds = new[] { new AudioClip { name = "Punch", length = 0.5f } };
		punch.soundSource = bare;
		punch.indicator = cooldown;

		// The swords (Double Swords: one in each hand) swing while the mouse is held; the blade's reach, a trigger in front,
		// hits what it touches (WeaponAnimation). They share the HUD's sword button (GUI/hud/Sword, shown while the controls'
		// Sword Button setting is on), whose press swings along the view.
		GameObject swords = MenuScene.Child(inventory.tools, "Swords");
		GameObject swordButton = MenuScene.Button(hud, "Sword", "Sword", swords, "UseSwordButton");
		swordButton.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnPress;
		swordButton.GetComponent<UIButtonMessage>().includeChildren = true;
		var stop = swordButton.AddComponent<UIButtonMessage>();
		stop.target = swords;
		stop.functionName = "StopSwordButton";
		stop.trigger = UIButtonMessage.Trigger.OnRelease;
		stop.includeChildren = true;
		swordButton.SetActive(false);
		swords.AddComponent<ButtonEnabler>().button = swordButton;
		inventory.GetComponent<GameSettings>().swordTools = swords;
		MenuScene.CheckSetting(inventory.settingsCamera.transform.Find("Controls").gameObject, "SwordButton", "Sword Button",
			"Sword Button", false, inventory.gameObject, "SwordHitButton");
		foreach (string name in new[] { "Sword", "Trident", "Double Swords" })
		{
			// The Trident's tool may be there already (its glow, PlayEnvironment.cs).
			Transform made = inventory.tools.transform.Find(name);
			GameObject tool = made != null ? made.gameObject : Tool(name, out hand);
			hand = tool.transform.Find("Hand").gameObject;
			tool.transform.parent = swords.transform;
			tool.AddComponent<AudioSource>();
			SwordAttack attack = name == "Double Swords" ? tool.AddComponent<DoubleSwords>() : tool.AddComponent<SwordAttack>();
			attack.collector = collector;
			attack.user = player;
			attack.handTool = Blade(hand, name);
			if (attack is DoubleSwords) ((DoubleSwords)attack).handToolLeft = Blade(hand, "Left Sword");
			attack.attackEffect = effect;
			attack.attackSounds = attack.hitSounds = new[] { new AudioClip { name = name + " Swing", length = 0.5f } };
			attack.soundSource = attack.hitSoundSource = tool;
		}

		// The bow: a press draws the first arrows of the bag, holding draws the string (a second to full), the release shoots.
		var bow = Tool("Bow", out hand).AddComponent<BowAttack>();
		bow.collector = collector;
		bow.attributes = attributes;
		bow.user = player;
		bow.handTool = MenuScene.Child(hand, "Bow").AddComponent<AssignArrow>();
		foreach (string arrow in new[] { "regularArrow", "fireArrow", "magicArrow", "explosiveArrow", "teleportArrow" })
			SetField(bow.handTool, arrow, MenuScene.Child(bow.handTool.gameObject, arrow));
		bow.arrows = new Arrow[6];
		bow.arrows[(int)ArrowType.Regular] = Projectile<Arrow>("Arrow", effect, 9.8f, 0f);
		bow.arrows[(int)ArrowType.Explosive] = Projectile<ExplosiveArrow>("Explosive Arrow", effect, 9.8f, 0f);
		bow.arrows[(int)ArrowType.Teleport] = Projectile<TeleportArrow>("Teleport Arrow", effect, 9.8f, 0f);
		bow.indicator = cooldown;

		// The gun (its model loads in hand) shoots with the HUD's Shoot button, which shows the shots left (bullets with gun
		// powder): a bullet flies straight ahead and hurts with the gun's effects.
		var enabler = Tool("Gun", out hand).AddComponent<GunEnabler>();
		GameObject gunTool = MenuScene.Child(hand, "Gun");
		gunTool.AddComponent<AutoLoadResource>();
		var gunInput = gunTool.AddComponent<GunInput>();
		enabler.gunTool = gunTool;
		enabler.useButton = MenuScene.Button(hud, "Shoot", "Shoot", gunTool, "Shoot");
		enabler.useButton.SetActive(false);
		gunInput.label = MenuScene.Label(enabler.useButton, "Shots", "");
		gunInput.inventory = collector;
		gunInput.coolDown = 2f;
		gunInput.indicator = cooldown;
		gunInput.iconName = "Gun";
		Arrow bullet = Projectile<Arrow>("Gun", effect, 0f, 30f);
		bullet.gameObject.AddComponent<destroyThisTimed>().destroyTime = 3f;
		EngineLoop.RegisterPrefab("ToolsPrefab/Gun", () => {
			var gun = new GameObject("Gun");
			gun.AddComponent<AudioSource>();
			gun.AddComponent<Gun>();
			var shoot = gun.AddComponent<GunShoot>();
			shoot.ProjectilePrefab = bullet.gameObject;
			shoot.SoundFire = new AudioClip { name = "Gun Shot", length = 0.5f };
			return gun;
		});

		// The staffs: the Magic Staff casts on the creature looked at (holding the mouse half a second), the Healing Staff on
		// the player with the Use key or the HUD's Heal button; each spends 10 mana.
		foreach (string name in new[] { "Magic Staff", "Healing Staff" })
		{
			GameObject tool = Tool(name, out hand);
			tool.AddComponent<AudioSource>();
			MagicAttack magic = name == "Healing Staff" ? tool.AddComponent<PlayerMagic>() : tool.AddComponent<MagicAttack>();
			magic.attackLayerMask = creatures;
			magic.collector = collector;
			magic.user = player;
			magic.mana = attributes.GetScaled(InvStat.Identifier.Mana);
			magic.staffObj = hand;
			magic.needMana = 10f;
			magic.attackDistance = 20;
			magic.coolDown = 1f;
			magic.spellCastTime = 0.5f;
			magic.magicEffect = effect;
			magic.doMagicSound = new AudioClip { name = name + " Cast", length = 1f };
			magic.soundSource = magic.castSoundSource = tool;
			magic.indicator = cooldown;
			if (magic is PlayerMagic)
			{
				((PlayerMagic)magic).equipment = collector.equipment;
				((PlayerMagic)magic).useButton = MenuScene.Button(hud, "Heal", "Heal", tool, "UseButton");
				((PlayerMagic)magic).useButton.SetActive(false);
			}
		}

		// The radar in the left hand shows the radar points around the player on the HUD (GUI/hud/Radar); Use Offhand taps
		// it, which zooms it in or out.
		GameObject radarTool = Tool("Radar", out hand);
		GameObject radar = MenuScene.Child(hud, "Radar");
		radar.SetActive(false);
		radar.AddComponent<MeshFilter>();
		radar.AddComponent<MeshRenderer>();
		var map = radar.AddComponent<Radar>();
		map.player = player.transform;
		map.radarRoot = radar;
		map.fieldOfViewSprite = MenuScene.Child(radar, "View").transform;
		map.fieldOfViewSprite.gameObject.AddComponent<UISprite>();
		radar.AddComponent<BoxCollider>();
		var zoom = radar.AddComponent<UIButtonTween>();
		zoom.playDirection = AnimationOrTween.Direction.Toggle;
		var scale = radar.AddComponent<TweenScale>();
		scale.to = Vector3.one * 2f;
		scale.duration = 0.3f;
		scale.enabled = false;
		radarTool.AddComponent<RadarTool>().radar = radar;
		radarTool.AddComponent<Enabler>().enableWith = radar;

		// The candle in hand burns (not with the head under water) and gives light.
		var candle = Tool("Candle", out hand).AddComponent<CandleTool>();
		candle.fire = MenuScene.Child(hand, "Fire");
		candle.fireSound = candle.fire.AddComponent<AudioSource>();

		// The submarine: while it burns fuel (one every 10 s) the player breathes and hangs under water; the HUD shows the fuel.
		var submarine = Tool("Submarine", out hand).AddComponent<SubmarineTool>();
		submarine.breath = attributes.GetComponentInChildren<Breathe>();
		submarine.model = MenuScene.Child(hand, "Submarine");
		submarine.audioSource = submarine.gameObject.AddComponent<AudioSource>();
		submarine.label = MenuScene.Label(hud, "Fuel", "");
		submarine.coalCountObj = submarine.label.gameObject;
		submarine.coalCountObj.SetActive(false);

		// A ticket in hand is used with the Use key.
		var ticket = Tool("Ticket", out hand).AddComponent<TicketTool>();
		ticket.inventoryCollector = collector;
		ticket.handTool = hand;

		// A dragon (a creature kind, MobsPrefabs/Dragon) breathes fire ahead on what it hunts: its breath burns with its
		// sound for a second (DragonBreath) while its bite hurts. It is a boss (the Epic library's): near the player, the
		// boss music plays (BossSoundCheck).
		EngineLoop.RegisterPrefab("MobsPrefabs/Dragon", () => {
			GameObject dragon = Creature("Dragon", BehaviourController.LibraryType.Epic, "Dragon", BehaviourController.MobType.Enemy, 60f, 15f, 150);
			dragon.AddComponent<BossSoundCheck>();
			var behaviour = dragon.GetComponent<BehaviourController>();
			behaviour.breathEffect = MenuScene.Child(dragon, "Breath");
			behaviour.breathEffect.transform.localPosition = new Vector3(0f, 0.5f, 2f);
			behaviour.breathEffect.AddComponent<AudioSource>().clip = new AudioClip { name = "Dragon Breath", length = 1f };
			behaviour.breathEffect.AddComponent<DragonBreath>();
			behaviour.breathEffect.SetActive(false);
			return dragon;
		});
	}

	/// <summary>A blade in hand: its model (ToolsPrefab/name) loads under it, with a trigger that reaches 2.75 m ahead and
	/// the swing's animation.</summary>
	static GameObject Blade(GameObject hand, string name)
	{
		GameObject holder = MenuScene.Child(hand, name);
		holder.AddComponent<AutoLoadResource>();
		EngineLoop.RegisterPrefab("ToolsPrefab/" + name, () => {
			var blade = new GameObject(name);
			var reach = blade.AddComponent<BoxCollider>();
			reach.isTrigger = true;
			reach.center = new Vector3(0f, 0f, 1.25f);
			reach.size = new Vector3(1f, 1.5f, 3f);
			blade.AddComponent<Animation>();
			var swing = blade.AddComponent<WeaponAnimation>();
			swing.idleAnimationName = "Idle";
			swing.attackAnimationName = new[] { "Attack 1", "Attack 2" };
			return blade;
		});
		return holder;
	}

	/// <summary>An arrow or bullet, named as the item whose effects it carries: a small trigger on a kinematic body, moved
	/// by its motor (with gravity) from its speed (a bow gives its own) until it sticks in a block.</summary>
	static T Projectile<T>(string name, GameObject hitEffect, float gravity, float speed) where T : Arrow
	{
		return EngineLoop.Asset(() => {
			var shot = new GameObject(name);
			shot.AddComponent<AudioSource>();
			shot.AddComponent<AABBCharacterController>().eRadius = Vector3.one * 0.1f;
			var motor = shot.AddComponent<ItemMotor>();
			motor.gravity = gravity;
			motor.groundFriction = 1f;
			var box = shot.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = Vector3.one * 0.4f;
			shot.AddComponent<Rigidbody>().isKinematic = true;
			var arrow = shot.AddComponent<T>();
			arrow.hitEffect = hitEffect;
			arrow.speed = speed;
			return shot;
		}).GetComponent<T>();
	}
}
