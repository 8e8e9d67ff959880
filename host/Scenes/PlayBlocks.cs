// The PlayingMobile scene's blocks: the tools that place a block of their own kind (doors face the player, ladders
// the wall, pipes and the generator connect, wheat goes on dirt, beds are named and become the spawn, saplings grow),
// the liquids (the bucket scoops, water and acid are poured, acid eats downward), the special tools (the brush
// paints, the hoe works wheat, the replicators copy air and blocks, TNT explodes), the bed and world lists that the
// teleport staffs open, the models of model blocks (fence planks, door wings, pipes), and using a block with a tap
// (Use and UseBlock: a bed sleeps, a crafting table, furnace, cauldron, anvil or colouring block opens its window).
using System.Collections.Generic;
using Blocksters.Terrain.chunk;
using UnityEngine;

public static partial class PlayScene
{
	static partial void BuildBlocks(GameObject camera)
	{
		Inventory hub = GameObject.FindWithTag("Settings").GetComponent<Inventory>();
		var collector = player.transform.Find("Inventory").GetComponent<InventoryCollector>();
		TerrainLoader terrain = Object.FindObjectOfType<MasterDatabase>().terrain;

		// Blocks with a placer of their own.
		Placer<OrientedPlacer>("Wood Door", collector);
		Placer<LadderPlacer>("Ladder", collector);
		Placer<PipePlacer>("Pipe", collector);
		Placer<PipePlacer>("Electric Pipe", collector);
		Placer<GeneratorPlacer>("Generator", collector);
		Placer<FarmPlacer>("Wheat", collector);

		// Saplings: each placer plants its sapling, which grows on the ground named (any ground for the cactus).
		var grounds = new List<string> { "Dirt", "Sod", "Forgotten Grass" };
		Placer<AcaciaPlantPlacer>("Acacia Sapling", collector).growsOn = grounds;
		Placer<ApplePlantPlacer>("Apple Sapling", collector).growsOn = grounds;
		Placer<BaobabPlantPlacer>("Baobab Sapling", collector).growsOn = grounds;
		Placer<BirchPlantPlacer>("Birch Sapling", collector).growsOn = grounds;
		Placer<CactusPlantPlacer>("Cactus", collector).growsOn = new List<string> { "Sand" };
		Placer<JungleBushPlantPlacer>("Jungle Bush Sapling", collector).growsOn = grounds;
		Placer<JungleTreePlantPlacer>("Jungle Tree Sapling", collector).growsOn = grounds;
		Placer<OakPlantPlacer>("Oak Sapling", collector).growsOn = grounds;
		Placer<PalmPlantPlacer>("Palm Sapling", collector).growsOn = new List<string> { "Sand" };
		Placer<PinePlantPlacer>("Pine Sapling", collector).growsOn = grounds;
		Placer<PoplarPlantPlacer>("Poplar Sapling", collector).growsOn = grounds;
		Placer<SprucePlantPlacer>("Spruce Sapling", collector).growsOn = grounds;

		// Liquids: the bucket scoops water (a Water in the bag), which is poured back, as is acid; each gives the bucket back.
		GameObject hand;
		Digger<Bucket>(Tool("Bucket", out hand), hand, terrain, collector).canConsume = true;
		var water = Placer<BucketPlacer>("Water", collector);
		water.blocktype = "Water";
		water.lootname = "Bucket";
		var acid = Placer<AcidPlacer>("Acid", collector);
		acid.blocktype = "Acid";
		acid.lootname = "Bucket";

		// The special tools.
		Placer<Brush>("Brush", collector).brushMaterial = new Material((Shader)null);
		Digger<Hoe>(Tool("Hoe", out hand), hand, terrain, collector);
		Placer<AirReplicatorPlacer>("Air Replicator", collector);
		Placer<SolidReplicatorPlacer>("Solid Replicator", collector);
		var tnt = Placer<TntPlacer>("TNT", collector);
		tnt.user = player.GetComponent<HealthBase>();
		tnt.explotions = new[] { EngineLoop.Asset(() => new GameObject("Explosion")) };
		tnt.selection = EngineLoop.Asset(() => {
			var mark = new GameObject("TNT Mark");
			mark.AddComponent<MeshRenderer>();
			mark.AddComponent<AudioSource>();
			return mark;
		});

		// Beds: a bed placed is named in the name window, becomes the spawn point and a point on the radar.
		var locator = MenuScene.Child(hub.gameObject, "Beds").AddComponent<BedLocator>();
		locator.terrain = terrain;
		locator.inventory = hub;
		locator.bedDot = EngineLoop.Asset(() => RadarDot("Bed Point", RadarPoint.Icon.BedPoint)).GetComponent<RadarPoint>();
		locator.spawnDot = EngineLoop.Asset(() => RadarDot("Spawn Point", RadarPoint.Icon.SpawnPoint)).GetComponent<RadarPoint>();
		Placer<BedPlacer>("Bed", collector).bedLocator = locator;
		player.GetComponent<PlayerHealth>().bedLocator = locator;
		BuildNameWindow(hub);
		locator.nameInput = hub.petNameWindow.transform.Find("Name").GetComponent<UIInput>();
		locator.bedName = hub.petNameWindowLabel;
		hub.bedNameMessage.target = locator.gameObject;
		hub.bedNameMessage.functionName = "OnChangeBedName";

		// The models of fences (a plank towards each solid neighbour), doors (a wing that a tap swings open and shut),
		// electric pipes (a piece towards each pipe or generator beside them) and ladders (a trigger that the player climbs in).
		terrain.chunkPrefab.models[BlockTypes.Fence.model] = EngineLoop.Asset(FencePrefab);
		terrain.chunkPrefab.models[BlockTypes.WoodDoor.model] = EngineLoop.Asset(DoorPrefab);
		terrain.chunkPrefab.models[BlockTypes.ElectricPipe.model] = EngineLoop.Asset(PipePrefab);
		terrain.chunkPrefab.models[BlockTypes.Ladder.model] = EngineLoop.Asset(LadderPrefab);
		var doorSound = new GameObject("Door Sound");
		doorSound.tag = "DoorSound";
		doorSound.AddComponent<AudioSource>();

		// The bed list and the world list, which the teleport staffs open (Use): a tap on a bed or a world takes the
		// player there, for the staff's mana.
		hub.bedList.transform.parent = hub.worldList.transform.parent = hub.teleportList.transform;
		MenuScene.Button(hub.teleportList, "Close", "Close", hub.gameObject, "GameMode");
		var beds = hub.bedList.AddComponent<UIBedList>();
		beds.terrain = terrain;
		beds.template = EngineLoop.Asset(() => ListRow("Bed", typeof(UIBedItem))).GetComponent<UIBedItem>();
		var worlds = hub.worldList.AddComponent<UIWorldTeleportList>();
		worlds.worldManager = terrain.manager;
		worlds.template = EngineLoop.Asset(() => ListRow("World", typeof(UIWorldItem))).GetComponent<UIWorldItem>();
		var teleport = MenuScene.Child(player, "Teleport").AddComponent<TeleportEffect>();
		teleport.player = player.transform;
		teleport.guiShaking = hub.hud.GetComponent<GUIShaking>();
		teleport.soundSource = MenuScene.Child(teleport.gameObject, "Sound");
		teleport.soundSource.AddComponent<AudioSource>();
		teleport.teleportSounds = new[] { new AudioClip { name = "Teleport", length = 1f } };
		teleport.teleportEffect = EngineLoop.Asset(() => new GameObject("Teleport Effect"));
		CharacterAttributeScaled mana = GameObject.FindWithTag("Attributes").GetComponent<CharacterAttributeList>().GetScaled(InvStat.Identifier.Mana);
		Staff<TeleportTool>("Teleport Staff", "TeleportTool", teleport, mana, hub, collector);
		Staff<WorldTeleportTool>("World Teleport Staff", "WorldTeleportTool", teleport, mana, hub, collector);

		// Using a block: a short tap on it (the looks' Pressed and Releasing, which Use on the tools gets) with any tool in hand.
		Object.FindObjectOfType<UseBlock>().blockAction = new[] {
			Action("Bed", player, "Sleep"), Action("Craft Table", hub.gameObject, "ShowCraft"),
			Action("Furnace", hub.gameObject, "ShowFurnace"), Action("Cauldron", hub.gameObject, "ShowCauldron"),
			Action("Anvil", hub.gameObject, "ShowAnvil"), Action("Coloring Block", hub.gameObject, "ShowColoringBlock")
		};
	}

	/// <summary>The tool for an item that places blocks: its selector box goes to the place looked at.</summary>
	static T Placer<T>(string item, InventoryCollector collector) where T : Placer
	{
		GameObject tool = Tool(item, out GameObject hand);
		tool.AddComponent<MeshRenderer>();
		T placer = tool.AddComponent<T>();
		placer.collector = collector;
		placer.equipment = collector.equipment;
		placer.handTool = hand;
		placer.selectorMaterial = new Material(Shader.Find("Diffuse"));
		return placer;
	}

	static GameObject FencePrefab()
	{
		var fence = new GameObject("Fence");
		GameObject post = MenuScene.Child(fence, "Post");
		post.tag = "Fence";
		post.AddComponent<BoxCollider>();
		fence.AddComponent<Fence>().planks = EngineLoop.Asset(() => {
			var plank = new GameObject("Plank");
			plank.tag = "FencePlank";
			plank.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
			return plank;
		});
		return fence;
	}

	/// <summary>A door: two wings, of which the one that no door beside it needs goes; a tap on a wing swings it.</summary>
	static GameObject DoorPrefab()
	{
		var door = new GameObject("Wood Door");
		var doors = door.AddComponent<Doors>();
		doors.leftDoor = Wing(door, "Left");
		doors.rightDoor = Wing(door, "Right");
		return door;
	}

	static GameObject Wing(GameObject door, string name)
	{
		GameObject wing = MenuScene.Child(door, name);
		wing.layer = 20;
		wing.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 0.2f);
		var swing = wing.AddComponent<TweenRotation>();
		swing.to = new Vector3(0f, 90f, 0f);
		swing.duration = 0.5f;
		swing.enabled = false;
		wing.AddComponent<UIButtonTween>().playDirection = AnimationOrTween.Direction.Toggle;
		wing.AddComponent<DoorsSound>();
		return wing;
	}

	static GameObject PipePrefab()
	{
		var pipe = new GameObject("Electric Pipe");
		GameObject connector = MenuScene.Child(pipe, "Connector");
		connector.tag = "PipeConnector";
		connector.AddComponent<BoxCollider>();
		pipe.AddComponent<Pipe>().pipe = EngineLoop.Asset(() => {
			var piece = new GameObject("Pipe Piece");
			piece.tag = "Pipe";
			piece.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
			// Its axis sits on the piece that the elevator finds by its tag.
			piece.AddComponent<PipeOrientation>();
			return piece;
		});
		return pipe;
	}

	/// <summary>A ladder: its block is a trigger tagged Ladders, inside which the player's motor climbs.</summary>
	static GameObject LadderPrefab()
	{
		var ladder = new GameObject("Ladder");
		ladder.tag = "Ladders";
		ladder.AddComponent<BoxCollider>().isTrigger = true;
		return ladder;
	}

	/// <summary>A staff that, used, opens its list: a teleport for its mana (and one use of the staff).</summary>
	static void Staff<T>(string item, string tag, TeleportEffect teleport, CharacterAttributeScaled mana, Inventory hub, InventoryCollector collector) where T : TeleportTool
	{
		GameObject tool = Tool(item, out GameObject hand);
		tool.tag = tag;
		T staff = tool.AddComponent<T>();
		staff.teleport = teleport;
		staff.needMana = 20f;
		staff.mana = mana;
		staff.inventoryCollector = collector;
		staff.equipment = collector.equipment;
		staff.inventory = hub;
		staff.staffObj = hand;
	}

	/// <summary>A row of a list: a box to tap showing a name, which its script sets (its label).</summary>
	static GameObject ListRow(string name, System.Type script)
	{
		var row = new GameObject(name);
		row.AddComponent<BoxCollider>();
		UILabel label = MenuScene.Label(row, "Name", "");
		SetField(row.AddComponent(script), "label", label);
		return row;
	}

	static GameObject RadarDot(string name, RadarPoint.Icon icon)
	{
		var dot = new GameObject(name);
		(icon == RadarPoint.Icon.BedPoint ? dot.AddComponent<BedPoint>() : dot.AddComponent<RadarPoint>()).icon = icon;
		return dot;
	}

	static UseBlock.BlockAction Action(string block, GameObject target, string message)
	{
		return new UseBlock.BlockAction { name = block, target = target, message = message };
	}
}
