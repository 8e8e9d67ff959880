/*
 * Plants a palm at the chosen position: the position constructor rolls random height and
 * orientation, then starts growing.
 */
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.RayTracer;
using UnityEngine;
using Blocksters.Terrain.NPCSpawner;
using Blocksters.MathLib;

public class PalmPlantPlacer : PlantPlacer
{
    protected override void Grow(ref Vector3i placePos)
    {
        PalmPlant plant = new PalmPlant(placePos);
        plant.Start();
    }
}
