/*
 * Moves an object through the terrain with gravity and friction, using an AABBCharacterController
 * each frame and pausing while the controller is disabled or the inventory is paused. Each Update
 * samples the block at the object's floored position to choose water or air behaviour. After Move,
 * velocity is recomputed from the distance actually travelled, so a collision zeroes motion along
 * the blocked axis. Friction is then scaled by BASE_FPS times deltaTime, so the coefficients act
 * as per-frame amounts at 60 fps.
 */
using UnityEngine;
using Blocksters.MathLib;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;

[RequireComponent (typeof (AABBCharacterController))]
[AddComponentMenu ("Physics/Item Motor")]
public class FireballMotor : MonoBehaviour {
	public TerrainLoader terrainLoader;
	public bool grounded = false;
	public bool inWater = false;

	/// <summary>
	/// Reference rate for the friction coefficients: at 30 fps the per-step factor is 60 × 1/30 =
	/// 2.
	/// </summary>
	private const float BASE_FPS = 60;
	public float gravity = 9.8f;
	public float waterGravity = -2f;
	public Vector3 velocity = Vector3.zero;
	public float groundFriction = 0.1f;
	public float waterFriction = 0.3f;
	public float airFriction = 0.001f;

	private Transform tr;
	private	AABBCharacterController controller;
	
	void Start () {
		tr = this.transform;

		controller = this.GetComponent<AABBCharacterController>();

		// When no loader is assigned, it takes the TerrainLoader on the object tagged Terrain.
		if (terrainLoader == null) {

			GameObject t = GameObject.FindGameObjectWithTag("Terrain");

			terrainLoader = t.GetComponent<TerrainLoader>();
		}

	}

	void Update () {

		if (!controller.enabled || Inventory.isPaused) {

			return;

		}

		Block b = terrainLoader.world[Mathf.FloorToInt(tr.position.x), Mathf.FloorToInt(tr.position.y), Mathf.FloorToInt(tr.position.z)];

		inWater = b.IsLiquid;

		// waterGravity is negative, so in liquid the step below adds upward velocity of 2 units
		// per second squared.
		float g = inWater ? waterGravity : gravity;

		velocity += -Vector3.up * g * Time.deltaTime;

		Vector3 oldPos = tr.position;

		CollisionFlags flags = controller.Move(velocity * Time.deltaTime);

		Vector3 newPos = tr.position;

		// Deriving velocity from actual displacement drops any component that the controller
		// blocked.
		velocity = ((newPos - oldPos) / Time.deltaTime);

		Vector3 friction = new Vector3();

		grounded = false;

		if (inWater) {

			friction += -velocity * waterFriction * (BASE_FPS * Time.deltaTime);

		} else {
			friction += -velocity * airFriction * (BASE_FPS * Time.deltaTime);
		}

		if (flags != CollisionFlags.None) {

			if ((flags & CollisionFlags.CollidedBelow) != 0) {

				grounded = true;

				// A hit below or at the sides damps only horizontal motion. Any other hit, such as
				// from above, damps all three axes.
				friction += new Vector3(-velocity.x, 0, -velocity.z) * groundFriction * (BASE_FPS * Time.deltaTime);

			} else if ((flags & CollisionFlags.CollidedSides) != 0) {

				friction += new Vector3(-velocity.x, 0, -velocity.z) * groundFriction * (BASE_FPS * Time.deltaTime);

			} else  {

				friction += new Vector3(-velocity.x, -velocity.y, -velocity.z) * groundFriction * (BASE_FPS * Time.deltaTime);

			}

		} 

		// If friction would outweigh velocity, the object stops instead of reversing direction.
		if (velocity.sqrMagnitude > friction.sqrMagnitude) {

			this.velocity += friction;

		} else {

			this.velocity = Vector3.zero;

		}

	}

}
