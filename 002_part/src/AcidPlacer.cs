/*
 * A bucket placer that also spawns an object carrying Acid on the placed cell, which makes the
 * placed block fall and spread.
 */
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using UnityEngine;

public class AcidPlacer : BucketPlacer
{
    public float acidSpeed = 2;

    protected override void PlaceBlock(IWorld world, Vector3i placePos, GameObject player)
    {
        collector.Consume();
        var block = new Block(BlockTypes.GetByName(blocktype));
        world[placePos.X, placePos.Y, placePos.Z] = block;
        var acid = new GameObject("Acid");
        acid.transform.position = new Vector3(placePos.X, placePos.Y, placePos.Z);
        acid.AddComponent<Acid>();
        // acidSpeed is set right after AddComponent; Acid reads it only inside AcidAction, which
        // starts later.
        var acidscript = acid.GetComponent<Acid>();
        acidscript.acidSpeed = acidSpeed;
        
        CollectBucket(placePos);
    }
}
