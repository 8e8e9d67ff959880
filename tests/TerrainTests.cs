/*
 * Builds a terrain loader the way a playing scene would, then advances the simulated engine loop
 * to test four things: saving and reloading a world, streaming chunks around a moving player, ray
 * casts against solid blocks, and generator output repeating for the same seed.
 * TerrainLoader.GlobalPersistence is static and shared between tests, so each test sets or clears
 * it first.
 */
using System.IO;
using Blocksters.MathLib;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;

public class TerrainTests : EngineTest
{
	/// <summary>A terrain object as the PlayingMobile scene holds it, streaming 16 blocks around the player.</summary>
	static TerrainLoader Terrain(Vector3 playerAt)
	{
		var player = new GameObject("Player");
		player.transform.position = playerAt;
		var go = new GameObject("Terrain");
		// The object stays inactive while components are added and wired, so Unity defers their
		// Awake and OnEnable until activation, when every field below is already assigned.
		go.SetActive(false);
		go.AddComponent<FGWorker>();
		var structures = go.AddComponent<StructureLoader>();
		// An empty structure list means no structures are placed into the generated chunks.
		structures.Structures = new StructureLoader.StructureSpec[0];
		var terrain = go.AddComponent<TerrainLoader>();
		terrain.player = player.transform;
		terrain.manager = go.AddComponent<WorldManager>();
		terrain.structureLoader = structures;
		terrain.chunkPrefab = new GameObject("Chunk").AddComponent<ChunkLoader>();
		// At 16 blocks, a point 100 blocks away lies well outside the streamed region.
		terrain.horDistance = 16;
		terrain.verDistance = 16;
		go.SetActive(true);
		return terrain;
	}

	[Fact]
	public void WorldSavedAndLoadedThroughWorldManagerKeepsBlocksSeedAndMode()
	{
		var manager = new GameObject("Worlds").AddComponent<WorldManager>();
		var created = manager.Create("Test World", "my seed", WorldMode.Creative);
		created.Save("version", "2");
		TerrainLoader.GlobalPersistence = created;
		// This folder is not a world, so the single entry asserted from List shows that listing
		// skips it.
		Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "worlds", "not a world"));

		var terrain = Terrain(new Vector3(0, 10, 0));
		EngineLoop.Run(0.1f);
		var glass = new Block(BlockTypes.Glass, 5);
		terrain.world[3, 12, 4] = glass;
		// Setting air over a generated block checks that the reload keeps the edit instead of
		// regenerating that block.
		terrain.world[3, 11, 4] = new Block(BlockTypes.None);
		terrain.world.SetData("Plants", "grown");
		terrain.Save();

		// Changing the version before loading shows that LoadWorld restores the saved "2".
		GeneratorVersion.version = "1";
		terrain.LoadWorld("Test World");
		EngineLoop.Run(0.1f);

		Assert.Equal("my seed", terrain.world.persistence.seed);
		Assert.Equal(WorldMode.Creative, TerrainLoader.Mode);
		Assert.Equal("2", GeneratorVersion.version);
		Assert.Equal(glass, terrain.world[3, 12, 4]);
		Assert.Equal(BlockTypes.None, terrain.world[3, 11, 4].type);
		Assert.Equal("grown", terrain.world.GetData("Plants"));
		var listed = Assert.Single(manager.List());
		Assert.Equal("Test World", listed.name);
		Assert.Equal(WorldMode.Creative, listed.mode);
		// Cleared so later tests do not pick up this world.
		TerrainLoader.GlobalPersistence = null;
	}

	[Fact]
	public void TerrainLoadsChunksNearThePlayerAndDropsThoseLeftBehind()
	{
		TerrainLoader.GlobalPersistence = null;
		var terrain = Terrain(new Vector3(0, 10, 0));
		int loaded = 0;
		terrain.chunkLoaded += (x, y, z) => loaded++;
		EngineLoop.Run(0.1f);
		int count = terrain.world.ChunkCount;
		Assert.True(count > 0);
		Assert.True(loaded > 0);
		Assert.NotEqual(BlockTypes.Unknown, terrain.world[0, 10, 0].type);
		// Blocks outside every loaded chunk read as Unknown.
		Assert.Equal(BlockTypes.Unknown, terrain.world[100, 10, 0].type);

		terrain.player.position = new Vector3(100, 10, 0);
		EngineLoop.Run(0.1f);
		Assert.NotEqual(BlockTypes.Unknown, terrain.world[100, 10, 0].type);
		Assert.Equal(BlockTypes.Unknown, terrain.world[0, 10, 0].type);
		// Chunks around the new position replace the dropped ones, so the count stays the same.
		Assert.Equal(count, terrain.world.ChunkCount);
	}

	[Fact]
	public void RayCastForSolidFindsTheBlockBetweenThePointsAndNonePastTheEnd()
	{
		TerrainLoader.GlobalPersistence = null;
		var terrain = Terrain(new Vector3(0, 40, 0));
		EngineLoop.Run(0.1f);
		terrain.world[5, 40, 0] = new Block(BlockTypes.Rock);
		var start = new Vector3(0.5f, 40.5f, 0.5f);

		Assert.True(terrain.RayCastForSolid(start, new Vector3(8.5f, 40.5f, 0.5f)));
		// The rock fills x 5 to 6, so a ray that ends at x 4.2 stops short of it.
		Assert.False(terrain.RayCastForSolid(start, new Vector3(4.2f, 40.5f, 0.5f)));
		// A ray along z never enters x 5, so it misses the rock.
		Assert.False(terrain.RayCastForSolid(start, new Vector3(0.5f, 40.5f, 8.5f)));
	}

	[Fact]
	public void TheSameSeedGivesTheSameTerrain()
	{
		var a = new Blocksters.Terrain.generator.ChunkGeneratorV2("seed", null);
		var b = new Blocksters.Terrain.generator.ChunkGeneratorV2("seed", null);
		var c = new Blocksters.Terrain.generator.ChunkGeneratorV2("other", null);
		bool differs = false;
		// A step of 3 samples 22 values per axis, from 0 to 63.
		for (int x = 0; x < 64; x += 3) {
			for (int z = 0; z < 64; z += 3) {
				Assert.Equal(a.GetTerrainHeight(x, z), b.GetTerrainHeight(x, z));
				Assert.Equal(a.get(x, 2, z), b.get(x, 2, z));
				// One differing height anywhere on the grid is enough for the other seed to pass.
				differs |= a.GetTerrainHeight(x, z) != c.GetTerrainHeight(x, z);
			}
		}
		Assert.True(differs);
	}
}
