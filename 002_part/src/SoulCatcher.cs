/*
 * Captures a creature with a held spell: the first raycast hit fixes the target, and the cast time
 * and mana cost are scaled from that creature's current health. While the press stays on an Enemy,
 * NPC or Animal with no solid terrain in between, cast time builds up and a beam effect follows
 * the line from the player to the target. When the cast completes, DoMagic drops an Antique
 * Spawner that carries the mob ID, spends the mana and destroys the creature. DiscardSpell, which
 * also runs when the player dies, resets the cast and removes the effects.
 */
using UnityEngine;

public class SoulCatcher : MonoBehaviour {

	public LayerMask attackLayerMask = -68157441;
	
	private Transform target;
	
	public InventoryCollector collector;
	
	public CharacterAttributeScaled mana;
    public Transform player;
	public GameObject staffObj;
	public float needMana;
	public int attackDistance;
	
	private float attackTimer;
	public float coolDown;
	private float spellCastTime;
	private float spellCastTimeNow;
	
    public GameObject magicEffect;
    public GameObject spellEffect;
    private GameObject spellEffectTemp;
    public GameObject lineEffect;
    private GameObject lineEffectTemp;
	
    public AudioClip doMagicSound;
    public GameObject soundSource;
    public GameObject castSoundSource;
    private RaycastHit hit;
    public MouseLook mouse;
    public Cooldown indicator;

    public string iconName;

    private bool startedSpell;

    private Health mobHealth;

    private Vector3 center;

    private LineWave wave;

    public float castTimeRatio = 0.01f;
    public float manaCostRatio = 0.1f;

    /// <summary>
    /// Together with didAttempt and attemptTimer, this limits the low-mana notification to one
    /// every five seconds.
    /// </summary>
    private static float attemptDuration = 5;
    private bool didAttempt = false;
    private float attemptTimer;

    void Start() {
        spellCastTimeNow = 0;
    }

    void Update() {
        if (didAttempt) {
            attemptTimer += Time.deltaTime;

            if (attemptTimer > attemptDuration) {
                attemptTimer = 0;
                didAttempt = false;
            }
        }
    }

    private void Pressed(Ray ray) {
        Firing(ray);
    }

    private void Firing(Ray ray) {
        if (attackTimer > 0)
            attackTimer -= Time.deltaTime;
        if (attackTimer < 0)
            attackTimer = 0;
        if (attackTimer > 0)
            return;

        // Keeps the beam between player and target on every frame: it sits at their midpoint,
        // points from the player to the target, and its wave length equals the distance between
        // them.
        if (lineEffectTemp != null && target != null && player != null && wave != null) {
            center = Vector3.Lerp(target.transform.position, player.transform.position, 0.5f);

            lineEffectTemp.transform.position = center;
            lineEffectTemp.transform.rotation = Quaternion.LookRotation(
                target.transform.position - player.transform.position, Vector3.right);

            wave.lengh = Vector3.Distance(target.transform.position, player.transform.position);
        }

        if (Physics.Raycast(ray, out hit, attackDistance, attackLayerMask)) {
            // The target, the cost and the effects are chosen once per cast; later hits only
            // decide whether casting goes on.
            if (!startedSpell) {
                target = hit.collider.transform;
                if (target != null) {
                    if (PlayerMounted.mounted == target.gameObject)
                        return; //can't target player's mount

                    mobHealth = target.GetComponent<Health>();
                }
                if (mobHealth != null) {
                    // The costs scale with the health the creature has left: curHealth 200 with
                    // the default ratios gives a 2 second cast and 20 mana, so damaging the
                    // creature first makes the capture cheaper.
                    spellCastTime = mobHealth.curHealth * castTimeRatio;
                    needMana = mobHealth.curHealth * manaCostRatio;
                }
                if (mana.value < needMana) {
                    if (!didAttempt) {
                        didAttempt = true;
                        Notify.Notification(T.UI("Not enough mana!  Try attacking the creature first!"), Color.red, 2);
                    }
                    // Failing the mana check ends the cast before any effect is spawned.
                    DiscardSpell();
                    return;
                }

                spellEffectTemp = (GameObject)Instantiate(spellEffect,
                    new Vector3(target.position.x, target.position.y, target.position.z), target.rotation);
                spellEffectTemp.transform.parent = target.transform;

                center = Vector3.Lerp(target.transform.position, player.transform.position, 0.5f);
                lineEffectTemp = (GameObject)Instantiate(lineEffect, center,
                    Quaternion.LookRotation(target.transform.position - player.transform.position, Vector3.right));
                wave = lineEffectTemp.GetComponentInChildren<LineWave>();
                wave.lengh = Vector3.Distance(target.transform.position, player.transform.position);
                // Chooses a spiral or a straight wave with equal odds.
                wave.spiral = Random.Range(0, 2) == 0;

                startedSpell = true;
            }

            GameObject t = hit.collider.gameObject;

            bool solid = MasterDatabase.instance.terrain.RayCastForSolid(ray.origin, hit.point);

            // Unlike MagicAttack, Pets are not accepted here; a blocked line of sight or any other
            // tag discards the cast.
            if (!solid && (t.CompareTag("Enemy") || t.CompareTag("NPC") || t.CompareTag("Animal"))) {
                if (!NGUITools.mute && !castSoundSource.audio.isPlaying)
                    castSoundSource.audio.Play();

                spellCastTimeNow += Time.deltaTime;

                if (spellCastTimeNow >= spellCastTime) {
                    DoMagic();
                }
            } else {
                DiscardSpell();
            }
        }
		
		// If the raycast misses, the cast keeps running but makes no progress; only Releasing or
		// DiscardSpell resets it.
		float ratio = Mathf.Clamp01(spellCastTimeNow/spellCastTime);
        if(indicator != null) {
            indicator.UpdatableIndicator(ratio, iconName);
        }
	}

	private void Releasing () {
		DiscardSpell();
        if (indicator != null) {
            indicator.UpdatableIndicator(0f, iconName);
        }
    }

    private void DoMagic() {
        collector.Consume();
        spellCastTimeNow = 0;
        Destroy(spellEffectTemp);
        Destroy(lineEffectTemp);
        // The loot and the capture effect are placed half a unit back on x and z from the target's
        // position.
        Vector3 v = new Vector3(target.position.x - 0.5f, target.position.y, target.position.z - 0.5f);
        Instantiate(magicEffect,
            v, target.rotation);
        collector.DropLoot(v, "Antique Spawner", mobHealth.mobID, 1, true);

        mana.value -= needMana;
        attackTimer = coolDown;

        if (!NGUITools.mute) {
            soundSource.audio.clip = doMagicSound;
            castSoundSource.audio.Stop();
            soundSource.audio.Play();
        }

        staffObj.SendMessage("AddSpellForce", SendMessageOptions.DontRequireReceiver);
        // Destroys the creature and clears startedSpell so the next press chooses a new target.
        Destroy(target.gameObject);
        startedSpell = false;
    }

    private void DiscardSpell() {
        spellCastTimeNow = 0;
        if (!NGUITools.mute) {
            castSoundSource.audio.Stop();
        }

        Destroy(spellEffectTemp);
        Destroy(lineEffectTemp);
        startedSpell = false;
    }
	
	public void OnEnable() {
		if(staffObj != null) {
			staffObj.SetActiveRecursively(true);
			staffObj.SendMessage("Enable", SendMessageOptions.DontRequireReceiver);
		}

        // This is subscribed here and removed in OnDisable, so death cancels a cast only while the
        // catcher is equipped.
        player.GetComponent<HealthBase>().OnDeath += DiscardSpell;
	}
	
	public void OnDisable() {
		if(staffObj != null) {
			staffObj.SendMessage("Disable", SendMessageOptions.DontRequireReceiver);
		}

        if (player != null) {
            player.GetComponent<HealthBase>().OnDeath -= DiscardSpell;
        }
	}
}
