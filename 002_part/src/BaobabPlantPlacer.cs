/*
 * Turns a placement position into a BaobabPlant and starts its timed growth.
 */
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using UnityEngine;

public class BaobabPlantPlacer : PlantPlacer {

	/// <summary>
	/// Each call starts a separate plant at placePos.
	/// </summary>
	protected override void Grow (ref Vector3i placePos) {
		BaobabPlant baobab = new BaobabPlant(placePos);
		baobab.Start();
	}
}
