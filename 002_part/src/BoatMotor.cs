/*
 * Motor for a boat that moves only while swimming and mounted. Input x turns it around world up at
 * rotationSpeed degrees per second, and z pushes it along its forward. Otherwise input is zeroed,
 * jumps are ignored, and the boat destroys itself when its chunk is dropped.
 */
using UnityEngine;
using Blocksters.Terrain.collider;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;

[AddComponentMenu ("Character/Car Motor")]
[RequireComponent (typeof(CharacterController))]
[RequireComponent(typeof(TerrainCharacterController))]
public class BoatMotor : CharacterMotor
{
	public Boat boat;
	public float rotationSpeed = 50;

	public override void SetInputMoveDirection (int input, Vector3 direction)
	{
		if (swimming.swimming && boat.mounted) {
			// At x = 1, a speed of 50 and a frame of 0.02 s, it turns 1 degree this frame.
			float mov = direction.x * rotationSpeed * Time.deltaTime;
			transform.Rotate(0, mov, 0, Space.World);
			base.SetInputMoveDirection(input, transform.forward * direction.z);
		} else {
			base.SetInputMoveDirection(input, Vector3.zero);
		}
	}

	protected override void UpdateFunction (float DT)
	{
		base.UpdateFunction(DT);

		if (!boat.mounted) {
			// Keeps slot 0 at zero every update while no one is aboard.
			base.SetInputMoveDirection(0, Vector3.zero);
		}
	}

	public void OnChunkDropped (Chunk chunk) {
		var pos = transform.position;
		var posV3 = new Vector3i(Mathf.FloorToInt(pos.x), Mathf.FloorToInt(pos.y), Mathf.FloorToInt(pos.z));
		posV3 = posV3.ShiftRight(Chunk.LogSize);
		
		var chunkV3 = chunk.Origin.ShiftRight(Chunk.LogSize);

		if (posV3 == chunkV3) {
			Destroy(gameObject);
		}
	}

	public override void SetInputJump (bool jumping)
	{
	}
}
