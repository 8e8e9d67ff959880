/*
 * Motor for AI creatures that can be ridden. When unmounted it stores raw move input and turns
 * toward lookat each update. When mounted it reads input relative to the creature, zeroes it if
 * the rider's health is dead, and crossfades walk, fly or idle clips. It also records ground hits,
 * starts autojumps against walls and destroys itself when its chunk is dropped.
 */
using UnityEngine;

public class AICharacterMotor : CharacterMotor
{
	public float rotationSpeed = 1;
	/// <summary>
	/// Target rotation, used only while not mounted.
	/// </summary>
	public Quaternion lookat;

	[System.NonSerialized]
	public Health health;
	[System.NonSerialized]
	public Mount mount;

	[System.NonSerialized]
	public new Animation animation;
	[System.NonSerialized]
	public string walkAnimationName;
	[System.NonSerialized]
	public string flyAnimationName;
	[System.NonSerialized]
	public string idleAnimationName;
	[System.NonSerialized]
	public string idleFlyAnimationName;
	[System.NonSerialized]
	public bool flyAlways;

	protected override void UpdateFunction (float DT)
	{
		base.UpdateFunction(DT);

		// With flyAlways set, flying is forced back on every update.
		if (flyAlways && !flying.flying) {
			flying.flying = true;
		}

		if (mount == null || (mount != null && !mount.mounted))
			transform.rotation = Quaternion.Slerp(this.transform.rotation, lookat, rotationSpeed * DT);
	}

	void OnCollisionEnter(Collision collision) {
		Debug.Log("Collided with " + collision.gameObject);
	}

	public void OnChunkDropped (Blocksters.Terrain.chunk.Chunk chunk) {
		var pos = transform.position;
		// Flooring then shifting by LogSize gives chunk coordinates: with a shift of 4, x = 37.5
		// floors to 37 and shifts to 2. The object is destroyed only when these equal the dropped
		// chunk's.
		var posV3 = new Blocksters.MathLib.Vector3i(Mathf.FloorToInt(pos.x), Mathf.FloorToInt(pos.y), Mathf.FloorToInt(pos.z));
		posV3 = posV3.ShiftRight(Blocksters.Terrain.chunk.Chunk.LogSize);

		var chunkV3 = chunk.Origin.ShiftRight(Blocksters.Terrain.chunk.Chunk.LogSize);

		if (posV3 == chunkV3) {
			Destroy(gameObject);
		}
	}

	public override void SetInputMoveDirection (int input, Vector3 direction)
	{
		if (mount != null && mount.mounted) {
			if (health != null && !health.IsDead()) {
				// Input z drives along the creature's forward and x along its right.
				base.SetInputMoveDirection(input, transform.forward * direction.z + transform.right * direction.x);
			} else {
				base.SetInputMoveDirection(input, Vector3.zero);
			}

			// A squared length of at least 0.1 counts as moving.
			if (GetDirection().sqrMagnitude >= 0.1) {
				if (flying.flying) {
					animation.CrossFade(flyAnimationName, 0.3f);
				} else {
					animation.CrossFade(walkAnimationName, 0.3f);
				}
			} else {
				if (flying.flying) {
					animation.CrossFade(idleFlyAnimationName, 0.3f);
				} else {
					animation.CrossFade(idleAnimationName, 0.3f);
				}
			}
			
		} else {
			// Unmounted, the direction is stored straight into the input slot.
			inputMoveDirection[input] = direction;
		}
	}

	public void OnFly (bool v) {
		flying.flying = v;
	}

	public override void OnTerrainColliderHit (Blocksters.Terrain.collider.TerrainColliderHit hit) 
	{
		// While climbing, terrain hits change nothing.
		if (climb.climb) {
			return;
		}
		
		// Only an upward-facing hit counts as ground.
		if (hit.normal.Y > 0) {
			groundNormal = hit.normal;
			movement.hitPoint = hit.point;
			movement.frameVelocity = Vector3.zero;
		}
	
		if (jumping.autojump) {
			Blocksters.MathLib.Vector3i normal = hit.normal;
			// A purely vertical normal is floor or ceiling, not a wall to jump.
			if (normal.X == 0 && normal.Z == 0) {
				return;
			}
			
			Vector3 normalizedDirection = GetDirection();
			normalizedDirection.y = 0;
			float sqrLen = normalizedDirection.sqrMagnitude;
			// Without horizontal movement there is nothing to jump toward.
			if (sqrLen < 0.00001f)
				return;
			normalizedDirection.Normalize();
			
			TerrainLoader terrain = MasterDatabase.instance.terrain;
			
			// Avoid getting stuck in tight terrain.
			if (terrain.world[hit.voxel.X, hit.voxel.Y + 1, hit.voxel.Z] .IsSolid 
			    || hit.voxel.Y > Mathf.FloorToInt(transform.position.y)) {
				return;
			}
			
			// Dot of the movement with the wall normal. Walking straight into a wall gives -1,
			// which falls below the threshold and triggers the autojump.
			float dot = normalizedDirection.x*normal.X+
				normalizedDirection.z*normal.Z;
			
			if (hit.normal.Y == 0 && dot < jumping.autoJumpThreshold) {
				jumping.autojumping = true;
			}
		}
	}	
}
