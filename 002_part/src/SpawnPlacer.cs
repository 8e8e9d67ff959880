/*
 * A placer that summons the Summoner's creature instead of putting a block down. AttemptPlace
 * targets a selected block cell when one is hit; otherwise it uses a point at reach along the last
 * ray from the player. PlaceBlock refuses cells that clash with the player's own bounds. Spawn
 * coroutines run on MasterDatabase.instance rather than on this component.
 */
using System.Collections;
using UnityEngine;

using Blocksters.MathLib;
using Blocksters.Terrain.chunk;

public class SpawnPlacer : Placer {
	public Summoner summoner;
	
	public override void OnEnable() {
		base.OnEnable();
		if (summoner == null) summoner = GetComponent<Summoner>();
	}
	
	/// <summary>
	/// Releasing goes through Placing so the same spawn guards apply to both.
	/// </summary>
	protected override void Releasing() {
		Placing();
	}
	
	protected override void Placing() {
		if (Summoner.isSpawning)
			return; // can only spawn one at a time
		
		if (summoner.prefab != null)
			return; // don't spawn prefabs
		
		if (summoner.canRevive)
			return;
		
		base.Placing();
	}
	
	IEnumerator Unsummon() {
		yield return new WaitForEndOfFrame();
		if (!isUsing && !summoner.isDead)
			summoner.UseButton();
	}
	
	protected override IEnumerator AttemptPlace() {
		yield return new WaitForEndOfFrame();
		
		if (!isUsing) {
			// A press held longer than selectorTimer spawns nothing.
			if (Time.time - pressStart > selectorTimer) {
				yield break;
			}
			
			if (!Place()) {
				Transform player = GameObject.FindWithTag("Player").transform;
				Vector3 pos = player.position + lastRay.direction * reach;
				
				// If the free-air point is inside a solid cell, reach grows by one for a second
				// Place try and is restored straight after, so the change never outlives this
				// call.
				if (terrain.world[Mathf.FloorToInt(pos.x), Mathf.FloorToInt(pos.y), Mathf.FloorToInt(pos.z)].IsSolid) {
					++reach;
					if (!Place())
						Spawn(pos, player.rotation);
					--reach;
				} else {
					Spawn(pos, player.rotation);
				}
			}
		}
		
		if(renderer != null)
			renderer.enabled = false;
		
		isUsing = false;
	}
	
	bool Place() {
		HitBlocks(lastRay.origin, lastRay.direction);
		
		// An enabled selector renderer counts as a valid target even when canPlace is false.
		if (canPlace || (renderer != null && renderer.enabled)) {
			PlaceBlock();
			return true;
		}
		return false;
	}
	
	void Spawn(Vector3 pos, Quaternion rot) {
		// Raises the spawn to 1.5 above the floor of the given height, so y 7.8 becomes 8.5.
		MasterDatabase.instance.StartCoroutine(summoner.Spawn(new Vector3(pos.x, Mathf.Floor(pos.y) + 1.5f, pos.z), rot));
	}
	
	protected override void PlaceBlock() {
		Vector3i selectorPos = selected;
		IWorld world = terrain.world;

		GameObject player = GameObject.FindWithTag("Player");

		AABBCharacterController controller = player.GetComponent<AABBCharacterController>();
		Bounds playerBounds = controller.GetBounds();
		Vector3 playerPos = player.transform.position;
		
		Vector3 intersection;
		
		// Overlap with the player is allowed only when the player's feet are in the selected
		// layer. The cells two above it must also be non-solid in every column the player's box
		// reaches into.
		if (playerBounds.IntersectVoxel(selectorPos, out intersection)) {
			if (Mathf.FloorToInt(playerPos.y) == selectorPos.Y) {
				int y = selectorPos.Y + 2;
				if (world[selectorPos.X, y, selectorPos.Z].IsSolid)
					return;
				
				// Built from a Vector3 and narrowed to Vector2, so .y here holds the player's z
				// offset from the voxel centre.
				Vector2 posInVoxel = new Vector3(playerPos.x - (selectorPos.X + 0.5f), playerPos.z - (selectorPos.Z + 0.5f));
				Vector2 offsetInVoxel = new Vector2(0.5f - controller.eRadius.x, 0.5f - controller.eRadius.z);
				
				int xDir = 0;
				// xDir picks the neighbouring column the player overhangs: with eRadius.x 0.3 the
				// threshold is 0.2, so an offset of 0.25 gives xDir 1.
				if (posInVoxel.x > offsetInVoxel.x) {
					xDir = 1;
				} else if (posInVoxel.x < -offsetInVoxel.x) {
					xDir = -1;
				}

				if (world[selectorPos.X + xDir, y, selectorPos.Z].IsSolid)
					return;
				
				int yDir = 0;
				if (posInVoxel.y > offsetInVoxel.y) {
					yDir = 1;
				} else if (posInVoxel.y < -offsetInVoxel.y) {
					yDir = -1;
				}

				if (world[selectorPos.X, y, selectorPos.Z + yDir].IsSolid)
					return;

				if (world[selectorPos.X + xDir, y, selectorPos.Z + yDir].IsSolid)
					return;
			} else {
				return;
			}
		}
		
		if(handTool != null) {
			handTool.BroadcastMessage("PlaceAnim", SendMessageOptions.DontRequireReceiver);
		}
		
		MasterDatabase.instance.StartCoroutine(summoner.Spawn(new Vector3(selectorPos.X + 0.5f, selectorPos.Y + 0.5f, selectorPos.Z + 0.5f), player.transform.rotation));
	}
}
