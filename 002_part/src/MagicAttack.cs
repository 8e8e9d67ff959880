/*
 * Casts a targeted spell while a press is held on a creature. Each Firing call counts down the
 * cooldown, raycasts for an Enemy, NPC, Animal or Pet with no solid terrain in between, and adds
 * cast time while there is enough mana. When the cast time reaches spellCastTime, Attack spends
 * the mana, applies the item's effects and starts the cooldown. Losing the target resets the cast
 * through Releasing. The cooldown only goes down on frames where Firing runs.
 */
using UnityEngine;

public class MagicAttack : MonoBehaviour {
	public LayerMask attackLayerMask = -68157441;
	public InventoryCollector collector;
	public GameObject user;
	public CharacterAttributeScaled mana;
	public GameObject staffObj;
	public float needMana;
	public int attackDistance;
	
	private float attackTimer;
	public float coolDown;
	public float spellCastTime;
	private float spellCastTimeNow;
	
	private GameObject barObject;
	
    public GameObject magicEffect;
	public float effectOffset;

    public AudioClip doMagicSound;
    public GameObject soundSource;
    public GameObject castSoundSource;
    public MouseLook mouse;
    public Cooldown indicator;

    private InvBaseItem item;
    private RaycastHit hit;

    /// <summary>
    /// This is static, so one warning message is built once and shared by every instance and
    /// subclass.
    /// </summary>
    protected static Notify.TimedMessage manaWarning;

    void Start() {
		spellCastTimeNow = 0;
        item = InvDatabase.FindByName(gameObject.name);

        if (manaWarning == null) {
            manaWarning = new Notify.TimedMessage(T.UI("Not enough Mana..."), Color.red, 2);
        }
	}

    private void Pressed(Ray ray) {
        Firing(ray);
    }

    private void Firing(Ray ray) {
		// The cooldown is reduced here and clamped at zero; while any of it remains, the call
		// returns before the raycast.
		if (attackTimer>0)
			attackTimer-=Time.deltaTime;	
		if (attackTimer<0)
			attackTimer=0;
		if (attackTimer>0)
			return;

        if (Physics.Raycast(ray, out hit, attackDistance, attackLayerMask)) {
			GameObject target = hit.collider.gameObject;
			
			bool solid = MasterDatabase.instance.terrain.RayCastForSolid(ray.origin, hit.point);
			
			if (!solid && (target.CompareTag("Enemy") || target.CompareTag("NPC") || target.CompareTag("Animal") || target.CompareTag("Pet"))) {
				if (mana.value >= needMana) {
				    if (!NGUITools.mute && !castSoundSource.audio.isPlaying)
				        castSoundSource.audio.Play();
					
					// Cast time builds only while the press stays on a valid target with enough
					// mana; with spellCastTime 1.5, about 1.5 seconds of held frames are needed.
					spellCastTimeNow += Time.deltaTime;
					if (spellCastTimeNow >= spellCastTime) {
						collector.Consume();
						Attack(staffObj, target);
					}
				} else {
                    manaWarning.Send();
                }
			} else {
				Releasing();
			} 	  					
		} else {
			Releasing();
		}

        if (indicator != null) {
            // Shows cast progress as a fraction from 0 to 1; for example, 0.75 s into a 1.5 s cast
            // shows 0.5.
            indicator.UpdatableIndicator(Mathf.Clamp01(spellCastTimeNow / spellCastTime), item.iconName);
        }
	}

    private void Releasing() {
        DiscardSpell();
        if (indicator != null) {
            indicator.UpdatableIndicator(0f, item.iconName);
        }
    }
	
	protected void Attack (GameObject tool, GameObject target) {
		GameObject effectIns = Instantiate(magicEffect) as GameObject;
		effectIns.transform.parent = target.transform;
		effectIns.transform.localPosition = Vector3.zero;
		effectIns.transform.localRotation = Quaternion.identity;
        item.ApplyEffects(user, target);
		spellCastTimeNow = 0;
		mana.value -= needMana;
		attackTimer = coolDown;
		
		if (!NGUITools.mute) {
			soundSource.audio.clip = doMagicSound;
			castSoundSource.audio.Stop();
			soundSource.audio.Play();
		}
		
		// Lets the staff react if it has an AddSpellForce handler; no receiver is required.
		tool.SendMessage("AddSpellForce",SendMessageOptions.DontRequireReceiver);
	}

	private void DiscardSpell () {
		spellCastTimeNow = 0;
		if (!NGUITools.mute) {
            castSoundSource.audio.Stop();
        }
	}
	
	public virtual void OnEnable() {
		if(staffObj != null) {
			staffObj.SetActiveRecursively(true);
			staffObj.SendMessage("Enable", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual void OnDisable() {
		if(staffObj != null) {
			staffObj.SendMessage("Disable", SendMessageOptions.DontRequireReceiver);
		}
	}
}
