/*
 * Attacks the target on a cooldown when it is close and in front of this object.
 */
using UnityEngine;

public class EnemyAttack : MonoBehaviour {

	public GameObject target;
	public int attackDamage;
	public float attackTimer;
	public float coolDown;
	
	// Use this for initialization
	void Start () {
		attackTimer = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		
		// The timer counts down and clamps at zero. At zero, Attack is tried every frame until it
		// lands, which resets the timer to coolDown.
		if(attackTimer > 0.0f){
			attackTimer -= Time.deltaTime;
		}
		
		if(attackTimer < 0.0f){
			attackTimer = 0.0f;
		}
		
		if(attackTimer == 0.0f){
			Attack();	
		}
		
	}
	
	void Attack(){
		float dist = Vector3.Distance (target.transform.position, transform.position);
		
		Vector3 dir = (target.transform.position - transform.position).normalized;
		float direction = Vector3.Dot (dir, transform.forward);
		
		// An attack only lands within 4 units and when the target lies in front (positive dot
		// product). The damage is sent negated.
		if(dist < 4.0f && direction > 0.0f){
			target.SendMessage("Attack", -attackDamage);
			BroadcastMessage("AttackAnim", -1);
			attackTimer = coolDown;
		}
	}
	
	void Die(){
		enabled = false;	
	}
}
