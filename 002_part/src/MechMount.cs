using System;
using System.Collections;
using UnityEngine;

public class MechMount : Mount 
{
	[Serializable]
	public class FireballSettings 
	{
		public GameObject[] fireBalls;						// prefabs of fireballs
		public Transform spawnPoint;						// where to spawn fireballs
		public float speed = 5;								// speed of flight
		public float rotationSpeed = 4;						// speed of rotation
		public float radius = 1;							// radius around target players must be to catch
		public float demage = 100;							// how much demage will it cause if it hits player
	}

	public FireballSettings fireball = new FireballSettings();	// settings of fireball firing

	public GameObject rocketModel;							// model of rocket, it's hidden when fired
	public InventoryCollector inventory;					// reference to inventory script (to decrease rocket count)

	private int rocketsCount { get { return inventory.Count("Rockets", 0); }} 
	
	protected override IEnumerator SearchForTarget()
	{
		while (true) {
			if(manager != null) {
				target = manager.closest(transform.position, go => {
					return go != gameObject && 
						((go.CompareTag("Animal") && go.GetComponent<Health>().angry) ||
						go.CompareTag("Enemy") || 
						(go.CompareTag("NPC") && go.GetComponent<Health>().angry));
				});
			}
	
			if (CanAttack ())
				Attack ();
			if (CanAttackFireball ())
				StartCoroutine(LaunchRocket ());
			
			yield return new WaitForSeconds(attackFrequency);
		}
	}

	public bool CanAttackFireball ()
	{
		if (TerrainLoader.Mode == Blocksters.Terrain.chunk.WorldMode.Defend)
			return false;

		if (target == null)
			return false;
		
		// check if attack direction is not too far from enemy direction
		Vector3 forward = transform.forward;
		Vector3 targetDir = target.transform.position - transform.position;
		float cos = Vector3.Dot(targetDir.normalized, forward);
		if (cos < attackForwardCosine)
			return false;

		// check if not too far away
		if (targetDir.sqrMagnitude > ai.attackRange * 2 * (ai.attackRange * 2))
			return false;
		
		// check if not too close
		if (targetDir.sqrMagnitude < ai.attackRange * ai.attackRange)
			return false;
			
		// check if there aren't objects (trees) between attacker and target
		if (terrainLoader.RayCastForSolid (target.transform.position, transform.position))
			return false;
			
	    return true;
	}

	private IEnumerator LaunchRocket()
	{
		int rockets = rocketsCount;
		if (CanAttackFireball () && rockets > 0 && fireball.fireBalls.Length > 0) {
			// hide rocket
			rocketModel.SetActive (false);
			GameObject ball = Instantiate (fireball.fireBalls [UnityEngine.Random.Range(0, fireball.fireBalls.Length)], fireball.spawnPoint.position, transform.rotation) as GameObject;
			Homing homing = ball.GetComponent<Homing> ();
			// init homing script
			homing.InitSettings (target.transform, hunger.health, fireball.speed, fireball.rotationSpeed, fireball.radius, fireball.demage + ai.attackDamage);
			inventory.Consume ("Rockets", 0, 1);
		}
		yield return new WaitForSeconds (1);
		// restore rocket
		rocketModel.SetActive (true);
	}
}
