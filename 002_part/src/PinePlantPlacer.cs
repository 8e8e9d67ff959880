/*
 * Plants a pine at the chosen position; the new plant gets a random height and starts growing at
 * once.
 */
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.RayTracer;
using UnityEngine;
using Blocksters.Terrain.NPCSpawner;
using Blocksters.MathLib;

public class PinePlantPlacer : PlantPlacer
{
    protected override void Grow(ref Vector3i placePos)
    {
        PinePlant plant = new PinePlant(placePos);
        plant.Start();
    }
}
