/*
 * Bobs the object's local position around initialLocalPos on sine curves and can spin it. The x
 * sway runs at half the y frequency with its own phase offset. When howerFromStart is false,
 * percentage is 1 while motor.grounded and 0 otherwise, so the item holds initialLocalPos while
 * airborne. Spinning happens only at full bob.
 */
using UnityEngine;
using Blocksters.Terrain.chunk;

public class LootHowering : MonoBehaviour
{
	public bool enableRotating;
	public Vector2 bobDistance = new Vector2 (0.2f, 0.3f);
	public float bobSpeed = 1f;
	public float rotationAmount = 50f;
	public bool howerFromStart = true;	
	private float percentage = 0f;
	
	public Vector3 initialLocalPos;
	
	public ItemMotor motor;
	
	private Transform t;
		
	private void Awake()
	{
		t = transform;
	}
	
	void Update ()
	{
		if (howerFromStart) {
			percentage = 1f;
		} else {
			if (motor.grounded) {
				percentage = 1f;
			}
			
			if (!motor.grounded) {
				percentage = 0f;
			}
		}
		
		var x_bop = initialLocalPos.x + bobDistance.x * Mathf.Sin (Time.time * bobSpeed + 1.5707964f);
		// A linear blend between rest and bob: 0 gives initialLocalPos and 1 gives the full sway.
		var x = initialLocalPos.x * (1 - percentage) + x_bop * percentage;		
		
		var y_bop = initialLocalPos.y + bobDistance.y * Mathf.Sin (Time.time * 2f * bobSpeed);
		var y = initialLocalPos.y * (1 - percentage) + y_bop * percentage;
		
		// Apply the x and y values to our local position
		t.localPosition = new Vector3 (x, y, t.localPosition.z);
		
		// rotate it automatic
		if (percentage == 1f && enableRotating) {
			transform.Rotate (0, rotationAmount * Time.deltaTime, 0);
		}
	}
}
