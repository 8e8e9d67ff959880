using Blocksters.Terrain.chunk;
using UnityEngine;

/// <summary>Tests that play in the PlayingMobile scene, on a flat world, as the host builds it.</summary>
public abstract class PlayTest : EngineTest
{
	protected TerrainLoader terrain;
	protected GameObject player;

	protected void Play()
	{
		TerrainLoader.GlobalPersistence = new GameObject("Worlds").AddComponent<WorldManager>().Create("Test", "flat", WorldMode.Survival);
		PlayScene.Build();
		EngineLoop.Run(3f);
		terrain = Object.FindObjectOfType<TerrainLoader>();
		player = GameObject.FindWithTag("Player");
	}
}
