/*
 * Turns a placement position into a new JungleBushPlant and starts its timed growth.
 */
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using UnityEngine;

public class JungleBushPlantPlacer : PlantPlacer {

	protected override void Grow (ref Vector3i placePos) {
		JungleBushPlant jungle = new JungleBushPlant(placePos);
		jungle.Start();
	}
}
