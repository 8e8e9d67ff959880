/*
 * Turns a placement position into a new BirchPlant and starts its timed growth.
 */
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using UnityEngine;

public class BirchPlantPlacer : PlantPlacer {

	protected override void Grow (ref Vector3i placePos) {
		BirchPlant birch = new BirchPlant(placePos);
		birch.Start();
	}
}
