/*
 * Places the equipped block with the ray's previous face stored in its data through
 * RYBUtil.setFace. Faces 0 and 1 are replaced with 4, so the stored face is never 0 or 1.
 */
using UnityEngine;
using Blocksters.MathLib;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.renderer;

public class OrientedPlacer : Placer {

    protected override void PlaceBlock(IWorld world, Vector3i placePos, GameObject player) {

        Block block = TakeEquippedBlock();

        int face = prevFace;
        if (face == 0 || face == 1)
            face = 4;

        byte data = block.data;
        data = RYBUtil.setFace(data, face);
        block = new Block(block.type, data, block.light);
        world[placePos.X, placePos.Y, placePos.Z] = block;
    }
}
