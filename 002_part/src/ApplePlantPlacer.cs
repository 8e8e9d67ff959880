/*
 * Places an apple plant at the chosen position and starts it growing.
 */
using Blocksters.MathLib;

public class ApplePlantPlacer : PlantPlacer
{
	protected override void Grow(ref Vector3i placePos)
	{
		ApplePlant plant = new ApplePlant(placePos);
		plant.Start();
	}
}
