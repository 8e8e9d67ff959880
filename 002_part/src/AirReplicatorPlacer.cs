/*
 * Clears a line of blocks into the world, starting at the targeted cell and moving opposite the
 * selected face's normal, skipping air and stopping after count non-air blocks or at an Unknown
 * block. All changes go out in one Modify call, and the equipped item is taken only if at least
 * one block changed.
 */
using System.Collections.Generic;

using Blocksters.MathLib;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;

using UnityEngine;

public class AirReplicatorPlacer : Placer
{
    public int count = 10;

    protected override bool RayCanHit(Block block)
    {
        return block.type.scoopable || block.type.diggable;
    }

    protected override Vector3i GetSelected(RayTracer.Hit hit)
    {
        return new Vector3i(hit.x, hit.y, hit.z);
    }

    protected override void PlaceBlock(IWorld world, Vector3i placePos, GameObject player)
    {
        var air = new Block(BlockTypes.None);
        var way = BlockFace.normal[selFace];
        var delta = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
        
        var countdown = count;
        // Example: hitting a top face moves down; air cells are stepped over without using the
        // count, so with count 10 and two air gaps, ten solid cells are cleared.
        while (countdown > 0)
        {
            var block = world[placePos];
            if (block.id == air.id)
            {
                placePos -= way;
            } else if (block.id == BlockTypes.Unknown.id)
            {
                break;
            }
            else
            {
                countdown--;
                delta[placePos] = air;
                placePos -= way;
            }
        }
        if (delta.Count > 0)
        {
            TakeEquippedBlock();
            world.Modify(delta);
        }
    }
}
