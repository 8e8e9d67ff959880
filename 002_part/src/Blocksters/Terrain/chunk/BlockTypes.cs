/*
 * Builds the block-type registry during static initialisation. Each static field calls Add in
 * declaration order, which appends a BlockType to table with the next id and the same atlas
 * texture index, and files it in byName under a space-free lower-case key. The static constructor
 * runs after every field initialiser; it sets the flags Add does not take and derives fence
 * joining, particles and hammer rate from what is already set.
 */
using System;
using System.Collections.Generic;

namespace Blocksters.Terrain.chunk
{
	/// <summary>
	/// The table of every block type the game names; a type's id is its index in blocks. Id 0 is
	/// air (None); Unknown stands for cells whose chunk is not loaded.
	/// </summary>
	public static class BlockTypes
	{
		/// <summary>
		/// table and byName must stay above every field that calls Add: static initialisers run in
		/// textual order, so if they were moved below, they would still be null when Add runs.
		/// </summary>
		private static readonly List<BlockType> table = new List<BlockType>();
		private static readonly Dictionary<string, BlockType> byName = new Dictionary<string, BlockType>();

		public static IEnumerable<BlockType> blocks { get { return table; } }

		// name, solid, diggable, dig sound, pickaxe/axe/shovel rates
		public static readonly BlockType None = Add("None", false, false, BlockType.DigSound.NONE, 0, 0, 0);
		/// <summary>
		/// Id 1. Solid and not diggable, so the Block PriorityWorld returns for cells of unloaded
		/// chunks has IsSolid true.
		/// </summary>
		public static readonly BlockType Unknown = Add("Unknown", true, false, BlockType.DigSound.NONE, 0, 0, 0);
		/// <summary>
		/// Id 2. A pickaxe rate of 1 against 0.2 for the axe and the shovel makes the pickaxe five
		/// times as fast here.
		/// </summary>
		public static readonly BlockType Rock = Add("Rock", true, true, BlockType.DigSound.Stone, 1, 0.2f, 0.2f);
		public static readonly BlockType Dirt = Add("Dirt", true, true, BlockType.DigSound.Dirt, 1, 1, 3);
		public static readonly BlockType Sod = Add("Sod", true, true, BlockType.DigSound.Grass, 1, 1, 3);
		public static readonly BlockType ForgottenGrass = Add("Forgotten Grass", true, true, BlockType.DigSound.Grass, 1, 1, 3);
		public static readonly BlockType Sand = Add("Sand", true, true, BlockType.DigSound.Sand, 1, 1, 3);
		public static readonly BlockType Snow = Add("Snow", true, true, BlockType.DigSound.Snow, 1, 1, 3);
		public static readonly BlockType CoalOre = Add("Coal Ore", true, true, BlockType.DigSound.Stone, 0.7f, 0.1f, 0.1f);
		/// <summary>
		/// Marked colored in the static constructor, so its data byte is read as a colour.
		/// </summary>
		public static readonly BlockType Glass = Add("Glass", true, true, BlockType.DigSound.Glass, 2, 2, 2);
		public static readonly BlockType Bark = Add("Bark", true, true, BlockType.DigSound.Wood, 1, 3, 1);
		public static readonly BlockType BirchBark = Add("Birch Bark", true, true, BlockType.DigSound.Wood, 1, 3, 1);
		public static readonly BlockType CocoBark = Add("Coco Bark", true, true, BlockType.DigSound.Wood, 1, 3, 1);
		public static readonly BlockType Leaves = Add("Leaves", true, true, BlockType.DigSound.Grass, 3, 3, 3);
		public static readonly BlockType OakLeaves = Add("Oak Leaves", true, true, BlockType.DigSound.Grass, 3, 3, 3);
		public static readonly BlockType PineLeaves = Add("Pine Leaves", true, true, BlockType.DigSound.Grass, 3, 3, 3);
		public static readonly BlockType PoplarLeaves = Add("Poplar Leaves", true, true, BlockType.DigSound.Grass, 3, 3, 3);
		public static readonly BlockType BaobabLeaves = Add("Baobab Leaves", true, true, BlockType.DigSound.Grass, 3, 3, 3);
		public static readonly BlockType BirchLeaves = Add("Birch Leaves", true, true, BlockType.DigSound.Grass, 3, 3, 3);
		public static readonly BlockType CocoLeaves = Add("Coco Leaves", true, true, BlockType.DigSound.Grass, 3, 3, 3);
		public static readonly BlockType JungleLeaves = Add("Jungle Leaves", true, true, BlockType.DigSound.Grass, 3, 3, 3);
		public static readonly BlockType JungleBushLeaves = Add("Jungle Bush Leaves", true, true, BlockType.DigSound.Grass, 3, 3, 3);
		public static readonly BlockType JungleBushGreen = Add("Jungle Bush Green", false, true, BlockType.DigSound.Grass, 3, 3, 3);
		public static readonly BlockType JungleFlower = Add("Jungle Flower", false, true, BlockType.DigSound.Grass, 3, 3, 3);
		public static readonly BlockType CocoBean = Add("Coco Bean", false, true, BlockType.DigSound.Grass, 3, 3, 3);
		public static readonly BlockType Apple = Add("Apple", false, true, BlockType.DigSound.Grass, 3, 3, 3);
		public static readonly BlockType Wheat = Add("Wheat", false, false, BlockType.DigSound.Grass, 3, 3, 3);
		public static readonly BlockType Cactus = Add("Cactus", true, true, BlockType.DigSound.Grass, 1, 2, 1);
		public static readonly BlockType Paraffin = Add("Paraffin", true, true, BlockType.DigSound.Plastic, 1, 1, 1);
		/// <summary>
		/// The four liquids are added as neither solid nor diggable; the static constructor then
		/// makes them liquid, scoopable and interactive.
		/// </summary>
		public static readonly BlockType Water = Add("Water", false, false, BlockType.DigSound.NONE, 0, 0, 0);
		public static readonly BlockType Lava = Add("Lava", false, false, BlockType.DigSound.NONE, 0, 0, 0);
		public static readonly BlockType Swamp = Add("Swamp", false, false, BlockType.DigSound.NONE, 0, 0, 0);
		public static readonly BlockType Acid = Add("Acid", false, false, BlockType.DigSound.NONE, 0, 0, 0);
		/// <summary>
		/// Made a spawner in the static constructor, so its data byte holds a MOBTypes value.
		/// </summary>
		public static readonly BlockType DesertBirdSpawner = Add("Desert Bird Spawner", true, true, BlockType.DigSound.Stone, 0.5f, 0.1f, 0.1f);
		public static readonly BlockType Bed = Add("Bed", true, true, BlockType.DigSound.Wood, 2, 3, 1);
		public static readonly BlockType Safebox = Add("Safebox", true, true, BlockType.DigSound.Wood, 1, 2, 1);
		public static readonly BlockType CraftTable = Add("Craft Table", true, true, BlockType.DigSound.Wood, 1, 2, 1);
		public static readonly BlockType ColoringBlock = Add("Coloring Block", true, true, BlockType.DigSound.Wood, 1, 2, 1);
		public static readonly BlockType Furnace = Add("Furnace", true, true, BlockType.DigSound.Stone, 1, 0.2f, 0.2f);
		public static readonly BlockType Cauldron = Add("Cauldron", true, true, BlockType.DigSound.Stone, 1, 0.2f, 0.2f);
		public static readonly BlockType Anvil = Add("Anvil", true, true, BlockType.DigSound.Stone, 1, 0.2f, 0.2f);
		public static readonly BlockType TNT = Add("TNT", true, true, BlockType.DigSound.Normal, 2, 2, 2);
		public static readonly BlockType Ladder = Add("Ladder", false, true, BlockType.DigSound.Wood, 2, 3, 1);
		public static readonly BlockType WoodDoor = Add("Wood Door", false, true, BlockType.DigSound.Wood, 2, 3, 1);
		/// <summary>
		/// Model-shaped, so it is not connectToFence itself; only solid cubes other than Unknown
		/// are.
		/// </summary>
		public static readonly BlockType Fence = Add("Fence", true, true, BlockType.DigSound.Wood, 2, 3, 1);
		public static readonly BlockType Pipe = Add("Pipe", true, true, BlockType.DigSound.Normal, 2, 1, 1);
		public static readonly BlockType ElectricPipe = Add("Electric Pipe", true, true, BlockType.DigSound.Normal, 2, 1, 1);
		public static readonly BlockType Wood = Add("Wood", true, true, BlockType.DigSound.Wood, 1, 3, 1);
		public static readonly BlockType Brick = Add("Brick", true, true, BlockType.DigSound.Stone, 1, 0.2f, 0.2f);
		public static readonly BlockType Clay = Add("Clay", true, true, BlockType.DigSound.Clay, 1, 1, 3);
		/// <summary>
		/// Id 50. The saplings take the ids after it in the order of their name array: Acacia
		/// Sapling gets 51 and Spruce Sapling gets 61.
		/// </summary>
		public static readonly BlockType Generator = Add("Generator", true, true, BlockType.DigSound.Normal, 2, 1, 1);
		/// <summary>The saplings that the plant placers plant, each named after its plant ("Oak Sapling").</summary>
		public static readonly BlockType[] Saplings = Array.ConvertAll(
			new[] { "Acacia", "Apple", "Baobab", "Birch", "Jungle Bush", "Jungle Tree", "Oak", "Palm", "Pine", "Poplar", "Spruce" },
			plant => Add(plant + " Sapling", false, true, BlockType.DigSound.Grass, 3, 3, 3));

		/// <summary>
		/// Only adjusts flags and never adds types, so ids follow declaration order alone. Block
		/// stores just the id, so reordering or inserting declarations changes which type a stored
		/// id names.
		/// </summary>
		static BlockTypes()
		{
			foreach (BlockType t in new[] { Water, Lava, Swamp, Acid }) {
				t.liquid = true;
				t.scoopable = true;
				t.interactive = true;
			}
			Cactus.interactive = true;
			DesertBirdSpawner.spawner = true;
			foreach (BlockType t in new[] { Ladder, Wheat, Apple, CocoBean, JungleFlower, JungleBushGreen, Bed, Safebox, CraftTable, ColoringBlock, Furnace, Cauldron, Anvil, Fence, Pipe, ElectricPipe }) {
				t.shape = BlockType.Shape.Model;
				// The model index equals the type's id; e.g. Ladder, id 42, gets model 42.
				t.model = t.id;
			}
			WoodDoor.shape = BlockType.Shape.Door;
			WoodDoor.model = WoodDoor.id;
			// Reads solid and shape, so it must follow the shape assignments above. Rock ends up
			// connectToFence true, while Fence (Model) and Water (not solid) end up false. The
			// hammer rate copies the pickaxe rate.
			foreach (BlockType t in table) {
				t.connectToFence = t.solid && t.shape == BlockType.Shape.Cube && t != Unknown;
				t.HasParticles = t.diggable;
				t.hammerstrength = t.strength;
			}
			Glass.colored = true;
			Brick.colored = true;
			Wood.colored = true;
			Clay.colored = true;
		}

		/// <summary>
		/// id and texture both equal the list length before the append, so Generator gets atlas
		/// index 50, which is row 6, column 2 with 8 per row. The byte cast keeps ids distinct only
		/// for the first 256 types.
		/// </summary>
		private static BlockType Add(string name, bool solid, bool diggable, BlockType.DigSound sound, float pick, float axe, float shovel)
		{
			BlockType t = new BlockType {
				id = (byte)table.Count,
				name = name,
				solid = solid,
				diggable = diggable,
				digSound = sound,
				strength = pick,
				axestrength = axe,
				shovelstrength = shovel,
				texture = table.Count
			};
			table.Add(t);
			// A later name with the same key would replace the earlier entry here, while both stay
			// in table.
			byName[Key(name)] = t;
			return t;
		}

		private static string Key(string name)
		{
			// "Wood Door" and "WOODDOOR" both become "wooddoor"; only spaces are removed, so any
			// other character must match.
			return name.Replace(" ", string.Empty).ToLowerInvariant();
		}

		/// <summary>By name, ignoring case and spaces ("Wood Door", "WoodDoor"); throws for a name not in the table.</summary>
		public static BlockType GetByName(string name)
		{
			BlockType t;
			// A null name throws the ArgumentException below rather than failing inside Key.
			if (name != null && byName.TryGetValue(Key(name), out t)) {
				return t;
			}
			throw new ArgumentException("Unknown block type: " + name);
		}

		/// <summary>The type with this id, or null.</summary>
		public static BlockType GetById(int id)
		{
			// Block's constructor compares this result with the type it was given, so a BlockType
			// made outside this table is rejected even if its id is in range. Id 0 is None, so a
			// default Block reads as air.
			return id >= 0 && id < table.Count ? table[id] : null;
		}
	}
}
