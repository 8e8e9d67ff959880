/*
 * Starts a new jungle tree growing at each placement position.
 */
using UnityEngine;

using Blocksters.MathLib;

public class JungleTreePlantPlacer : PlantPlacer
{
	protected override void Grow(ref Vector3i placePos)
	{
		var tree = new JungleTreePlant(placePos);
		tree.Start();
	}
}
