using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using UnityEngine;

public class CactusPlantPlacer : PlantPlacer {

	protected override void Grow (ref Vector3i placePos) {
		CactusPlant cactus = new CactusPlant(placePos);
		cactus.Start();
	}
}
