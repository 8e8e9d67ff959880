/*
 * Places the equipped block with the last selected face stored in its data.
 */
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.renderer;
using UnityEngine;
public class PipePlacer : Placer
{
    int face;
    public PipePlacer() : base() { }
    protected int selectedFaceRay { get; set; }
    protected override void PlaceBlock(IWorld world, Vector3i placePos, GameObject player)
    {
        PlacePipe(world, placePos);
    }

    private void PlacePipe(IWorld world, Vector3i placePos)
    {
        Block b = TakeEquippedBlock();
        // selFace comes from the latest HitBlocks trace; setFace merges it into the block's
        // existing data byte.
        byte data = RYBUtil.setFace(b.data, selFace);
        b = new Block(b.type, data, b.light);
        world[placePos.X, placePos.Y, placePos.Z] = b;
    }
}
