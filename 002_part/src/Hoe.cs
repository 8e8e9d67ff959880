/*
 * Digs only Wheat, raising its data by one per dig while the data is below 3. From data 3 up, the
 * replacement is an empty block, and destroying it drops one Wheat Crop carrying the data.
 */
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using UnityEngine;

public class Hoe : Digger
{
    protected override Block GetReplacementBlock(Block block)
    {
      
        // Data 2 becomes 3 with dark light, while data 3 or more yields BlockTypes.None.
        if (block.data < 3)
            return new Block(block.type, (byte)(block.data + 1), BlockLight.DARK);

        return new Block(BlockTypes.None);
    }

    protected override void DestroyBlock(IWorld world, Vector3i currentBlock, Block block) {
        if (block.data >= 3) { 
           inventoryCollector.DropLoot(currentBlock, "Wheat Crop" , block.data, 1, true);
        }
        
        UnbreakBlock();
    }

    protected override bool ContinueRay(Block block) {
        return !block.type.diggable && !block.type.scoopable;
    }

    protected override bool CanDig(Block block) {	
        return block.id == BlockTypes.Wheat.id;
    }

}
