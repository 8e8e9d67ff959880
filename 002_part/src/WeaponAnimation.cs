/*
 * Plays idle and attack clips on the legacy Animation component and raises OnHit for Enemy, NPC or
 * Animal objects touched by its trigger during an attack. ActivateAttack runs both on trigger
 * entry and one frame after an attack clip starts, and acts only while isAttacking. Each enable
 * starts a 1.5 second lockout during which AttackAnim is ignored.
 */
using UnityEngine;
using System.Collections;

public class WeaponAnimation : MonoBehaviour
{
	public string[] attackAnimationName;
	public string idleAnimationName;

	private bool didInit = false;

	public bool isAttacking {
		get; private set;
	}

	private GameObject target;
	public event System.Action<GameObject> OnHit;

	private IEnumerator Attack;

	void Awake () {
		Attack = _OnEnable();
	}
	void OnEnable () {
		StopCoroutine(Attack);
		// A finished enumerator runs no more, so each enable starts a new one.
		Attack = _OnEnable();
		StartCoroutine(Attack);
	}

	IEnumerator _OnEnable () 
	{
		isAttacking = true;
		didInit = false;
		yield return new WaitForSeconds(1.5f);
		isAttacking = false;
		didInit = true;
	} 

	void Start ()
	{
		// Layer -1 puts idle below attack clips on the default layer 0, so attacks override it.
		animation [idleAnimationName].layer = -1;

		animation.Play (idleAnimationName);
	}

	// parameter id = -1 for random animation
	public void AttackAnim (int id)
	{
		if (!didInit)
			return;

		// A negative id picks a random clip index.
		if (id < 0)
			id = Random.Range (0, attackAnimationName.Length);

		StartCoroutine (_AttackAnim (id));
	}

	IEnumerator _AttackAnim (int id)
	{
		isAttacking = true;
		
		animation.Play (attackAnimationName [id]);
		
		yield return new WaitForEndOfFrame ();

		ActivateAttack ();

		// Waits the clip's length plus 0.2 s before idle may resume.
		yield return new WaitForSeconds (animation [attackAnimationName [id]].length + 0.2f);

		if (!isAttacking)
			animation.Play (idleAnimationName);

		yield return new WaitForSeconds (0.5f);

		isAttacking = false;
	}

	void OnTriggerEnter (Collider collision)
	{
		Transform go = collision.transform;

		if (go.tag == "Player" || go.tag == "Pet" || go.tag == "Weapon")
			return;

		target = go.gameObject;

		ActivateAttack ();
	}

	void OnTriggerExit (Collider collision)
	{
		target = null;
	}

	void ActivateAttack ()
	{
		if (target == null || !isAttacking)
			return;

		var mount = target.GetComponent<Mount>();
		// A mounted Mount target is never hit.
		if (mount != null && mount.mounted)
			return;

		if (target.CompareTag ("Enemy"))
		if (OnHit != null)	
			OnHit(target);

		if (target.CompareTag ("NPC"))
		if (OnHit != null)	
			OnHit(target);


		if (target.CompareTag ("Animal"))
			if (OnHit != null)	
				OnHit(target);
	}
}
