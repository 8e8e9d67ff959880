/*
 * Motor for a car that moves only while it can drive and is mounted. Input x turns it around world
 * up at rotationSpeed degrees per second, and z drives it along its forward. Otherwise input is
 * zeroed, jumps are ignored, and the car destroys itself when its chunk is dropped.
 */
using UnityEngine;
using Blocksters.Terrain.collider;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;

[RequireComponent(typeof(TerrainCharacterController))]
[AddComponentMenu ("Character/Car Motor")]
[RequireComponent (typeof (CharacterController))]
public class CarMotor : CharacterMotor
{
	public Car car;
	public float rotationSpeed = 50;

	public override void SetInputMoveDirection (int input, Vector3 direction)
	{
		if (car.canDrive && car.mounted) {
			// At x = -1, a speed of 50 and a frame of 0.02 s, it turns 1 degree left.
			float mov = direction.x * rotationSpeed * Time.deltaTime;
			transform.Rotate(0, mov, 0, Space.World);
			base.SetInputMoveDirection(input, transform.forward* direction.z) ;
		} else {
			base.SetInputMoveDirection(input, Vector3.zero);
		}
	}

	public override void SetInputJump (bool jumping)
	{
		
	}

	protected override void UpdateFunction (float DT)
	{
		base.UpdateFunction(DT);

		if (!car.canDrive || !car.mounted) {
			// Zeroes slot 0 every update whenever the car cannot be driven.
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
}
