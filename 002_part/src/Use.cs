/*
 * Turns a short tap into a use action. Pressed records the time and ray. Releasing rejects drags
 * and presses over one second, then picks between the physics object hit on hitLayers and the
 * first diggable block along the ray. Blocks go to UseBlock.instance and objects get an OnClick
 * message, and both paths record the use in Placer.isUsing.
 */
using Blocksters.MathLib;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using UnityEngine;

public class Use : MonoBehaviour {
	public TerrainLoader terrain;
	public bool onlyLeftClick = false;
	
	private float pressStart;
	protected Ray pressRay;
	
	public int reach = 10;
	
	/// <summary>
	/// Bits for layers 20 and 29.
	/// </summary>
	public LayerMask hitLayers = (1 << 20) | (1 << 29);
	
	protected virtual void Pressed(Ray ray) {
		Placer.isUsing = false;
		pressStart = Time.time;
		pressRay = ray;
		if (terrain == null) terrain = MasterDatabase.instance.terrain;
	}
	
	protected virtual void Releasing() {
		if (UICamera.currentTouch != null) {
			// Compares the squared drag distance with the squared threshold, which avoids a square
			// root.
			if (UICamera.currentTouch.totalDelta.SqrMagnitude() >= UICamera.current.touchDragThreshold * UICamera.current.touchDragThreshold)
				return; // this was a dragging action
		}
		
		if (Time.time - pressStart > 1f) {
			return; // long press or drag
		}
		
		RaycastHit info;
		if (Physics.Raycast(pressRay, out info, reach, hitLayers)) {
			// check if hit an object between the terrain
			if (terrain.RayCastForSolid(pressRay.origin, info.point)) {
				ActivateBlock();
			} else {
				ActivateObject(info.collider.gameObject);
			}
		} else {
			ActivateBlock();
		}
	}
	
	protected void ActivateBlock() {
		BlockHit block = HitBlocks(pressRay.origin, pressRay.direction);
		if (block != null)
			UseBlock.instance.Use(block);
	}
	
	protected virtual void ActivateObject(GameObject go) {
		Placer.isUsing = true;
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
	
	protected BlockHit HitBlocks(Vector3 pos, Vector3 dir) {
		IWorld world = terrain.world;
		
		foreach (var hit in RayTracer.trace(pos, dir)) {
			// test reach
			double dx = (hit.x + 0.5) - pos.x;
			double dy = (hit.y + 0.5) - pos.y;
			double dz = (hit.z + 0.5) - pos.z;
			double distance = dx * dx + dy * dy + dz * dz;
			
			if (distance > reach * reach)
				return null;
			
			// Returns the first diggable cell; non-diggable cells are passed through.
			if (world[hit.x, hit.y, hit.z].type.diggable) {
				Block block = world[hit.x, hit.y, hit.z];
				Vector3i coord = new Vector3i(hit.x, hit.y, hit.z);
				
				return new BlockHit(block, coord);
			}
		}
		return null;
	}
}
