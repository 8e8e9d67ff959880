// The PlayingMobile scene's in-game hub (Inventory) with its windows and buttons as blank objects, the
// player's inventory (InventoryCollector with its bag), the tools in hand that the looks drive (a pickaxe
// Digger) and the desktop mouse looks.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class PlayScene
{
	/// <summary>The hub's objects that show while no window is open.</summary>
	static readonly HashSet<string> shown = new HashSet<string> { "tools", "hud", "quickSlotBar", "FlyButton", "JumpButton", "leftJoystick", "rightJoystick" };

	static partial void BuildHud(GameObject camera)
	{
		TerrainLoader terrain = MasterDatabase.instance.terrain;
		new GameObject("Cursor").AddComponent<UICustomCursor>();
		// The digging speed factor that the tools read (1: a block takes its strength in seconds).
		var digSpeed = MenuScene.Child(GameObject.FindWithTag("Attributes"), "DigSpeed").AddComponent<CharacterAttributeMin>();
		digSpeed.baseMaxValue = 1f;
		GameObject.FindWithTag("Attributes").GetComponent<CharacterAttributeList>()[InvStat.Identifier.DigSpeed] = digSpeed;

		// The player's inventory: a trigger around the player that loot flies to.
		var bag = new GameObject("Inventory");
		bag.tag = "Inventory";
		bag.transform.parent = player.transform;
		bag.transform.localPosition = Vector3.zero;
		bag.AddComponent<SphereCollider>().isTrigger = true;
		var storage = bag.AddComponent<PlayerItemStorage>();
		storage.storageName = "Inventory";
		var collector = bag.AddComponent<InventoryCollector>();
		collector.storage = new List<ItemStorage> { storage };
		collector.playerPanelSlots = new UIPlayerPanelSlot[0];
		collector.drops = EngineLoop.Asset(() => LootPrefab("BlockLoot").transform.parent.gameObject);
		var lootSounds = new GameObject("LootSounds");
		lootSounds.tag = "LootSounds";
		lootSounds.AddComponent<AudioSource>();
		// The rare diamond that digging may turn up.
		var diamondDrop = new GameObject("DiamondMineDrop");
		diamondDrop.tag = "DiamondMineDrop";
		diamondDrop.AddComponent<ItemDropLoot>().lootDrop = new LootDrop { prefab = EngineLoop.Asset(() => LootPrefab("Diamond").transform.parent.gameObject), chance = 0.01f };

		// The hub on the settings object: every window, button and panel it names, windows hidden.
		GameObject hub = GameObject.FindWithTag("Settings");
		hub.SetActive(false);
		var inventory = hub.AddComponent<Inventory>();
		inventory.motor = player.GetComponent<CharacterMotor>();
		inventory.control = player.GetComponent<TouchControl>();
		inventory.quickSlots = new List<GameObject>();
		foreach (FieldInfo field in typeof(Inventory).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.GetValue(inventory) != null) continue;
			if (field.FieldType == typeof(GameObject))
			{
				GameObject go = MenuScene.Child(hub, field.Name);
				go.SetActive(shown.Contains(field.Name));
				field.SetValue(inventory, go);
			}
			else if (field.FieldType.IsArray)
				field.SetValue(inventory, System.Array.CreateInstance(field.FieldType.GetElementType(), 0));
			else if (typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract)
			{
				GameObject go = MenuScene.Child(hub, field.Name);
				go.SetActive(false);
				field.SetValue(inventory, go.AddComponent(field.FieldType));
			}
		}

		// The tool in hand: a pickaxe that digs the block the player looks at.
		var pickaxe = MenuScene.Child(inventory.tools, "Pickaxe");
		pickaxe.SetActive(false);
		pickaxe.AddComponent<MeshRenderer>();
		pickaxe.AddComponent<AudioSource>();
		var digger = pickaxe.AddComponent<Digger>();
		digger.terrain = terrain;
		digger.inventoryCollector = collector;
		digger.selectorMaterial = new Material(Shader.Find("Diffuse"));
		digger.digSounds = new AudioClip[0];
		pickaxe.SetActive(true);
		hub.SetActive(true);

		// The desktop looks: the player turns about Y and works the tools, the camera pitches.
		player.AddComponent<MouseLook>().axes = InputLook.RotationAxes.MouseX;
		camera.AddComponent<MouseLook>().axes = InputLook.RotationAxes.MouseY;
	}

	/// <summary>Loot on the ground (a block, or the named item), falling with its motor, with its count label.</summary>
	static Loot LootPrefab(string name)
	{
		var drop = new GameObject(name);
		drop.AddComponent<AABBCharacterController>();
		drop.AddComponent<ItemMotor>();
		var child = MenuScene.Child(drop, name);
		child.AddComponent<BoxCollider>();
		Loot loot = name == "BlockLoot" ? child.AddComponent<BlockLoot>() : child.AddComponent<Loot>();
		loot.countLabel = MenuScene.Child(child, "Count").AddComponent<UILabel>();
		return loot;
	}
}
