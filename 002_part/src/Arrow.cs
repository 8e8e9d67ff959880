/*
 * A shot arrow (or bullet). It leaves along its forward at speed, moved by its ItemMotor, which sticks where it meets a
 * block. The first creature it touches (tag Enemy, Animal or NPC) takes the effects of the arrow item, named like the
 * arrow object, from the player who shot it (the one tagged Player unless the bow says); the block where it sticks first
 * is the ground. Other colliders are passed through. Either way the hit effect plays where the arrow is, and it hits
 * once. Subclasses change what a hit does (explode, teleport). count is how many arrows picking it up gives back.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
	public Transform player;
	public GameObject hitEffect;
	public int count = 1;
	public float speed;

	bool hit;
	ItemMotor motor;

	void Awake()
	{
		if (player == null) player = GameObject.FindWithTag("Player").transform;
	}

	void Start()
	{
		motor = GetComponent<ItemMotor>();
		motor.velocity = transform.forward * speed;
	}

	void Update()
	{
		if (!hit && !motor.enabled)
		{
			hit = true;
			StartHitGround(MasterDatabase.instance.terrain.gameObject, transform);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		string tag = other.gameObject.tag;
		if (hit || (tag != "Enemy" && tag != "Animal" && tag != "NPC")) return;
		hit = true;
		StartHitEnemy(other.gameObject, transform);
	}

	protected virtual void StartHitEnemy(GameObject target, Transform location)
	{
		InvBaseItem item = InvDatabase.FindByName(name.Replace("(Clone)", string.Empty));
		if (item != null) item.ApplyEffects(player.gameObject, target, location.position);
		PlayHitEffect(location);
	}

	protected virtual void StartHitGround(GameObject target, Transform location)
	{
		PlayHitEffect(location);
	}

	void PlayHitEffect(Transform location)
	{
		if (hitEffect != null) Instantiate(hitEffect, location.position, location.rotation);
	}
}
