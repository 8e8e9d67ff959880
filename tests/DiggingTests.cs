/*
 * Plays the game scene and digs blocks in front of the camera by holding the left mouse button. It
 * checks the timed break, the destroy event, the loot and the particles, and a diamond drop forced
 * through a split-test file.
 */
using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;

public class DiggingTests : PlayTest
{
	[Fact]
	public void HoldingTheMouseOnABlockDigsItAfterItsStrengthTime()
	{
		Play();
		Collector.Collect("Pickaxe", 0, 100);
		Host.Command("click GUI/quickSlotBar/Slot 0", System.IO.TextWriter.Null);
		Transform eye = Camera.main.transform;
		Vector3 at = eye.position + eye.forward * 2f;
		// Flooring maps the point two units along the view to the cell that contains it; for
		// example, x = 3.7 gives cell 3.
		int x = Mathf.FloorToInt(at.x), y = Mathf.FloorToInt(at.y), z = Mathf.FloorToInt(at.z);
		terrain.world[x, y, z] = new Block(BlockTypes.Rock);
		int destroyed = 0;
		Digger.OnDestroyBlock += (block, pos) => destroyed++;

		EngineLoop.SetKey(KeyCode.Mouse0, true);
		// After 0.9 s of holding, the rock still stands; 1.5 s in all breaks it.
		EngineLoop.Run(0.9f);
		Assert.Equal(BlockTypes.Rock, terrain.world[x, y, z].type);
		EngineLoop.Run(0.6f);
		EngineLoop.SetKey(KeyCode.Mouse0, false);

		Assert.Equal(BlockTypes.None, terrain.world[x, y, z].type);
		Assert.Equal(1, destroyed);
		Assert.Equal("Rock", Object.FindObjectOfType<BlockLoot>().item.name);
		Assert.NotNull(Object.FindObjectOfType<ParticlesTexture>());
	}

	[Fact]
	public void ADugBlockTurnsUpADiamondAtTheDropsChance()
	{
		System.IO.Directory.CreateDirectory(dataFolder);
		// The file is written before Play so that the game reads it on start and gives Diamond
		// Mine Drop the value 1, making the dug block yield a diamond.
		System.IO.File.WriteAllText(System.IO.Path.Combine(dataFolder, "splitforce.json"), "{\"Diamond Mine Drop\": {\"Diamond Mine Drop\": 1}}");
		Play();
		int diamonds = DiamondManager.value;
		// A block in the air before the eyes, so that the diamond (dropped a little off its corner, at random) falls to the
		// ground within the player's reach.
		terrain.world[0, 3, 1] = new Block(BlockTypes.Dirt);
		Do("key Mouse0 3", "wait 3");
		Assert.Contains("Diamond dropped!", log.ToString());
		Assert.Equal(diamonds + 1, DiamondManager.value);
	}
}
