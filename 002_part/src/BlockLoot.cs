/*
 * Loot that holds a terrain block. Selecting a block finds the inventory item by the block type's
 * name, then stores the count and the block's data.
 */
using UnityEngine;

using Blocksters.Terrain.chunk;

public class BlockLoot : Loot {
	public Block lootBlock;

	/// <summary>
	/// Shorthand for a count of one.
	/// </summary>
	public void SelectBlock(Block block) {
		SelectBlock(block, 1);
	}

	public void SelectBlock(Block block, int count) {
		lootBlock = block;
		item = InvDatabase.FindByName(block.type.name);
		SetCount(count);
        SetData(block.data);
	}
}
