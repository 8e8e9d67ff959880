/*
 * Paints an existing block with the colour data of the equipped item rather than placing a new
 * one. OnEnable replaces the base setup, subscribes to equipment changes and tints brushMaterial
 * from the item's data. HitBlocks runs its own ray trace to put the selector on the first diggable
 * block within reach. PlaceBlock then checks that the player's body allows the action, that the
 * target is a cube or ramp whose item is an RYB colour, and rewrites the block with the new data.
 */
using System.Linq;

using Blocksters.MathLib;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.renderer;

using UnityEngine;

using RayTracer = Blocksters.MathLib.RayTracer;

public class Brush : Placer
{
    public Material brushMaterial;

    private string blockName;
    private InvGameItem item;

    public override void OnEnable()
    {
        // In survival mode the brush reach is fixed at 20.
        if (TerrainLoader.Mode == WorldMode.Survival)
        {
            reach = 20;
        }
        
        if (handTool != null)
        {
            handTool.SetActiveRecursively(true);
            handTool.SendMessage("Enable", SendMessageOptions.DontRequireReceiver);
        }

        if (selectorMaterial != null)
        {
            selectorMaterial.SetColor("_BreakLevel", new Color(0, 0, 0, 0));
        }

        if (!ControllerCheck.hasController)
        {
            highlight = false;
        }

        // Subscribing here keeps the brush colour in step with whatever gets equipped later.
        equipment.ItemEquipped += ItemEquipped;
        
        SetBrushColor();
    }

    protected override void ItemEquipped(ItemSlot obj)
    {
        SetBrushColor();
    }

    private void SetBrushColor()
    {
        item = equipment.GetItem(InvBaseItem.Slot.Weapon);
        
        // With nothing equipped, the material keeps its previous colour and item stays null, which
        // blocks painting.
        if (item != null)
        {
            brushMaterial.SetColor("_Color", RYBUtil.ToColor(item.data));
        }
        
    }
	protected override void PlaceBlock()
	{
		var selVec = selected;
		var world = terrain.world;

		var player = GameObject.FindWithTag("Player");
		var characterController = player.GetComponent<AABBCharacterController>();
		var playerBounds = characterController.GetBounds();
		Vector3 pos = player.transform.position;

		Vector3 int_p;
		var intersects = playerBounds.IntersectVoxel(selVec, out int_p);

		// If the player overlaps the target cell, painting is allowed only when they stand at that
		// cell's level and the cells two above, in every column their body reaches into, are not
		// solid.
		if (intersects) // player intersects selected block
		{

			if (Mathf.FloorToInt(pos.y) == selVec.Y)  // entered from the side
			{
				var y_uB = selVec.Y + 2;  // upper bound for player

				if (world[selVec.X, y_uB, selVec.Z].IsSolid) return;

				// posXZ is the player's offset from the cell centre; maxLimXZ is how far that
				// offset can go before the body, with its radius, crosses into a neighbouring
				// column.
				var posXZ = (Vector2)new Vector3(pos.x - (selVec.X + 0.5f), pos.z - (selVec.Z + 0.5f));
				var maxLimXZ = new Vector2(0.5f - characterController.eRadius.x, 0.5f - characterController.eRadius.z);

				var off_x = 0;
				// Example: with radius 0.3 the limit is 0.2, so an x offset of 0.35 gives off_x =
				// 1 and the column at X+1 is checked too.
				if (posXZ.x > maxLimXZ.x) off_x = 1;
				else if (posXZ.x < -maxLimXZ.x) off_x = -1;

				if (world[selVec.X + off_x, y_uB, selVec.Z].IsSolid) return;

				var off_z = 0;
				if (posXZ.y > maxLimXZ.y) off_z = 1;
				else if (posXZ.y < -maxLimXZ.y) off_z = -1;

				if (world[selVec.X, y_uB, selVec.Z + off_z].IsSolid) return;

				if (world[selVec.X + off_x, y_uB, selVec.Z + off_z].IsSolid) return;
			}
			else return;  // player can't move to that position
		}
		if (item == null) return;
		var paintdata = item.data;

		var bl = (Block)world[selVec.X, selVec.Y, selVec.Z];
		var type = BlockTypes.GetByName(bl.type.name);  // selected Block's Type
		// The block's type name is mapped to its inventory item, which tells whether it is an RYB
		// or RYBLight colour block.
		var color = new InvGameItem(InvDatabase.FindItemID(InvDatabase.FindByName(bl.type.name))); // selected Block -> Color

		// check color gem whether is RYB or RYBLight
		if (type.shape == BlockType.Shape.Cube || type.shape == BlockType.Shape.Ramp)
		{
			// Repainting with the same data, or painting spawner blocks, does nothing and uses up
			// no item.
			if (paintdata != bl.data && !bl.type.spawner)
			{
				if (color.isRYB || color.isRYBLight)
				{
					player.SendMessage("AddjustCurrentExperience", 1);
					player.SendMessage("PlacedBlock", selVec);
					if (handTool != null) handTool.BroadcastMessage("PlaceAnim", SendMessageOptions.DontRequireReceiver);
					if (!NGUITools.mute) NGUITools.PlaySound(placeSound);
					// The type is kept and only the data changes, and one unit of the equipped
					// item is consumed.
					var newblock = new Block(type, paintdata);
					world[selVec.X, selVec.Y, selVec.Z] = newblock;
					collector.Consume();
				}
			}
		}
	}

	/// <summary>
	/// HitBlocks calls this method, so only diggable blocks can be selected by the brush.
	/// </summary>
	protected virtual bool RayCanHit(Block block)
    {
        return block.type.diggable;
    }

    protected override void HitBlocks(Vector3 pos, Vector3 dir)
    {
        IWorld world = Placer.terrain.world;
        foreach (RayTracer.Hit hit in RayTracer.trace(pos, dir))
        {
            double dx = hit.x + 0.5 - pos.x;
            double dy = hit.y + 0.5 - pos.y;
            double dz = hit.z + 0.5 - pos.z;
            double distanceSquared = dx * dx + dy * dy + dz * dz;
            // Reach is measured from the ray origin to the cell centre and compared squared, which
            // avoids a square root.
            if (distanceSquared > reach * reach)
            {
                base.renderer.enabled = false;
                return;
            }
            Block block = world[hit.x, hit.y, hit.z];
            // A block that the ray cannot pass hides the selector and ends the trace.
            if (!this.ContinueRay(block))
            {
                if (base.renderer != null)
                {
                    base.renderer.enabled = false;
                }
                return;
            }
            if (this.RayCanHit(block))
            {
                // If the same cell is still selected and shown, only its position is refreshed.
                if (this.selected.X == hit.x && this.selected.Y == hit.y && this.selected.Z == hit.z && base.renderer.enabled)
                {
                    base.transform.position = new Vector3((float)hit.x + 0.5f, (float)hit.y + 0.5f, (float)hit.z + 0.5f);
                    return;
                }
                this.selected = new Vector3i(hit.x, hit.y, hit.z);
                base.transform.position = new Vector3((float)hit.x + 0.5f, (float)hit.y + 0.5f, (float)hit.z + 0.5f);
                base.renderer.enabled = true;
                return;
            }
        }
    }
}
