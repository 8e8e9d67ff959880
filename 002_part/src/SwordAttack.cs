/*
 * Swings a melee weapon on a press or from an on-screen button, unless the press is a use of an
 * object or block. The weapon animation becomes available when the hand tool's resource loads;
 * Setup then hooks its OnHit to AttackTarget, which damages each living target at most once per
 * swing. StartAttack clears the shared hit set and starts the animation and the swing sound. The
 * button path runs Firing once per frame from a coroutine until StopSwordButton is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SwordAttack : Use {
    public LayerMask attackLayerMask = -68157441;
	/// <summary>
	/// This set is static and shared by every instance; AttackAction clears it at each swing, so a
	/// target struck again within the same swing is ignored.
	/// </summary>
	protected static HashSet<GameObject> targets = new HashSet<GameObject>();

	public InventoryCollector collector;
	
	public GameObject user;
	public GameObject handTool;
	public GameObject attackEffect;
	public AudioClip[] attackSounds;
	public GameObject soundSource;
	public AudioClip[] hitSounds;
	public GameObject hitSoundSource;
	
	protected InvBaseItem item;

	protected AutoLoadResource resource;
	protected WeaponAnimation weapon;

    private bool isUsingButton;
    private bool isUsing;

    protected virtual void OnEnable() {
        ToggleSwordButton(GameSettings.enableSwordHitButton);
		resource = handTool.GetComponent<AutoLoadResource>();
		if(resource != null) {
			resource.OnResourceLoaded += Setup;
		}
        handTool.SetActive(true);
        handTool.SendMessage("Enable", SendMessageOptions.DontRequireReceiver);
    }
	
	protected virtual void OnDisable() {
		if(handTool != null) {
			handTool.SendMessage("Disable", SendMessageOptions.DontRequireReceiver);
		}

        ToggleSwordButton(false);
        isUsingButton = false;
	}
	
	protected virtual void OnDestroy() {
		if(weapon != null) {
			weapon.OnHit -= ActivateAttack;
		}
		if(resource != null) {
			resource.OnResourceLoaded -= Setup;
		}
	}

    public void ToggleSwordButton(bool isActive) {
        transform.parent.GetComponent<ButtonEnabler>().Activate(isActive);
    }

    public void UseSwordButton() {
        if (!isUsingButton) {
            isUsingButton = true;
            StartCoroutine(_UseSwordButton());
        }
    }

    IEnumerator _UseSwordButton() {
        while (isUsingButton) {
            // Firing reads pressRay and terrain, which only a press (Use.Pressed) sets otherwise.
            pressRay = Helper.GetCameraRay();
            if (terrain == null) terrain = MasterDatabase.instance.terrain;
            Firing(pressRay);
            yield return new WaitForEndOfFrame();
        }
    }

    public void StopSwordButton() {
        isUsingButton = false;
    }
	
	protected void Setup() {
		weapon = resource.child.GetComponent<WeaponAnimation>();
		weapon.OnHit += ActivateAttack;
		// Setup unsubscribes itself, so the OnHit hook is added once per load.
		resource.OnResourceLoaded -= Setup;
	}
	
	void Start () {
		item = InvDatabase.FindByName(gameObject.name);
	}
	
	protected override void Pressed (Ray ray) {
        // Presses are ignored while the button coroutine runs, so the two paths never fire
        // together.
        if (!isUsingButton) {
            base.Pressed(ray);
            Firing(ray);
        }
	}
	
	protected virtual bool CanAttack() {
		// No swing can start until the weapon animation has loaded, and none starts while one is
		// playing.
		return weapon != null && !weapon.isAttacking;
	}

	private void Firing (Ray ray) {
		if(CanAttack()) {
            isUsing = false;
            RaycastHit hit;
            // Decides whether the press is a use rather than an attack. An object within reach
            // with no solid terrain in front counts as a use; otherwise the targeted block is
            // checked with VerifyUsable.
            if (Physics.Raycast(pressRay.origin, pressRay.direction, out hit, reach, hitLayers)) {
                if (terrain.RayCastForSolid(pressRay.origin, hit.point)) {
                    BlockHit bHit = HitBlocks(pressRay.origin, pressRay.direction);
                    isUsing = UseBlock.instance.VerifyUsable(bHit);
                } else {
                    isUsing = true;
                }
            } else {
                BlockHit bHit = HitBlocks(pressRay.origin, pressRay.direction);
                isUsing = UseBlock.instance.VerifyUsable(bHit);
            }

            if (!isUsing) {
                // A touch press swings only when the ray lands on an Enemy, Animal or NPC; button
                // and non-touch input swing whatever is in front.
                if (!isUsingButton && Input.touchCount > 0) {
                    if (Physics.Raycast (ray, out hit, reach, attackLayerMask)) {
				        GameObject target = hit.collider.gameObject;
                        if(target.CompareTag("Enemy") || target.CompareTag("Animal") || target.CompareTag("NPC")) {
                            StartAttack();
                        }
                    }
                } else {
					StartAttack();
				}
            }
		}
	}
    protected override void Releasing() {
        // Only a press that counted as a use is passed on to the base release.
        if (isUsing) {
            base.Releasing();
        }
    }
	
	protected virtual void StartAttack() {
		AttackAction(weapon, targets);
	}
	
	protected void AttackAction(WeaponAnimation anim, HashSet<GameObject> affected, int attackID = -1) {
        affected.Clear();
        anim.AttackAnim(attackID);
			
		if (!NGUITools.mute) {
				soundSource.audio.clip = attackSounds[Random.Range(0, attackSounds.Length)];
				soundSource.audio.Play();
			}
	}
	
	protected void ActivateAttack (GameObject target) {
		AttackTarget(target, targets);
	}

    protected void AttackTarget(GameObject target, HashSet<GameObject> affected) {
        HealthBase health = target.GetComponent<HealthBase>();
        // Skips targets that have no HealthBase, that are dead, or that were already hit during
        // this swing.
        if (health != null && !health.IsDead() && !affected.Contains(target)) {
			if (!NGUITools.mute) {
				hitSoundSource.audio.clip = hitSounds[Random.Range(0, hitSounds.Length)];
				hitSoundSource.audio.Play();
			}
			affected.Add(target);
            Transform tr = target.transform;
            Instantiate(attackEffect, tr.position, tr.rotation);
            item.ApplyEffects(user, target);
			// Each hit that lands calls Consume once.
			collector.Consume();
        }
	}
}
