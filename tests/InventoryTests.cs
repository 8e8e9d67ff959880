using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;

public class InventoryTests : PlayTest
{
	[Fact]
	public void ItemsStackByStackSizeAndAFullInventoryLeavesLootOnTheGround()
	{
		Play();
		var collector = GameObject.FindWithTag("Inventory").GetComponent<InventoryCollector>();
		var bag = collector.storage[0];

		Assert.True(collector.Collect("Dirt", 0, 3));
		Assert.True(collector.Collect("Dirt", 0, 2));
		Assert.Equal(5, bag[0].item.count);
		// A pickaxe holds 100 units: a full one joins the stack, a worn one on a worn top starts a new stack.
		Assert.True(collector.Collect("Pickaxe", 0, 100));
		Assert.True(collector.Collect("Pickaxe", 0, 60));
		Assert.Equal(2, bag[1].item.stackCount);
		Assert.True(collector.Collect("Pickaxe", 0, 60));
		Assert.Equal(60, bag[2].item.count);
		Assert.Equal(3, collector.Count("Pickaxe"));

		for (int i = 3; i < bag.size; i++)
			Assert.True(collector.Collect("Rock", (byte)i, 1));
		Assert.False(collector.Collect("Glass", 0, 1));

		// Loot dropped at the player's feet stays on the ground while the inventory is full...
		collector.DropLoot(player.transform.position, "Glass", 0, 1, true);
		EngineLoop.Run(1f);
		var loot = Object.FindObjectOfType<BlockLoot>();
		Assert.Equal("Glass", loot.item.name);
		Assert.Equal(0, collector.Count("Glass"));

		// ...and flies in when a slot is free.
		bag[5].item = null;
		collector.DropLoot(player.transform.position, "Sand", 0, 2, true);
		EngineLoop.Run(1f);
		Assert.Equal(2, collector.Count("Sand"));
		Assert.True(loot != null);
	}
}
