/*
 * Drives a projectile that steers toward a target, falls once it stops flying, and explodes on its
 * first ground contact or when it touches a tagged creature. InitSettings must run before Update
 * does anything. Start caches the motor, the world and the damage item, then starts KillTimed,
 * which after timeBeforeDestroy switches the projectile to falling. Once it is no longer flying,
 * Update raises the motor's gravity and removes the trail. Blow can clear a ball of terrain, then
 * spawns the effect, plays the sound, applies area damage through Hit, and removes the object five
 * seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;

public class Homing : MonoBehaviour {
	
	public float explosionRadius = 5f;
	public float explosionDamage = 100f;
	public float speed = 2f;
	public float rotationSpeed = 2f;
	public bool destroyTerrain;
	
	public float timeBeforeDestroy = 10f;
	
	public Transform target;
	
	public GameObject hitEffect;
	public GameObject ball;
	public GameObject trail;
	
	public string itemName;
	
	private HealthBase user;
	
	private FireballMotor motor;
	
	private TerrainLoader terrain;
	private IWorld world;
	
	private Transform tr;
	
	/// <summary>
	/// Blow sets this at its start, and both the ground path and the trigger path check it, so only
	/// one explosion starts.
	/// </summary>
	private bool exploded;
	
	private bool touchedGround;
	
	private bool stoppedFlying = false;
	
	private bool initialized = false;
	
	private InvBaseItem hitItem;
	
	public void Start () {
		motor = (FireballMotor)gameObject.GetComponent(typeof(FireballMotor));
		tr = gameObject.transform;
		
		terrain = MasterDatabase.instance.terrain;
		world = terrain.world;
		
		hitItem = InvDatabase.FindByName(itemName);
		StartCoroutine(KillTimed());
	}
	
	public void InitSettings(Transform target, HealthBase user, float speed, float rotationSpeed, float explosionRadius, float damage) {
		this.user = user;
		this.speed = speed;
		this.target = target;
		this.rotationSpeed = rotationSpeed;
		this.explosionRadius = explosionRadius;
		explosionDamage = damage;
		
		initialized = true;
	}
	
	void Update() {
		if(!initialized || Inventory.isPaused)
			return;
		if(!stoppedFlying && target != null) {
			// The projectile moves along its own facing while Slerp turns that facing toward the
			// target by a fraction scaled by frame time, so a higher rotationSpeed gives tighter
			// turns.
			transform.Translate(Vector3.forward*Time.deltaTime*speed);
			Quaternion aim = Quaternion.LookRotation(target.position - transform.position);
			transform.rotation = Quaternion.Slerp(transform.rotation, aim, Time.deltaTime * rotationSpeed);
		} else {
			motor.gravity = 20.0f;
			motor.waterGravity = 20.0f;
			if (trail != null)
				Destroy(trail);
		}
		
		if(motor.grounded && !touchedGround) {
			// The collider is switched off so creatures that enter it later cannot trigger another
			// blow, and touchedGround keeps this branch to a single run.
			gameObject.GetComponent<BoxCollider>().enabled = false;
			if(!exploded)
				StartCoroutine(Blow());
			touchedGround = true;
		} else if(motor.inWater) {
			stoppedFlying = true;
		}
		
		if(target == null) {
			stoppedFlying = true;
		}
	}
    void OnTriggerEnter(Collider collision)
    {
        GameObject item = collision.transform.gameObject;
        if (item.CompareTag("Enemy") || item.CompareTag("NPC") || item.CompareTag("Animal")|| item.CompareTag("Pet") || item.CompareTag("Player"))
        {
            if (!exploded)
                StartCoroutine(Blow());
        }
    }
	
	IEnumerator Blow() {
		exploded = true;
		if(destroyTerrain) {
			int x = Mathf.FloorToInt(tr.position.x);
			int y = Mathf.FloorToInt(tr.position.y);
			int z = Mathf.FloorToInt(tr.position.z);
		
			Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
			int radius = Mathf.FloorToInt(explosionRadius);
			// The +2 widens the sphere past the exact radius: with explosionRadius 5, radius2 is
			// 27, so offset (5,1,0) at 26 is cleared but (5,1,1) at 27 is not.
			int radius2 = radius*radius + 2;
			
			for(int i = -radius; i<= radius; i++)
			for(int j = -radius; j<= radius; j++)
			for(int k = -radius; k<= radius; k++) {
				float sqrmag = (new Vector3(i,j,k)).sqrMagnitude;
				if(sqrmag < radius2) {
					delta.Add(new Vector3i(i+x, j+y, k+z),Helper.NoneBlock);
				}
			}
			
			world.Modify(delta);
		}
		
		Instantiate(hitEffect, tr.position, tr.rotation);
		
		if(!NGUITools.mute)
			gameObject.audio.Play();
		
		Hit();
		
		Destroy(ball);
		Destroy(trail);
		
		yield return new WaitForSeconds(5);
		
		Destroy(gameObject);
	}
	
	void Hit() {
		Vector3 hitPos = transform.position;
		Collider[] cols = Physics.OverlapSphere(hitPos, explosionRadius);
		foreach(Collider col in cols) {
			Vector3 closest = col.ClosestPointOnBounds(hitPos);
			float distance = Vector3.Distance(closest, hitPos);
			// Damage falls off linearly from the nearest point of the collider's bounds: with
			// radius 5, damage 100 and distance 2.5 the hit is 50, and at or beyond the radius it
			// is 0. The value is passed to Attacked as a negative number.
			float hitValue = 1f - Mathf.Clamp01(distance / explosionRadius);
			hitValue *= explosionDamage;
			
			HealthBase healthScript =col.GetComponent<HealthBase>();
			
			if(healthScript != null) {
				healthScript.Attacked(-hitValue, user, hitItem, InvEffect.Identifier.NormalDamage);
			}
		}
	}
	
	IEnumerator KillTimed() {
		yield return new WaitForSeconds(timeBeforeDestroy);
		
		stoppedFlying = true;
	}
}
