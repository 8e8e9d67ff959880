// The PlayingMobile scene's terrain and player: the chosen world streams around the player, who spawns on
// its surface, walks with the keys, and saves with the world.
using UnityEngine;

public static partial class PlayScene
{
	static partial void BuildWorld(GameObject camera)
	{
		// What the player's scripts look up by tag.
		var settings = new GameObject("Settings");
		settings.tag = "Settings";
		var attributes = new GameObject("Attributes");
		attributes.tag = "Attributes";
		attributes.AddComponent<CharacterAttributeList>();

		// The terrain: the world around the player, its chunk objects and structures.
		var terrainObject = new GameObject("Terrain");
		terrainObject.tag = "Terrain";
		terrainObject.AddComponent<FGWorker>();
		var structures = terrainObject.AddComponent<StructureLoader>();
		structures.Structures = new StructureLoader.StructureSpec[0];
		var manager = terrainObject.AddComponent<WorldManager>();
		var player = new GameObject("Player");
		player.tag = "Player";
		// Its scripts wake once the whole scene is built, as Unity wakes a loaded scene.
		player.SetActive(false);
		PlayScene.player = player;
		var terrain = terrainObject.AddComponent<TerrainLoader>();
		terrain.player = player.transform;
		terrain.manager = manager;
		terrain.structureLoader = structures;
		terrain.chunkPrefab = EngineLoop.Asset(() => new GameObject("Chunk")).AddComponent<ChunkLoader>();
		var database = new GameObject("MasterDatabase").AddComponent<MasterDatabase>();
		database.terrain = terrain;

		// The player: walks on the terrain with the keys, spawns on its surface, saves its state.
		player.AddComponent<CharacterController>();
		player.AddComponent<AABBCharacterController>();
		player.AddComponent<CharacterMotor>();
		player.AddComponent<FPSInputController>();
		player.AddComponent<TouchControl>();
		player.AddComponent<Experience>();
		camera.transform.parent = player.transform;
		camera.transform.localPosition = new Vector3(0f, 0.7f, 0f);
		var spawner = player.AddComponent<TerrainAwareSpawner>();
		spawner.terrain = terrain;
		var state = player.AddComponent<PlayerStateSave>();
		state.player = player.transform;
		state.terrain = terrain;
		state.playerSpawner = spawner;
		state.stats = player.AddComponent<StatsCollector>();
		state.time = new GameObject("DayTime").AddComponent<DayTimeManager>();
		spawner.state = state;
	}
}
