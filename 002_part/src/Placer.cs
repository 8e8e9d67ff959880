/*
 * A base block placer. It traces a ray through the voxel world to the first diggable block within
 * reach and selects the empty cell beside it. It moves its own renderer there as a selector box,
 * and on a short press writes the equipped block into that cell. Placed records the press and ray,
 * and Placing starts AttemptPlace, which retraces at end of frame and calls PlaceBlock. PlaceBlock
 * guards the player's own space, notifies the player and nearby fences, then calls the overridable
 * overload that subclasses use to shape what is written. The static terrain and isUsing are shared
 * by every placer.
 */
using System.Collections;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using UnityEngine;
using Blocksters.Terrain.renderer;
using Blocksters.Terrain;

public class Placer : MonoBehaviour 
{
	public AudioClip placeSound;
	/// <summary>
	/// Shared by all placers and set in Awake, so it stays null until some placer has woken.
	/// </summary>
	protected static TerrainLoader terrain = null;
	//selected block that the player is pointing the mouse at
    public Vector3i selected { get; protected set; }
	public InventoryCollector collector;
	public	InvEquipment equipment;
    public GameObject handTool;
    public Material selectorMaterial;
    //distance the player can place/remove a block
    public int reach = 10;
    public MouseLook mouse;
    //if highlight is true the selector box will be displayed
    public bool highlight = true;
    //how fast to place a block with button held down
    public float placerate = 0.5f;
    //amount of distance to count a click
    public float touchClickThreshold = 40f;
	
    protected int prevFace { get; set; }
    protected int selFace { get; set; }
    //used to cancel a placement for mobile platforms
    protected bool canPlace = false;
    //time when the mouse button was clicked
    protected float pressStart = 0f;
    //detect if the player is within reach to show a block being placed
    protected float selectorTimer = 0.3f;
    //static bool used for mobile to prevent continuous placing
    public static bool isUsing = false;
    /// <summary>
    /// Ray from the last press or look; AttemptPlace retraces it a frame later.
    /// </summary>
    protected Ray lastRay;
	void Awake()
	{
		terrain = MasterDatabase.instance.terrain;
	}
	
    public virtual void OnEnable()
    {
        // Survival mode replaces the inspector reach with 20.
        if (TerrainLoader.Mode == WorldMode.Survival)
            reach = 20;
        if (handTool != null)
        {
            handTool.SetActiveRecursively(true);
            handTool.SendMessage("Enable",SendMessageOptions.DontRequireReceiver);
        }
        if (selectorMaterial != null)
        {
            selectorMaterial.SetColor("_BreakLevel", new Color(0, 0, 0, 0));
        }
        // Without a controller the selector is off, and HitBlocks then runs only from
        // AttemptPlace.
        if (!ControllerCheck.hasController)
            highlight = false;
        equipment.ItemEquipped += new System.Action<ItemSlot>(ItemEquipped);
    }

    protected virtual void OnDisable()
    {
        // A new delegate with the same target and method compares equal, so this removes the
        // handler added in OnEnable.
        equipment.ItemEquipped -= new System.Action<ItemSlot>(ItemEquipped);
        if (handTool != null)
            handTool.BroadcastMessage("Disable",SendMessageOptions.DontRequireReceiver);
    }

    protected virtual void ItemEquipped(ItemSlot obj)
    {
        
    }

    /// <summary>
    /// Consumes one of the equipped item before building the block; any exception here yields a
    /// BlockTypes.None block instead of propagating.
    /// </summary>
    protected Block TakeEquippedBlock()
    {
        try
        {
            InvGameItem curGi = collector.weapon;
            string name=curGi.baseItem.name;
            byte data = curGi.data;
            collector.Consume();
            Debug.Log("block equipped is " + name + " data " + data);
            return new Block(BlockTypes.GetByName(name), data);
        }
        catch (System.Exception)
        {
            return new Block(BlockTypes.None);
        }
    }


    /// <summary>
    /// Default write: the equipped block, unchanged, into the selected cell.
    /// </summary>
    protected virtual void PlaceBlock(IWorld world, Vector3i placePos, GameObject player)
    {
        Block b = TakeEquippedBlock();

        world[placePos.X, placePos.Y, placePos.Z] = b;
    }

    protected virtual void PlaceBlock()
    {
        // selected is the cell chosen by the latest HitBlocks call.
        Vector3i placePos = selected;
        IWorld world = terrain.world;
        GameObject player = GameObject.FindWithTag("Player");
        AABBCharacterController controller = player.GetComponent<AABBCharacterController>();
        Bounds playerBounds = controller.GetBounds();
        Vector3 playerPos = player.transform.position;
        Vector3 pNormal;
        //this applies to attempting to place close under a ledge
        if (playerBounds.IntersectVoxel(placePos,out pNormal))
        {
            //placing blocks under around a player
            if (Mathf.FloorToInt(playerPos.y) == placePos.Y)
            {
                int pY=placePos.Y+2;
                if (world[placePos.X, pY, placePos.Z].IsSolid)
                    return;
                // offXZ.y holds the z offset; the two-argument Vector3 converts to Vector2 by
                // dropping its zero third component.
                Vector2 offXZ = new Vector3(playerPos.x - (placePos.X + .5f), playerPos.z - (placePos.Z + .5f));
                // radXZ is how far the player's centre can stray from the cell centre before
                // eRadius reaches a neighbouring column. Example: eRadius.x 0.3 gives 0.2, so a
                // centre 0.35 past the cell centre in x sets ax to 1 and also checks column X+1 at
                // pY.
                Vector2 radXZ = new Vector2(.5f - controller.eRadius.x, .5f - controller.eRadius.z);
				int ax = 0;
                if(offXZ.x>radXZ.x)
					ax = 1;
				else if (offXZ.x < -radXZ.x)
					ax = -1;
                if (world[placePos.X + ax, pY, placePos.Z].IsSolid)
                    return;
				int az = 0;
                if(offXZ.y>radXZ.y)
					az = 1;
				else if (offXZ.y < -radXZ.y)
					az = -1;
                if (world[placePos.X, pY, placePos.Z + az].IsSolid)
                    return;
                // The diagonal column matters when the player overhangs on both axes at once.
                if (world[placePos.X + ax, pY, placePos.Z + az].IsSolid)
                    return;
            }
            else
                return;
        }
        // These messages, the sound and the fence refresh all happen before the world write at the
        // end, so a receiver reading the world synchronously does not yet see the new block.
        player.SendMessage("AddjustCurrentExperience", 1);
        player.SendMessage("PlacedBlock", placePos);
        if (handTool != null)
            handTool.BroadcastMessage("PlaceAnim", SendMessageOptions.DontRequireReceiver);
        if(!NGUITools.mute)
            NGUITools.PlaySound(placeSound);
		BlockType bBack=world[placePos.X+1,placePos.Y,placePos.Z].type;
		BlockType bFront=world[placePos.X-1,placePos.Y,placePos.Z].type;
		BlockType bLeft=world[placePos.X,placePos.Y,placePos.Z+1].type;
		BlockType bRight=world[placePos.X,placePos.Y,placePos.Z-1].type;

        //Fence use this search once at placement time
        if (bBack.shape == BlockType.Shape.Model || bFront.shape == BlockType.Shape.Model || bLeft.shape == BlockType.Shape.Model || bRight.shape == BlockType.Shape.Model)
        {
            Debug.Log("Found model block");
            Collider[] colliders = Physics.OverlapSphere(new Vector3(placePos.X + 0.5f, placePos.Y + 0.5f, placePos.Z + 0.5f), 1.0f);
            foreach (Collider hit in colliders)
            {
                if (hit.CompareTag("Fence"))
                {
                    Debug.Log("Found fence");
                    hit.gameObject.transform.parent.gameObject.SendMessage("Refresh", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        // The overload does the actual write; subclasses override it, and the checks above still
        // run first.
        PlaceBlock(world, placePos, player);
    }

    /// <summary>
    /// The first block along the ray that passes this test becomes the target.
    /// </summary>
    protected virtual bool RayCanHit(Block block)
    {
        //if the block is diggable then it can be set
        return block.type.diggable;
    }

    protected virtual Vector3i GetSelected(RayTracer.Hit hit)
    {
        // The selection is the cell next to the hit block across the hit face, where a new block
        // would go.
        Vector3i normal = BlockFace.normal[hit.face];
        return new Vector3i(hit.x + normal.X, hit.y + normal.Y, hit.z + normal.Z);
    }

    //determine if the ray should continue through the block
    protected virtual bool ContinueRay(Block block)
    {
        // Base placers never end the ray early; returning false stops the trace and hides the
        // selector.
        return true;
    }

    protected virtual void HitBlocks(Vector3 pos, Vector3 dir)
    {
        IWorld world = terrain.world;
        foreach (RayTracer.Hit hit in RayTracer.trace(pos, dir))
        {
            //enforce reach
            double dx = hit.x + 0.5 - pos.x;
            double dy = hit.y + 0.5 - pos.y;
            double dz = hit.z + 0.5 - pos.z;
            double dis = dx * dx + dy * dy + dz * dz;
            if (dis > reach * reach)
            {
                // Out of reach: hide the selector and forbid placing.
                if (renderer != null)
                    renderer.enabled = false;
                canPlace = false;
                break;
            }

            Block block = world[hit.x, hit.y, hit.z];
            
            if (!ContinueRay(block))
            {
                if (renderer != null)
                    renderer.enabled = false;
                canPlace = false;
                break;
            }
            {
                if (RayCanHit(block))
                {
                    Vector3i newSel = GetSelected(hit);

                    selFace = hit.face;
                    prevFace = hit.prevFace;
                    //no turning back if box is enabled
                    if (renderer != null && renderer.enabled)
                    {
                        // If the visible selector already marks this cell, it is only re-centred
                        // and the trace stops, leaving canPlace as it was.
                        if (selected.X == newSel.X)
                        {
                            if (selected.Y == newSel.Y)
                            {
                                if (selected.Z == newSel.Z)
                                {
                                    transform.position = new Vector3(selected.X + 0.5f, selected.Y + 0.5f, selected.Z + 0.5f);
                                    break;
                                }
                            }

                        }
                    }

                    selected = newSel;
                    transform.position = new Vector3(selected.X+0.5f, selected.Y+ 0.5f, selected.Z+0.5f);

                    if (renderer != null)
                        renderer.enabled = true;
                    // A new selection enables placing; if the trace finds no block, selected and
                    // canPlace keep their previous values.
                    canPlace = true;
                    break;
                }
            }
        }
    }

	protected virtual void Pressed(Ray ray)
	{
		Placed(ray);
		return;
	}

    protected void Placed(Ray ray)
    {
        isUsing = false;
        // AttemptPlace measures the press length from this time against selectorTimer.
        pressStart = Time.time;
        if (highlight)
            HitBlocks(ray.origin, ray.direction);
        lastRay = ray;
    }

    protected virtual void Placing()
    {
		UICamera.MouseOrTouch curTouch = UICamera.currentTouch;
		if(curTouch!=null)
		{
			// A touch that has moved at least the UI drag threshold counts as a drag and places
			// nothing; both sides are squared, so no square root is needed.
			if(curTouch.totalDelta.SqrMagnitude()>=UICamera.current.touchDragThreshold*UICamera.current.touchDragThreshold)
				return;
		}
        StartCoroutine(AttemptPlace());
    }

    protected virtual void Releasing()
    {
        // A release triggers Placing only while touches are active.
        if (Input.touchCount > 0)
            Placing();
    }

    protected virtual IEnumerator AttemptPlace()
    {
        // Waits until the end of the current frame before reading isUsing and retracing.
        yield return new WaitForEndOfFrame();
        if (!isUsing)
        {
            // A press longer than selectorTimer places nothing: pressed at 2.0 and checked at 2.4
            // gives 0.4 > 0.3. This yield break also skips the selector hide and the isUsing reset
            // below.
            if (Time.time - pressStart > selectorTimer)
                yield break;
            HitBlocks(lastRay.origin, lastRay.direction);
            // && binds tighter than ||, so this places when canPlace is set or the selector
            // renderer is visible.
            if (canPlace || renderer != null && renderer.enabled)
                PlaceBlock();
        }
        if (renderer != null)
            renderer.enabled = false;

        isUsing = false;
    }

    void Looking(Ray ray)
    {
        // While highlighting, keeps lastRay and the selector following the view.
        if (highlight)
        {
            lastRay = ray;
            HitBlocks(ray.origin, ray.direction);
        }
    }
}
