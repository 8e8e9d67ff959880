/*
 * Places the bed block through BlockPlacer, then registers a Bed with a localized name numbered by
 * how many beds the world already has, and shows that name.
 */
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;

using UnityEngine;

public class BedPlacer : BlockPlacer
{
    public BedLocator bedLocator;

    protected override void PlaceBlock(IWorld world, Blocksters.MathLib.Vector3i placePos, GameObject player)
    {
        base.PlaceBlock(world, placePos, player);

        var beds = world.GetBeds();
        // With two beds already registered, the new one gets number 3.
        var nr = beds.Count + 1;

        var bed = new Bed(placePos, T.ItemNames("Bed") + " " + nr);

        world.AddBed(bed);
        bedLocator.ShowBedName(bed);
    }
}
