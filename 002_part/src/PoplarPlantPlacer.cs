/*
 * Plants a poplar at the chosen position; the new plant gets a random height and starts growing at
 * once.
 */
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.RayTracer;
using UnityEngine;
using Blocksters.Terrain.NPCSpawner;
using Blocksters.MathLib;

public class PoplarPlantPlacer : PlantPlacer
{
    protected override void Grow(ref Vector3i placePos)
    {
        PoplarPlant plant = new PoplarPlant(placePos);
        plant.Start();
    }
}
