/*
 * Plants a spruce at the chosen position; the new plant gets a random height and starts growing at
 * once.
 */
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.RayTracer;
using UnityEngine;
using Blocksters.Terrain.NPCSpawner;
using Blocksters.MathLib;

public class SprucePlantPlacer : PlantPlacer
{
    protected override void Grow(ref Vector3i placePos)
    {
        SprucePlant plant = new SprucePlant(placePos);
        plant.Start();
    }
}
