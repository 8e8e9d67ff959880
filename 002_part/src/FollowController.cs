/*
 * Drives a creature through a three-state machine each frame: patrolling on a wandering heading,
 * chasing the player, or fleeing while its health share is below ScaredThreshold. Each state
 * broadcasts Scared and checks the horizontal distance to the player against viewDistance. A state
 * may switch to another for the next frame instead of moving.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterMotor))]
[RequireComponent(typeof(Health))]
public class FollowController : MonoBehaviour
{	
	public enum EnemyState  {
		Patrolling,
		Chasing,
		Scared
	};

	private CharacterMotor motor;

	public Transform player; 
	public EnemyState state; 
	private Transform myTransform;
	private Health health;
	
	/// <summary>
	/// This is compared squared on the ground plane, giving a sight range of 10 units.
	/// </summary>
	private int viewDistance = 10;
	
	public float ScaredThreshold = 0.33f;
	
	public float rotationSpeed = 20;

	void Start () {
		motor = GetComponent<CharacterMotor>();
		myTransform = transform;
		BroadcastMessage("SetSpeed", 1, SendMessageOptions.DontRequireReceiver);
		health = GetComponent<Health>();
	}

	/// <summary>
	/// Slerps the rotation toward the direction and keeps only the yaw, so the body stays upright.
	/// The same vector goes to the motor as AI input.
	/// </summary>
	void moveTowards (Vector3 direction) {
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
		transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);
		motor.SetInputMoveDirection(CharacterMotor.INPUT_AI, direction);
	}
	
	void Patrol() {
		BroadcastMessage("Scared", false);
		Vector3 dest = player.position - myTransform.position;
		dest.y = 0;
		// Detection needs the player within range and roughly ahead: a dot product above 0.2 means
		// about 78 degrees either side of forward.
		if(dest.sqrMagnitude < viewDistance*viewDistance && Vector3.Dot(dest.normalized, myTransform.forward) > .2f) {
			if(health.curHealth / health.maxHealth < ScaredThreshold) {
				state = EnemyState.Scared;
			} else {
				state = EnemyState.Chasing;
			}
			return;
		}
		// Small jitter on the current heading produces the wander. The result is normalized only
		// when it is longer than 1.
		Vector3 dir = new Vector3(Random.Range(-0.05f, 0.05f), 0, Random.Range(-0.05f, 0.05f)) + motor.GetDirection();
		if(dir.sqrMagnitude > 1) {
			dir.Normalize();
		}
		moveTowards(dir);
	}
	
	void Chase () {
		BroadcastMessage("Scared", false);
		Vector3 dest = player.position - myTransform.position;
		dest.y = 0;
		
		if(dest.sqrMagnitude > viewDistance*viewDistance) {
			state = EnemyState.Patrolling;
			return;
		}
		if(health.curHealth < health.maxHealth * ScaredThreshold) {
			state = EnemyState.Scared;
			return;
		}

		moveTowards(dest.normalized);
	}
	
	void RunScared () {
		BroadcastMessage("Scared", true);
		Vector3 dest = player.position - myTransform.position;
		dest.y = 0;
		if(dest.sqrMagnitude > viewDistance*viewDistance) {
			state = EnemyState.Patrolling;
			return;
		}
		if(health.curHealth > health.maxHealth * ScaredThreshold) {
			state = EnemyState.Chasing;
			return;
		}

		Vector3 dir = new Vector3(Random.Range(-0.05f, 0.05f), 0, Random.Range(-0.05f, 0.05f)) + motor.GetDirection();
		// Flees directly away from the player, with jitter on the motor direction perturbing the
		// path.
		moveTowards(-(dest + dir).normalized);
	}
	

	void Update () {
		switch (state) {
			case EnemyState.Patrolling : Patrol(); break;
			case EnemyState.Chasing : Chase(); break;
			case EnemyState.Scared : RunScared(); break;
		}
	}
}
