/*
 * Base for characters that move a box through voxel terrain. Awake caches the transform, terrain,
 * CharacterController and an AABBTerrainCollider, and it must run before Move. Move clips the
 * requested motion against the terrain. It then applies the result through an enabled
 * CharacterController, or by writing the transform directly with the other axes scaled to the
 * point of contact. Collider hits on interactive blocks go to OnTouching, and every hit is sent as
 * an OnTerrainColliderHit message. After each move, every interactive block overlapping the box is
 * reported to OnTouching as well.
 */
using UnityEngine;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.collider;
using Blocksters.Collision;
using Blocksters.MathLib;

public abstract class TerrainCharacterController : MonoBehaviour {

	public bool debug =false;
	public bool isGrounded = false;
	public delegate void OnTouchingDelegate(Block block);

	public event OnTouchingDelegate OnTouching;

	
	/// <summary>
	/// Half-extents of the box, so the default box is 0.8 by 1.8 by 0.8 units at unit scale.
	/// </summary>
	public Vector3 eRadius = new Vector3(0.4f, .9f, 0.4f);

	protected Transform tr;
	protected TerrainLoader terrain;
	protected CharacterController controller;

	public AABBTerrainCollider collider;


	[HideInInspector]
	public Vector3 velocity;
	[HideInInspector]
	public CollisionFlags collisionFlags;


	/// <summary>
	/// The fraction of the requested move completed along the blocking axis. Only the
	/// direct-transform path sets it, and only when a collision flag is present.
	/// </summary>
	float _collisionDT;
	public float CollisionDT {
		get {
			return _collisionDT;
		}
	}

	public virtual void  Awake()
	{		
		tr = transform;
		terrain = MasterDatabase.instance.terrain;
		collider = getCollider();
		collider.OnCollide += OnCollisionHandler;
		controller = GetComponent<CharacterController>();

	}

	/// <summary>
	/// The old collider is unsubscribed first, so it can no longer call the handler.
	/// </summary>
	public void OnReloadWorld()
	{
		collider.OnCollide -= OnCollisionHandler;
		collider = getCollider();
		collider.OnCollide += OnCollisionHandler;
	}

	
	protected AABBTerrainCollider getCollider()
	{		
		// Built from the unscaled radius; Move swaps in a box scaled by the transform before
		// clipping.
		return new AABBTerrainCollider(new AABB(-eRadius, eRadius), terrain.getWorld());
	}

	
	
	public Bounds GetBounds()
	{		
		// Uses the unscaled radius, unlike Move and the gizmo.
		return new Bounds(tr.position, eRadius * 2);
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawWireCube(transform.position, Vector3.Scale(eRadius * 2, transform.lossyScale));		
	}	
	void OnCollisionHandler(TerrainColliderHit hit)
	{				
		// A disabled component ignores hits, even though it stays subscribed.
		if (!enabled) return;
		if (debug) {
			Debug.Log("TERRAIN: voxel = "+hit.voxel.ToString());
		}
		if(OnTouching != null && hit.block.type.interactive) {
			OnTouching(hit.block);
		}
		SendMessage("OnTerrainColliderHit", hit, SendMessageOptions.DontRequireReceiver);
	}
		

	public CollisionFlags Move(Vector3 deltaMove)
	{
		// A disabled component doesn't move and returns the flags from the last move.
		if (!enabled) return collisionFlags;
			
		if (debug) {
			Debug.Log(string.Format("from {0} to {1} delta {2}", tr.position.ToString("F7"), (deltaMove+tr.position).ToString("F7"), deltaMove.ToString("F7")));
		}
		
		collider.debug = debug;
		
		Vector3 delta;
		
		// Rescaled on every call, so scale changes take effect at once. For example, a lossyScale
		// of 2 gives half-extents of 0.8, 1.8 and 0.8.
		Vector3 ret = Vector3.Scale(eRadius, transform.lossyScale);
		collider.aabb = new AABB(-ret, ret);
		delta = collider.ClipMove(tr.position, deltaMove, out collisionFlags);

		if (debug) {			
			Debug.Log(string.Format("final delta {0}",delta.ToString("F7")));
			if (delta.magnitude > 10f) {
				Debug.LogWarning("ouch");
			}
		}

		/* delta should be fed through the CharacterController to make it collide with Mesh Colliders (a blocked, zero delta too, so its velocity does not keep the last move) */ 
		if (!Mathf.Approximately(delta.sqrMagnitude, 0f) || (controller != null && controller.enabled)) {
			if (controller != null && controller.enabled) {
				controller.Move(delta);
			}
			else {			
				// For a floor or ceiling hit, the share of y achieved scales x and z. Example:
				// requested y = -0.5 and clipped y = -0.2 give 0.4, so x and z shrink to 40%.
				if ( (collisionFlags & CollisionFlags.Below) != 0 || (collisionFlags & CollisionFlags.Above) != 0 )  {
					if (!Mathf.Approximately(deltaMove.y, 0f)) { 
						_collisionDT = delta.y / deltaMove.y;
						delta.x *= _collisionDT;	// Collided before hitting the wall
						delta.z *= _collisionDT;
					} else {
						_collisionDT = 0f;
					}				
				}
				else if ( (collisionFlags & CollisionFlags.Sides) != 0 ) {
					// If the new z lands on a whole number, z is treated as the blocking axis;
					// otherwise the ratio is taken from x.
					if (Mathf.Approximately((tr.position.z + delta.z) % 1.0f, 0f)) {  //We are directly on a wall
						if (!Mathf.Approximately(deltaMove.z, 0f)) {
						_collisionDT = delta.z / deltaMove.z;
						delta.x *= _collisionDT;
						delta.y *= _collisionDT;
						}
						else {
							_collisionDT = 0f;
						}
						
					} else {  //Not on wall (This eliminates issues where Z Silidng wouldn't collide with x/y axis
						if (!Mathf.Approximately(deltaMove.x, 0f)) {
							_collisionDT = delta.x / deltaMove.x;
							delta.z *= _collisionDT;
							delta.y *= _collisionDT;
						}
						else {
							_collisionDT = 0f;
						}						
					}
				}
				tr.position = tr.position + delta; 
			}
		}
		
		// Scans every voxel whose floored coordinates fall within the unscaled box, bounds
		// inclusive. Example: position (0.5, 1, 0.5) spans x 0, y 0 to 1 and z 0, so two voxels
		// are checked.
		if (OnTouching != null) {
			Vector3 min = tr.position - eRadius;
			Vector3 max = tr.position + eRadius;

			int minx = Mathf.FloorToInt(min.x);
			int miny = Mathf.FloorToInt(min.y);
			int minz = Mathf.FloorToInt(min.z);
			int maxx = Mathf.FloorToInt(max.x);
			int maxy = Mathf.FloorToInt(max.y);
			int maxz = Mathf.FloorToInt(max.z);

			for (int _wx=minx; _wx <= maxx; _wx++) {
				for (int _wy=miny; _wy <= maxy; _wy++) {
					for (int _wz=minz; _wz <= maxz; _wz++) {
						Block block = terrain.world[_wx, _wy, _wz];
						if (block.type.interactive) {
							OnTouching(block);
						}
					}
				}
			}
		}

		if (debug) {
			Debug.Log("Ending position "+tr.position.ToString("F7"));
		}

		return collisionFlags;
	}
}
