/*
 * Places the configured block type on the target cell, consumes one unit of the equipped item, and
 * returns one lootname item, such as an emptied container.
 */
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;

using UnityEngine;

public class BucketPlacer : Placer
{
    public string blocktype;
    public string lootname;

    protected override void PlaceBlock(IWorld world, Vector3i placePos, GameObject player)
    {
        collector.Consume();
        var block = new Block(BlockTypes.GetByName(blocktype));
        world[placePos.X, placePos.Y, placePos.Z] = block;
		CollectBucket(placePos);
    }

    protected override bool RayCanHit(Block block)
    {
        return block.type.diggable || block.type.scoopable;
    }

	/// <summary>
	/// When the inventory is full, the returned item is dropped at the placed cell instead, always
	/// with data 0 and count 1.
	/// </summary>
	protected void CollectBucket(Vector3i placePos) {
		if (collector.CanCollect(lootname, 0, 1)) {
			collector.Collect(lootname, 0, 1);
		} else {
			collector.DropLoot(placePos, lootname, 0, 1);
		}
	}
}
