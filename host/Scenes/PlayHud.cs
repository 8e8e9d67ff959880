// The PlayingMobile scene's player inventory (InventoryCollector with the quick slots, the bag and what is worn and held,
// loot that falls and flies to it), the tools that the hand takes up (InvEquipment shows the held item's tool: the bare
// hand, a pickaxe, blocks), a tap's use of what is looked at (chests), the hub's bag window (PlayInventory.cs) and the
// desktop mouse looks.
//
// A tool for another item (a placer, a weapon, food, a bucket...) is added from a job's own scene file with Tool:
//     var sword = Tool("Sword", out GameObject hand);   // shown while a Sword is held, its model in hand is `hand`
//     var attack = sword.AddComponent<SwordAttack>();   // the tool's script, which gets the looks' and the Use key's
//     attack.handTool = hand;                           // messages while it is held, and its fields
// The item is then taken up when it is chosen in the quick slots; every block item holds the block tool unless a job
// gives it a tool of its own (a later Tool call for its name).
using System.Collections.Generic;
using System.Linq;
using Blocksters.Terrain.chunk;
using UnityEngine;

public static partial class PlayScene
{
	static partial void BuildHud(GameObject camera)
	{
		TerrainLoader terrain = Object.FindObjectOfType<MasterDatabase>().terrain;
		// The digging speed factor that the tools read (1: a block takes its strength in seconds).
		var attributes = GameObject.FindWithTag("Attributes").GetComponent<CharacterAttributeList>();
		var digSpeed = MenuScene.Child(attributes.gameObject, "DigSpeed").AddComponent<CharacterAttributeMin>();
		digSpeed.baseMaxValue = 1f;
		attributes[InvStat.Identifier.DigSpeed] = digSpeed;

		// The player's inventory: a trigger around the player that loot flies to. It holds the quick slots, the bag (its
		// first four slots are the old quick slots, which hand their items on) and the equipment with the hands, each kept
		// with the character; the hands' choice is kept by slot key (quick slots 0-9, bag 10-38).
		var bag = new GameObject("Inventory");
		bag.tag = "Inventory";
		bag.transform.parent = player.transform;
		bag.transform.localPosition = Vector3.zero;
		var trigger = bag.AddComponent<SphereCollider>();
		trigger.isTrigger = true;
		trigger.radius = 1.5f;
		var quickSlots = bag.AddComponent<QuickSlotStorage>();
		quickSlots.storageName = "Quick Slots";
		quickSlots.size = quickSlots.unlocked = 10;
		var storage = bag.AddComponent<PlayerInventoryStorage>();
		storage.storageName = "Inventory";
		storage.size = 29;
		storage.baseKey = 10;
		var equipment = bag.AddComponent<InvEquipment>();
		equipment.storageName = "Equipment";
		equipment.size = 8;
		equipment.baseKey = 39;
		equipment.attributes = attributes;
		var collector = bag.AddComponent<InventoryCollector>();
		collector.storage = new List<ItemStorage> { quickSlots, storage };
		collector.equipment = equipment;
		collector.playerPanelSlots = new UIPlayerPanelSlot[0];
		// Loot: a block's is the block loot (it takes the block's look), every other item has its own prefab.
		collector.drops = EngineLoop.Asset(() => LootPrefab("BlockLoot"));
		for (int id = 1; InvDatabase.FindByID(id) != null; id++)
		{
			InvBaseItem item = InvDatabase.FindByID(id);
			if (!BlockTypes.blocks.Any(type => type.name == item.name)) item.loot = EngineLoop.Asset(() => LootPrefab(item.name));
		}
		// The diamond that digging may turn up (at the drop's chance).
		GameObject.FindWithTag("DiamondMineDrop").GetComponent<ItemDropLoot>().lootDrop.prefab = EngineLoop.Asset(() => LootPrefab("Diamond"));
		var lootSounds = new GameObject("LootSounds");
		lootSounds.tag = "LootSounds";
		lootSounds.AddComponent<AudioSource>();
		// The install's version, which decides whether a character's bag starts with locked rows.
		var version = new GameObject("InstallVersion").AddComponent<InstallVersion>();
		version.version = TextAsset.FromText("9.1");
		version.worldManager = terrain.manager;

		// The tools in hand show while no window is open; the one for the held item is active.
		Inventory inventory = GameObject.FindWithTag("Settings").GetComponent<Inventory>();
		inventory.tools.SetActive(true);
		inventory.quickSlotStorage = quickSlots;
		GameObject hand;

		// The bare hand, held when the right hand is empty: it digs, at half a pickaxe's speed.
		equipment.handTool = Tool("Hand", out hand);
		Digger<Digger>(equipment.handTool, hand, terrain, collector).diggerPower = 2f;

		// A pickaxe digs the block the player looks at, and wears by one for each block.
		Digger<Digger>(Tool("Pickaxe", out hand), hand, terrain, collector).canConsume = true;

		// A block in hand shows as a cube of its look (HandBlock), which the block placer selects when it is taken up.
		GameObject blocks = Tool("Block", out hand);
		hand.AddComponent<MeshFilter>();
		hand.AddComponent<MeshRenderer>();
		var handBlock = hand.AddComponent<HandBlock>();
		handBlock.cubeMesh = new Mesh();
		handBlock.materials = new[] { new Material((Shader)null), new Material((Shader)null), new Material((Shader)null) };
		blocks.AddComponent<MeshRenderer>();
		var placer = blocks.AddComponent<BlockPlacer>();
		placer.collector = collector;
		placer.equipment = equipment;
		placer.handTool = hand;
		placer.selectorMaterial = new Material(Shader.Find("Diffuse"));
		foreach (BlockType type in BlockTypes.blocks)
		{
			InvBaseItem item = InvDatabase.FindByName(type.name);
			if (item != null && item.slot == InvBaseItem.Slot.Weapon && item.attachment == null) item.attachment = blocks;
		}

		// A tap works the thing looked at (Use): a chest's model opens its window, a block its action (UseBlock: the jobs
		// of usable blocks add theirs to blockAction).
		inventory.tools.AddComponent<Use>().terrain = terrain;
		new GameObject("UseBlock").AddComponent<UseBlock>().blockAction = new UseBlock.BlockAction[0];
		// The chests: a chest block shows its model (its chunk places it), which the chest storage loads when tapped.
		terrain.chunkPrefab.models = new GameObject[BlockTypes.blocks.Count()];
		terrain.chunkPrefab.models[BlockTypes.Safebox.model] = EngineLoop.Asset(ChestPrefab);
		var chests = new GameObject("ChestStorage");
		chests.tag = "ChestStorage";
		var chestStorage = chests.AddComponent<ChestStorage>();
		chestStorage.terrain = terrain;
		chestStorage.size = 20;

		BuildBag(inventory, collector, chestStorage);

		// The desktop looks: the player turns about Y and works the tools, the camera pitches.
		player.AddComponent<MouseLook>().axes = InputLook.RotationAxes.MouseX;
		camera.AddComponent<MouseLook>().axes = InputLook.RotationAxes.MouseY;
	}

	/// <summary>The tool that the hand takes up while the named item is in the right hand: an object under the hub's tools
	/// that the equipment shows only then (the item's attachment), with the tool's model in hand (HandTools) as `hand`.</summary>
	internal static GameObject Tool(string name, out GameObject hand)
	{
		GameObject tool = MenuScene.Child(GameObject.FindWithTag("Settings").GetComponent<Inventory>().tools, name);
		tool.SetActive(false);
		hand = MenuScene.Child(tool, "Hand");
		hand.AddComponent<HandTools>();
		InvBaseItem item = InvDatabase.FindByName(name);
		if (item != null) item.attachment = tool;
		return tool;
	}

	/// <summary>A digging tool: its selector box goes to the block looked at, which breaks after its strength time.</summary>
	static T Digger<T>(GameObject tool, GameObject hand, TerrainLoader terrain, InventoryCollector collector) where T : Digger
	{
		tool.AddComponent<MeshRenderer>();
		tool.AddComponent<AudioSource>();
		var digger = tool.AddComponent<T>();
		digger.terrain = terrain;
		digger.inventoryCollector = collector;
		digger.handTool = hand;
		digger.selectorMaterial = new Material(Shader.Find("Diffuse"));
		digger.digSounds = new AudioClip[0];
		digger.particleEffect = EngineLoop.Asset(BlockBreakPrefab);
		return digger;
	}

	/// <summary>A chest's model: a box to tap (on the layer that Use's ray hits), which opens the hub's chest window.</summary>
	static GameObject ChestPrefab()
	{
		var chest = new GameObject("Chest");
		chest.layer = 20;
		chest.AddComponent<BoxCollider>();
		var component = chest.AddComponent<ChestComponent>();
		component.message = "ShowChest";
		component.animation = chest.AddComponent<Animation>();
		return chest;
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

	/// <summary>Loot on the ground, a block or the named item: it falls with its motor, shows its count, and is moved by a
	/// kinematic body, so that the inventory's trigger around the player meets it.</summary>
	static GameObject LootPrefab(string name)
	{
		var drop = new GameObject(name);
		drop.AddComponent<AABBCharacterController>();
		drop.AddComponent<ItemMotor>();
		drop.tag = "Loot";
		var box = drop.AddComponent<BoxCollider>();
		box.size = new Vector3(0.4f, 0.4f, 0.4f);
		// Off until the loot's delay has passed (Loot.StartCollider), so that nothing collects it at once.
		box.enabled = false;
		var body = drop.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		Loot loot = name == "BlockLoot" ? drop.AddComponent<BlockLoot>() : drop.AddComponent<Loot>();
		loot.countLabel = MenuScene.Child(drop, "Count").AddComponent<UILabel>();
		loot.delay = true;
		return drop;
	}
}
