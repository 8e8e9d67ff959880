/*
 * A shot arrow. The first thing it touches decides the hit: a creature (tag Enemy, Animal or NPC)
 * takes the effects of the arrow item, named like the arrow object, from the player who shot it;
 * anything else is the ground. Either way the hit effect plays where the arrow is. Subclasses
 * change what a hit does (explode, teleport). count is how many arrows picking it up gives back.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
	public Transform player;
	public GameObject hitEffect;
	public int count = 1;

	bool hit;

	void OnTriggerEnter(Collider other)
	{
		if (hit || (player != null && other.transform == player)) return;
		hit = true;
		string tag = other.gameObject.tag;
		if (tag == "Enemy" || tag == "Animal" || tag == "NPC")
			StartHitEnemy(other.gameObject, transform);
		else
			StartHitGround(other.gameObject, transform);
	}

	protected virtual void StartHitEnemy(GameObject target, Transform location)
	{
		InvBaseItem item = InvDatabase.FindByName(name.Replace("(Clone)", string.Empty));
		if (item != null && player != null) item.ApplyEffects(player.gameObject, target);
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
