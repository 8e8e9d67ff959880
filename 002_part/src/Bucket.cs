/*
 * A Digger that scoops only scoopable blocks, with the ray stopping at the first diggable block. A
 * removed block whose item is collectable goes into the inventory, or is dropped as loot at that
 * cell when the inventory cannot take it.
 */
using Blocksters.Terrain.chunk;

using UnityEngine;

public class Bucket : Digger
{
    protected override void PlaySound(Blocksters.Terrain.chunk.Block block)
    {
        audio.Play();
    }

    protected override void DestroyBlock(Blocksters.Terrain.chunk.IWorld world, Blocksters.MathLib.Vector3i currentBlock,
        Blocksters.Terrain.chunk.Block block)
    {
        var baseItem = InvDatabase.FindByName(block.type.name);
        // Blocks with no item, or with a non-collectable one, yield nothing.
        if (baseItem != null && baseItem.collectable)
        {
            if (inventoryCollector.CanCollect(block.type.name, block.data, 1))
            {
                inventoryCollector.Collect(block.type.name, block.data, 1);
            }
            else
            {
                inventoryCollector.DropLoot(currentBlock, block.type.name, block.data, 1);
            }
        }
       
    }
    protected override bool ContinueRay(Block block)
    {
        return !block.type.diggable;
    }

    protected override bool CanDig(Block block)
    {
        return block.type.scoopable;
    }
}
