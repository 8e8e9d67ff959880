/*
 * Places an acacia plant at the chosen position and starts it growing.
 */
using Blocksters.MathLib;

public class AcaciaPlantPlacer : PlantPlacer
{
	protected override void Grow(ref Vector3i placePos)
	{
		AcaciaPlant plant = new AcaciaPlant(placePos);
		plant.Start();
	}
}
