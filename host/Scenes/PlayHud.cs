// The PlayingMobile scene's player inventory (InventoryCollector with its bag, loot that falls and flies to
// it), the tools in hand that the looks drive (a pickaxe Digger) and the desktop mouse looks.
using System.Collections.Generic;
using UnityEngine;

public static partial class PlayScene
{
	static partial void BuildHud(GameObject camera)
	{
		TerrainLoader terrain = Object.FindObjectOfType<MasterDatabase>().terrain;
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
		collector.drops = EngineLoop.Asset(() => LootPrefab("BlockLoot"));
		// The diamond that digging may turn up (at the drop's chance).
		GameObject.FindWithTag("DiamondMineDrop").GetComponent<ItemDropLoot>().lootDrop.prefab = EngineLoop.Asset(() => LootPrefab("Diamond"));
		var lootSounds = new GameObject("LootSounds");
		lootSounds.tag = "LootSounds";
		lootSounds.AddComponent<AudioSource>();

		// The tools in hand show while no window is open.
		Inventory inventory = GameObject.FindWithTag("Settings").GetComponent<Inventory>();
		inventory.tools.SetActive(true);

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
		digger.particleEffect = EngineLoop.Asset(BlockBreakPrefab);
		pickaxe.SetActive(true);

		// The desktop looks: the player turns about Y and works the tools, the camera pitches.
		player.AddComponent<MouseLook>().axes = InputLook.RotationAxes.MouseX;
		camera.AddComponent<MouseLook>().axes = InputLook.RotationAxes.MouseY;
	}

	/// <summary>The pieces of a broken block: a cube in the block's look (blank materials, one per surface material) that goes after a second.</summary>
	static GameObject BlockBreakPrefab()
	{
		var pieces = new GameObject("BlockBreak");
		pieces.AddComponent<MeshFilter>();
		pieces.AddComponent<MeshRenderer>();
		pieces.AddComponent<ParticlesTexture>().materials = new[] { new Material((Shader)null), new Material((Shader)null), new Material((Shader)null) };
		pieces.AddComponent<destroyThisTimed>().destroyTime = 1f;
		return pieces;
	}

	/// <summary>Loot on the ground, a block or the named item: it falls with its motor and shows its count.</summary>
	static GameObject LootPrefab(string name)
	{
		var drop = new GameObject(name);
		drop.AddComponent<AABBCharacterController>();
		drop.AddComponent<ItemMotor>();
		var child = MenuScene.Child(drop, name);
		child.AddComponent<BoxCollider>();
		Loot loot = name == "BlockLoot" ? child.AddComponent<BlockLoot>() : child.AddComponent<Loot>();
		loot.countLabel = MenuScene.Child(child, "Count").AddComponent<UILabel>();
		return drop;
	}
}
