/*
 * Extends the single-sword attack with a left-hand weapon that mirrors the right one. When the
 * left hand tool's resource loads, its WeaponAnimation hit event is wired to attack through its
 * own target set, and each swing plays the same randomly chosen animation on both blades.
 */
using UnityEngine;
using System.Collections.Generic;

public class DoubleSwords : SwordAttack {

	public GameObject handToolLeft;	
	
	protected AutoLoadResource resourceLeft;
	protected WeaponAnimation weaponLeft;
	
	/// <summary>
	/// Static, so one set is shared by all instances and keeps the left blade's hits apart from the
	/// right blade's targets.
	/// </summary>
	protected static HashSet<GameObject> targetsLeft = new HashSet<GameObject>();
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		resourceLeft = handToolLeft.GetComponent<AutoLoadResource>();
        if (resourceLeft != null) {
			resourceLeft.OnResourceLoaded += SetupLeft;
		}		
	
		handToolLeft.SetActive(true);	
		handToolLeft.SendMessage("Enable", SendMessageOptions.DontRequireReceiver);
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		
		if(handToolLeft!=null)
		{
			handToolLeft.SendMessage("Disable", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		if (weaponLeft!=null) weaponLeft.OnHit-=ActivateAttackLeft;
		if (resourceLeft!=null) resourceLeft.OnResourceLoaded-=SetupLeft;
	}	
	
	protected void SetupLeft()
	{	
		weaponLeft = resourceLeft.child.GetComponent<WeaponAnimation>();
		weaponLeft.OnHit += ActivateAttackLeft;
		
		// The handler removes itself after wiring, so a later load event does not add the hit
		// handler twice.
		resourceLeft.OnResourceLoaded-=SetupLeft;
	}

	public void ActivateAttackLeft(GameObject target)
	{
		AttackTarget(target, targetsLeft);
	}	
	
	protected override bool CanAttack()
	{
		// Both blades must be idle before a new swing starts.
		return weapon!=null && !weapon.isAttacking && weaponLeft!=null && !weaponLeft.isAttacking;
	}
	
	
	protected override void StartAttack()
	{
		int animation = Random.Range(0, weapon.attackAnimationName.Length);
		AttackAction(weapon, targets, animation);
		AttackAction(weaponLeft, targetsLeft, animation);
	}
}
