/*
 * Places a plant block, then calls the Grow hook, which is empty here. Grow runs when the block
 * below matches a growsOn name, or when growsOn is null or empty.
 */
using System.Collections.Generic;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain;
using Blocksters.MathLib;
using UnityEngine;

public class PlantPlacer : Placer
{
    public List<string> growsOn;
    public PlantPlacer() : base() { }
    protected virtual void Grow(ref Vector3i placePos)
    { }
    protected override void PlaceBlock(IWorld world, Vector3i placePos, GameObject player)
    {
        Block b = TakeEquippedBlock();


        world[placePos] = b;
        BlockType ground = world[placePos.X, placePos.Y - 1, placePos.Z].type;
        // Grow runs once per matching entry, so a name listed twice grows twice.
        if (growsOn!=null && growsOn.Count>0)
        foreach (string gName in growsOn)
        {
                if (ground.name == gName)
                {
                    Grow(ref placePos);
                }
        }
        else
            Grow(ref placePos);
    }
}
