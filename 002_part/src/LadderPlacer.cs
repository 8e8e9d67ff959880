/*
 * Aims and places ladders. HitBlocks traces the view ray, moves the preview and stores in face the
 * side the ladder attaches to. PlaceLadder later writes that face into the equipped block's data.
 * Because face is shared state, HitBlocks must run before placement. Hit faces 2 to 5 are used
 * directly, while for faces 0 and 1 the ray's previous face is used instead.
 */
using UnityEngine;
using Blocksters.MathLib;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.renderer;

public class LadderPlacer : Placer {

    protected int selectedFaceRay { get; set; }

    protected override void PlaceBlock(IWorld world, Vector3i placePos, GameObject player) {
        PlaceLadder(world, placePos);
    }
    private int face = 0;
    void PlaceLadder(IWorld world, Vector3i placePos) {
        Block block = TakeEquippedBlock();
        byte data = block.data;
        data = RYBUtil.setFace(data, face);
        block = new Block(block.type, data, block.light);
        world[placePos.X, placePos.Y, placePos.Z] = block;
    }

    protected override void HitBlocks(Vector3 pos, Vector3 dir) {

        IWorld world = terrain.world;
        foreach (RayTracer.Hit hit in RayTracer.trace(pos, dir)) {
            double deltaX = (hit.x + 0.5) - pos.x;
            double deltaY = (hit.y + 0.5) - pos.y;
            double deltaZ = (hit.z + 0.5) - pos.z;
            // Reach is checked against the squared distance to the hit block's center. With reach
            // 5, a squared distance above 25 hides the preview and stops the trace.
            double distSquared = deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ;
            if (distSquared > reach * reach){
                renderer.enabled=false;
                return;
            }
            else {
                if (RayCanHit(world[hit.x, hit.y, hit.z])) {
                    prevFace = hit.prevFace;                   
                    selectedFaceRay = hit.face;                    
                    BlockType type = world[hit.x, hit.y, hit.z].type;
                    
                    face = selectedFaceRay;
                    
                    // Aiming at a side face of an existing Ladder hides the preview.
                    if(face == 4 || face == 3 || face == 2|| face == 5){
                        face = selectedFaceRay;
                        if (type.name == "Ladder") {
                            renderer.enabled=false;
                            return;
                        }
                    }
                    else
                    {
                         face = prevFace;
                    }
                    
                    Vector3i direction = BlockFace.normal[hit.face];
                    Vector3i voxelpos = new Vector3i(hit.x + direction.X, hit.y + direction.Y, hit.z + direction.Z);
                    // When the target voxel is unchanged and the preview is already shown, only
                    // the preview position is updated.
                    if (selected.X == voxelpos.X && selected.Y == voxelpos.Y && selected.Z == voxelpos.Z && renderer.enabled==true) {
                        
                        // For faces 0 and 1, the preview sits at the empty target voxel's center.
                        // For side faces it sits at the hit block's center.
                        if( selectedFaceRay == 0 || selectedFaceRay == 1)
                            transform.position = new Vector3(selected.X + 0.5f, selected.Y + 0.5f, selected.Z + 0.5f);
                        else
                            transform.position = new Vector3(hit.x + 0.5f, hit.y + 0.5f, hit.z + 0.5f);

                        return;
                    }
                    selected = voxelpos;
                    
                     if( selectedFaceRay == 0 || selectedFaceRay == 1)
                        transform.position = new Vector3(selected.X + 0.5f, selected.Y + 0.5f, selected.Z + 0.5f);
                     else
                         transform.position = new Vector3(hit.x + 0.5f, hit.y + 0.5f, hit.z + 0.5f);

                    renderer.enabled=true;
                    return;
                }
            }
        }
    }
}
