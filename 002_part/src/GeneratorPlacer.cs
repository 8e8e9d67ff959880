/*
 * Places a generator block and makes nearby pipes refresh. While enabled, it also shows the
 * equipped item as a block in the hand tool. The placed block keeps the equipped type and light,
 * but its data is reset to 0.
 */
using UnityEngine;
using Blocksters.MathLib;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.renderer;

public class GeneratorPlacer : Placer {

    protected int selectedFaceRay { get; set; }

    public override void OnEnable() {
        base.OnEnable();

        //display the equipped block in the hand tool
        if (handTool != null) {
            InvGameItem item = equipment.GetItem(InvBaseItem.Slot.Weapon);
            Block tblock = new Block(BlockTypes.GetByName(item.baseItem.name), item.data);
            handTool.BroadcastMessage("SelectBlock", tblock, SendMessageOptions.DontRequireReceiver);
        }
    }
    
    private int face = 0;


    protected override void PlaceBlock(IWorld world, Vector3i placePos, GameObject player) {
        PlaceGenerator(world, placePos);
    }


    void PlaceGenerator(IWorld world, Vector3i placePos) {

        Block block = TakeEquippedBlock();
        block = new Block(block.type, (byte)0, block.light);
        world[placePos.X, placePos.Y, placePos.Z] = block;

        // Any collider tagged PipeConnector within one block of the new block's center triggers
        // Refresh on the Pipe of its parent transform. That parent is expected to carry a Pipe
        // component.
        var hitColliders = Physics.OverlapSphere(new Vector3(placePos.X+0.5f,placePos.Y+0.5f,placePos.Z+0.5f), 1.0f);
        
        foreach(Collider c in hitColliders){
            

            if( c.CompareTag("PipeConnector")){
                c.gameObject.transform.parent.GetComponent<Pipe>().Refresh();
                
            }
        }
    }
}
