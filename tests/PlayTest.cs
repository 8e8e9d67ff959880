using Blocksters.Terrain.chunk;
using UnityEngine;

/// <summary>Tests that play in the PlayingMobile scene, on a flat world with a new character, as the host builds it.</summary>
public abstract class PlayTest : EngineTest
{
	protected TerrainLoader terrain;
	protected GameObject player;

	/// <summary>Builds the scene on a world of that seed, lets the test set what the scene file would hold (before the first frame), and plays 3 s.</summary>
	protected void Play(System.Action beforeStart = null, string seed = "flat", WorldMode mode = WorldMode.Survival)
	{
		Host.LoadInputSettings();
		CharPrefs.Load("Tester");
		TerrainLoader.GlobalPersistence = new GameObject("Worlds").AddComponent<WorldManager>().Create("Test", seed, mode);
		// A world made now, as the menu makes it (another test may have opened an older one).
		TerrainLoader.GlobalPersistence.Save("version", "2");
		EngineLoop.RegisterScene("PlayingMobile", PlayScene.Build);
		EngineLoop.LoadScene("PlayingMobile");
		if (beforeStart != null) beforeStart();
		EngineLoop.Run(3f);
		terrain = Object.FindObjectOfType<TerrainLoader>();
		player = GameObject.FindWithTag("Player");
	}

	/// <summary>The player's inventory: the quick slots, the bag and what is worn.</summary>
	protected static InventoryCollector Collector { get { return GameObject.FindWithTag("Inventory").GetComponent<InventoryCollector>(); } }

	/// <summary>No creatures come by themselves (the test brings its own).</summary>
	protected static void Quiet() { Object.FindObjectOfType<MOBManagement>().spawnMobs = false; }

	/// <summary>A window left open pauses the game through statics, and the one cursor is kept in a static; the next test
	/// starts unpaused and makes its cursor, as a new run does.</summary>
	public override void Dispose()
	{
		Inventory.isPaused = false;
		InventoryAccess.isPaused = false;
		UICustomCursor.hasInit = false;
		base.Dispose();
	}
}
