/*
 * Bare-hand melee attack: a ray is cast up to attackDistance, and if it reaches an enemy, animal
 * or angry NPC with no solid terrain block in between, the inventory item's effects are applied
 * and an effect and sound play. A coroutine then blocks further attacks for the cooldown time.
 */
using UnityEngine;
using System.Collections;

public class HandAttack : MonoBehaviour {
	
	public GameObject user;
	public GameObject handTool;
	
	public LayerMask attackLayerMask = -68157441;
	public float attackDistance;
	public float cooldown = 1.0f;
	public GameObject attackEffect;
	public AudioClip[] attackSounds;
	public GameObject soundSource;
	public Cooldown indicator;

	
	private bool canAttack=true;
	private InvBaseItem item; 
	
	public void OnEnable()
	{
		handTool.SetActive(true);	
		handTool.SendMessage("Enable", SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnDisable()
	{
		if(handTool!=null)
		{
			handTool.SendMessage("Disable", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void Start()
	{		
		// The item is looked up by this object's name; its effects and icon drive the attack.
		item = InvDatabase.FindByName(gameObject.name);
	}
	
	void Pressed(Ray ray)
	{
		Firing(ray);
	}
	
	public void Firing(Ray ray)
	{		
		RaycastHit hit;
		if (canAttack && Physics.Raycast(ray,out hit, attackDistance,attackLayerMask))
		{
			GameObject target = hit.collider.gameObject;
			
			// the raycast does not see terrain blocks, so an additional check is needed
			bool solid = MasterDatabase.instance.terrain.RayCastForSolid(ray.origin, hit.point);
			if (!solid)
			{
				if (target.CompareTag("Enemy") || target.CompareTag("Animal") || target.CompareTag("NPC"))
				{					
					// NPCs are only hit once their Health marks them angry.
					if (target.CompareTag("NPC") && !target.GetComponent<Health>().angry) return;					
				
					if (indicator!=null) indicator.AutoIndicator(cooldown, item.iconName);
					StartCoroutine(Attacking(target));
				}
			}
		}
	}
	
	IEnumerator Attacking(GameObject target)
	{
		// Cleared first, so presses during the cooldown wait are ignored.
		canAttack = false;
		 
		Transform trans = target.transform;
		GameObject.Instantiate(attackEffect, trans.position, trans.rotation); 
		
		item.ApplyEffects(user, target);
		
		if (!NGUITools.mute)
		{
			soundSource.audio.clip = attackSounds[Random.Range(0, attackSounds.Length)];
			soundSource.audio.Play();
		}
		
		yield return new WaitForSeconds(cooldown);
		
		canAttack=true;
	}	
}
