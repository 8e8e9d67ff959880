/*
 * Copies the targeted block into up to count cells in a straight line, moving away from the hit
 * face. The whole change goes to the world as one delta.
 */
using System.Collections.Generic;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.NPCSpawner;
using Blocksters.Terrain.RayTracer;
using UnityEngine;
using Blocksters.MathLib;

public class SolidReplicatorPlacer : Placer
{
    public int count = 10;

    /// <summary>
    /// Only blocks that are scoopable or diggable can be targeted.
    /// </summary>
    protected override bool RayCanHit(Block block)
    {
        return block.type.scoopable || block.type.diggable;
    }

    /// <summary>
    /// Returns the hit cell itself, because that block is the one being copied.
    /// </summary>
    protected override Vector3i GetSelected(RayTracer.Hit hit)
    {
        return new Vector3i(hit.x, hit.y, hit.z);
    }

    protected override void PlaceBlock(IWorld world, Vector3i placePos, GameObject player)
    {
        Block block = world[placePos.X, placePos.Y, placePos.Z];
        Vector3i dir = BlockFace.normal[selFace];
        Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
        // i only goes down when a cell is filled. Cells that already hold the same block are
        // passed over without using up the count.
        for (int i = count; i > 0; )
        {
            // The face normal is subtracted, so the walk leaves the hit face and goes through the
            // targeted block and beyond.
            placePos -= dir;
            Block block2 = world[placePos];
            if (block2.id == block.id)
                continue;
            // The first solid block or Unknown cell ends the line, even if fewer than count copies
            // were made.
            if (block2.IsSolid) break;
            if (block2.id == BlockTypes.Unknown.id) break;
            --i;
            delta[placePos] = block;

        }
        // If no cell was filled, nothing is taken from the equipped stack; otherwise one item is
        // taken, however many cells changed.
        if (delta.Count > 0)
        {
            TakeEquippedBlock();
            world.Modify(delta);
        }
    }

}
