/*
 * Moves a dropped item each frame under gravity, drag and collision through its AABB controller,
 * and stops it for good once it settles.
 */
using UnityEngine;
using Blocksters.Terrain;

[RequireComponent (typeof (AABBCharacterController))]
[AddComponentMenu("Physics/Item Motor")]
public class ItemMotor : MonoBehaviour {
	private const float BASE_FPS = 60.0f;
	public TerrainLoader terrainLoader;
	public float gravity = 9.8f;
	public float waterGravity = -2.0f;
	public Vector3 velocity = Vector3.zero;
	public float stickyVelocity;
	public float groundFriction = 0.1f;
	public float waterFriction = 0.3f;
	public float airFriction = 0.001f;
	public float elasticity = 0.5f;
	public bool grounded;

	private Transform tr;
	private AABBCharacterController controller;

	void Start () {
		tr = transform;
		controller = GetComponent<AABBCharacterController>();
		if(terrainLoader == null) {
			GameObject T = GameObject.FindGameObjectWithTag("Terrain");
			terrainLoader = T.GetComponent<TerrainLoader>();
		}
	}
	
	void Update () {
		
		if (!controller.enabled || Inventory.isPaused) { 
			return;
		}
		
		Blocksters.Terrain.chunk.Block characterBlock = terrainLoader.world[Mathf.FloorToInt(tr.position.x),
		                                                                    Mathf.FloorToInt(tr.position.y),
		                                                                    Mathf.FloorToInt(tr.position.z)];

		bool inWater = characterBlock.IsLiquid;
		
		// Follow gravity while not in water, and recalculate velocity due to gravity
		float currGravity = inWater ? waterGravity : gravity;
		// With waterGravity at -2, the item gains 2 units/s of upward speed per second in liquid,
		// so it floats.
		velocity += Vector3.up * (-currGravity) * Time.deltaTime;
		
		Vector3 preMove = tr.position;
		
		CollisionFlags collisions = controller.Move( velocity * Time.deltaTime );
		
		Vector3 position = tr.position;
		
		// If we encountered collision, velocity will change via friction, and therefore we should re-calculate it
		velocity = (position - preMove) / Time.deltaTime;
		Vector3 dragAccel = Vector3.zero;
		
		grounded = false;


		if (inWater) {
			// Drag scales with BASE_FPS * deltaTime, so at 60 fps the factor is 1 and airFriction
			// 0.001 removes 0.1% of velocity per frame.
			dragAccel += (-velocity) * waterFriction * (BASE_FPS * Time.deltaTime);
		} else {
			dragAccel += (-velocity) * airFriction * (BASE_FPS * Time.deltaTime);
		}
		
		if (collisions != CollisionFlags.None) {
			// Squared speeds are compared, so stickyVelocity 0.5 stops anything slower than 0.5
			// units/s; a groundFriction of 1 or more stops it on any contact, disabling both
			// controller and motor.
			float currSpeed = velocity.sqrMagnitude;
			float stickySpeed = (stickyVelocity * stickyVelocity);
			
			// bouncing a very small amount is not so fun, so let's just glue 'em
			if (groundFriction >= 1.0f || ((currSpeed < stickySpeed) && (stickySpeed > 0))) {
				velocity = Vector3.zero;
				controller.enabled = false;
				enabled = false;
				return;
			}
			
			// Floor and ceiling contacts only damp horizontal motion; a side hit damps all three
			// axes.
			if ((collisions & CollisionFlags.Below) > 0) {
				grounded = true;
				dragAccel += new Vector3(-velocity.x, 0, -velocity.z) * groundFriction * (BASE_FPS * Time.deltaTime);
				
			} else if((collisions & (CollisionFlags.Above)) > 0) {
				dragAccel += new Vector3(-velocity.x, 0, -velocity.z) * groundFriction * (BASE_FPS * Time.deltaTime);
				
			} else { 
				dragAccel += new Vector3(-velocity.x, -velocity.y, -velocity.z) * groundFriction * (BASE_FPS * Time.deltaTime);
			}
		}
		
		// Apply the drag acceleration
		if (velocity.sqrMagnitude > dragAccel.sqrMagnitude) {
			// Drag larger than the velocity would reverse the motion, so the item is stopped
			// instead; e.g. velocity (3,0,0) on ground at 60 fps with groundFriction 0.1 gets drag
			// (-0.303,0,0) and becomes 2.697.
			velocity += dragAccel;
		} else {
			velocity = Vector3.zero;
		}
	}
}
