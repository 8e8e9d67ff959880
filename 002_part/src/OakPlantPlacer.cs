/*
 * Starts a new oak growing at each placement position.
 */
using UnityEngine;

using Blocksters.MathLib;

public class OakPlantPlacer : PlantPlacer
{
	protected override void Grow(ref Vector3i placePos)
	{
		var oak = new OakPlant(placePos);
		oak.Start();
	}
}
