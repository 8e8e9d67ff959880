/*
 * Drives the host by scripted clicks, keys and waits, and reads blocks from the terrain loader's
 * world. The sapling placed at (0, 2, 2) turns to bark and rises a block with each wait; after
 * leaving to the menu and opening the world again, it goes on from the height it had reached. A
 * second world, created first, is loaded through the staff's teleport list and uses the loader's
 * global persistence.
 */
using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;

/// <summary>Blocks as a person meets them across leaving and coming back: growing plants.</summary>
public partial class HostTests
{
	static IWorld World() { return Object.FindObjectOfType<TerrainLoader>().world; }

	[Fact]
	public void ASaplingGrowsStepByStepAndGoesOnGrowingAfterLeavingAndComingBack()
	{
		Play();
		GameObject.FindWithTag("Inventory").GetComponent<InventoryCollector>().Collect("Oak Sapling", 0, 1);
		Do("click GUI/quickSlotBar/Oak Sapling", "mouse 0 -2", "key Mouse1");
		Assert.Equal("Oak Sapling", World()[0, 2, 2].type.name);
		Do("wait 21");
		Assert.Equal(BlockTypes.Bark, World()[0, 2, 2].type);
		Assert.Equal(BlockTypes.None, World()[0, 3, 2].type);
		Do("wait 20");
		Assert.Equal(BlockTypes.Bark, World()[0, 3, 2].type);

		Do("click GUI/hud/Settings", "click GUI/Settings/Menu", "wait 8");
		// This opens the same world and profile as before, so the growth checked next is the saved
		// plant carrying on.
		Do("click Menu/Main/Play", "click Menu/Worlds/List/Hill/Play", "click Menu/Profiles/List/Ann/Play", "wait 6");
		Assert.Equal(BlockTypes.Bark, World()[0, 3, 2].type);
		Assert.Equal(BlockTypes.None, World()[0, 4, 2].type);
		Do("wait 45");
		Assert.Equal(BlockTypes.Bark, World()[0, 4, 2].type);
	}

	[Fact]
	public void TheWorldStaffTakesThePlayerToAnotherWorldOfTheSameMode()
	{
		Host.Start(dataFolder);
		CreateWorld("Dale");
		Do("click Menu/Profiles/Back", "click Menu/Worlds/Back");
		Play();
		GameObject.FindWithTag("Inventory").GetComponent<InventoryCollector>().Collect("World Teleport Staff", 0, 1);
		Do("click GUI/quickSlotBar/World Teleport Staff", "key E", "wait 0.1");
		Assert.Contains("GUI/teleportList/worldList/World(Clone)/Name: Dale", Labels());
		Do("click GUI/teleportList/worldList/Dale", "wait 4");
		Assert.Equal("Dale", WorldManager.loadedWorldName);
		Assert.Same(TerrainLoader.GlobalPersistence, World().persistence);
	}
}
