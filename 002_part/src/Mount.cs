/*
 * Lets the player ride a creature. OnMount takes over the player's input controllers, cameras and
 * motor, and gives them the creature's motor and tuned speeds. It also turns off the creature's AI
 * and health bar and registers it in PlayerMounted. UnMount reverses every one of these steps,
 * using the values Start saved. While mounted, LateUpdate keeps the player on the saddle and turns
 * the creature toward the camera. It also dismounts when the player's health drops to 1 or less.
 * Creatures set to attack run a coroutine that picks hostile targets and hits them at
 * attackFrequency intervals.
 */
using UnityEngine;
using System.Collections;

public class Mount : MonoBehaviour {
    public GameObject attackParticles;
    public Transform particlesSpawnPoint;
    public Transform saddlePivot;
    public UIPanel healthBar;
    public Animation animation;
    public string walkAnimationName;
    public string flyAnimationName;
    public string idleAnimationName;
    public string idleFlyAnimationName;
    public string[] attackAnimationsName;
    public string[] flyAttackAnimationsName;
    public float mountMoveSpeed = 10.0f;
    public float mountSwimmingSpeed = 5.0f;
    public float mountFlySpeed = 10.0f;
    public bool canFly;
    public bool flyAlways;
    public float jumpHeight = 2.0f;
    public bool attack;
    public float attackFrequency = 1.0f;
    [System.NonSerialized]
    public float attackForwardCosine = 0.3f;
    [System.NonSerialized]
    public GameObject player;
    [System.NonSerialized]
    public GameObject target;
    PlayerHealth playerHealth;
    /// <summary>
    /// The player's health attribute, found by tag. OnMount and LateUpdate do nothing while it is
    /// null.
    /// </summary>
    CharacterAttributeScaled health;
    CharacterMotor playerMotor;
    CharacterMotor mobMotor;
    AICharacterMotor mobAiMotor;
    [System.NonSerialized]
    public BehaviourController ai;
    FPSInputController fpsController;
    TouchControl touchControl;
    MOGAInput mogaControl;
    [System.NonSerialized]
    public MOBManagement manager;
    [System.NonSerialized]
    public TerrainLoader terrainLoader;
    protected Hunger hunger;
    Transform cameraPivot;
    Transform cameraPivotTransform;
    FlyController playerFlyController;
    [System.NonSerialized]
    public bool mounted = false;
    /// <summary>
    /// Speeds captured in Start from the creature's motor, so UnMount can restore them after
    /// mounting replaced them.
    /// </summary>
    float speed;
    float sidewaySpeed;
    float flySpeed;
    float swimSpeed;

    /// <summary>
    /// Caches the player and creature components, and records the creature's own speeds before any
    /// mount changes them. The player, PlayerHealth, Tools and MOBManager tagged objects must exist
    /// when this runs.
    /// </summary>
    public void Start() {
        player = GameObject.FindGameObjectWithTag("Player");
        this.playerHealth = player.GetComponent<PlayerHealth>();
        this.playerFlyController = player.GetComponent<FlyController>();
        this.health = GameObject.FindGameObjectWithTag("PlayerHealth").GetComponent<CharacterAttributeScaled>();
        playerMotor = player.GetComponent<CharacterMotor>();
        mobMotor = gameObject.GetComponent<CharacterMotor>();
        mobAiMotor = gameObject.GetComponent<AICharacterMotor>();
        fpsController = player.GetComponent<FPSInputController>();
        touchControl = player.GetComponent<TouchControl>();
        mogaControl = player.GetComponent<MOGAInput>();
        ai = gameObject.GetComponent<BehaviourController>();
        hunger = gameObject.GetComponent<Hunger>();
        cameraPivot = GameObject.FindGameObjectWithTag("Tools").GetComponent<Transform>();
        cameraPivotTransform = Camera.mainCamera.transform;
        // Save original data
        speed = mobMotor.movement.maxForwardSpeed;
        sidewaySpeed = mobMotor.movement.maxSidewaysSpeed;
        flySpeed = mobMotor.flying.flySpeed;
        swimSpeed = mobMotor.swimming.swimmingSpeed;

        tag = gameObject.tag;
        // Set the jump height.
        mobMotor.jumping.baseHeight = jumpHeight;
        mobMotor.jumping.extraHeight = jumpHeight + 0.5f;
        mobMotor.jumping.waterJumpHeight = jumpHeight * 2;

        // Gives the AI motor the creature's Health. OnMount subscribes to that Health's OnDeath
        // event through this field.
        mobAiMotor.health = gameObject.GetComponent<Health>(); // sort of ugly, but needed for checking if hitted.
        mobAiMotor.flyAlways = flyAlways;
        mobAiMotor.mount = this;
        manager = GameObject.FindGameObjectWithTag("MOBManager").GetComponent<MOBManagement>();
        terrainLoader = MasterDatabase.instance.terrain;
        mounted = false;
    }

    /// <summary>
    /// While ridden, the creature's vertical speed on hitting terrain goes to the player's fall
    /// check, so a hard landing can hurt the rider.
    /// </summary>
    void OnTerrainColliderHit(Blocksters.Terrain.collider.TerrainColliderHit hit) {
        if(mounted) {
            playerHealth.FallCheck(mobMotor.movement.velocity.y);
        }
    }

    /// <summary>
    /// Does nothing if already mounted or if the player's health attribute was not found. All three
    /// input sources (keyboard, touch, MOGA) get the creature's motor and the Tools pivot as
    /// camera. The player's motor is stopped and disabled so it cannot move on its own.
    /// </summary>
    public void OnMount() {
        if(mounted || health == null)
            return;

        mobAiMotor.health.OnDeath += UnMountDeath;

        fpsController.motor = mobMotor;
        touchControl.motor = mobMotor;
        mogaControl.motor = mobMotor;
        touchControl.cameraPivot = this.cameraPivot;
        fpsController.playerCamera = this.cameraPivot;
        mogaControl.playerCamera = this.cameraPivot;
        playerMotor.movement.velocity = Vector3.zero;
        playerMotor.enabled = false;

        // Backward speed is set to the forward mount speed, and sideways to half, e.g. 10 gives
        // 10, 10 and 5.
        mobMotor.movement.maxForwardSpeed = mountMoveSpeed;
        mobMotor.movement.maxBackwardsSpeed = mountMoveSpeed;
        mobMotor.movement.maxSidewaysSpeed = mountMoveSpeed * 0.5f;
        mobMotor.flying.flySpeed = mountFlySpeed;
        mobMotor.swimming.swimmingSpeed = mountSwimmingSpeed;

        ai.enabled = false;
        healthBar.enabled = false;

        SetUpAnimations();

        // PlayerMounted's setter hides the player's hand tools and shows the unmount button.
        mounted = true;
        PlayerMounted.mounted = gameObject;

        // The search coroutine runs until UnMount calls StopAllCoroutines.
        if(attack) {
            StartCoroutine(SearchForTarget());
        }

        // Keeps the flying state in step: a flying rider makes the creature fly, and a flying
        // creature puts the player's fly controller into flight.
        if(playerMotor.flying.flying) {
            MountFly(true);
        }

        if(mobAiMotor.flying.flying) {
            playerFlyController.OnFly(true);
        }
    }

    /// <summary>
    /// Holds the disabled player motor still, so leftover velocity cannot move the rider away from
    /// the saddle.
    /// </summary>
    void FixedUpdate() {
        if(mounted) {
            playerMotor.movement.velocity = Vector3.zero;
        }
    }

    /// <summary>
    /// Undoes OnMount: input and cameras go back to the player, and the creature's saved speeds
    /// return. The AI restarts, the health bar returns, and animation layers reset to 0. Does
    /// nothing when not mounted.
    /// </summary>
    public void UnMount() {
        if(!mounted) {
            return;
        }

        mobAiMotor.health.OnDeath -= UnMountDeath;

        fpsController.motor = playerMotor;
        touchControl.motor = playerMotor;
        mogaControl.motor = playerMotor;
        touchControl.cameraPivot = cameraPivotTransform;
        fpsController.playerCamera = cameraPivotTransform;
        mogaControl.playerCamera = cameraPivotTransform;
        playerMotor.enabled = true;

        mobMotor.movement.maxForwardSpeed = speed;
        mobMotor.movement.maxBackwardsSpeed = speed;
        mobMotor.movement.maxSidewaysSpeed = sidewaySpeed;
        mobMotor.flying.flySpeed = flySpeed;
        mobMotor.swimming.swimmingSpeed = swimSpeed;

        ai.enabled = true;
        ai.RestartAI();
        healthBar.enabled = true;

        UnSetUpAnimations();
        mounted = false;
        PlayerMounted.mounted = null;

        StopAllCoroutines();
    }

    /// <summary>
    /// Handler for the creature's OnDeath event, subscribed in OnMount.
    /// </summary>
    private void UnMountDeath() {
        StartCoroutine(_UnMountDeath());
    }

    /// <summary>
    /// Waits for the end of the frame, so UnMount runs outside the OnDeath callback instead of
    /// during it.
    /// </summary>
    private IEnumerator _UnMountDeath() {
        yield return new WaitForEndOfFrame();
        UnMount();
    }

    /// <summary>
    /// Hands the rider animations to the AI motor. Movement clips go on layer 1 and attack clips on
    /// layer 2, so an attack takes precedence over walking or flying. An empty name skips that
    /// clip. The two attack arrays must not be null.
    /// </summary>
    void SetUpAnimations() {
        mobAiMotor.animation = animation;
        mobAiMotor.walkAnimationName = walkAnimationName;
        mobAiMotor.flyAnimationName = flyAnimationName;
        mobAiMotor.idleAnimationName = idleAnimationName;
        mobAiMotor.idleFlyAnimationName = idleFlyAnimationName;

        if(walkAnimationName != string.Empty) {
            animation[walkAnimationName].layer = 1;
        }

        if(flyAnimationName != string.Empty) {
            animation[flyAnimationName].layer = 1;
        }

        if(idleAnimationName != string.Empty) {
            animation[idleAnimationName].layer = 1;
        }

        if(idleFlyAnimationName != string.Empty) {
            animation[idleFlyAnimationName].layer = 1;
        }

        if(attackAnimationsName.Length > 0) {
            foreach(string name in attackAnimationsName) {
                animation[name].layer = 2;
            }
        }

        if(flyAttackAnimationsName.Length > 0) {
            foreach(string attackName in flyAttackAnimationsName) {
                animation[attackName].layer = 2;
            }
        }
    }

    /// <summary>
    /// Returns every clip that SetUpAnimations touched to layer 0.
    /// </summary>
    void UnSetUpAnimations() {
        if(walkAnimationName != string.Empty) {
            animation[walkAnimationName].layer = 0;
        }

        if(flyAnimationName != string.Empty) {
            animation[flyAnimationName].layer = 0;
        }

        if(idleAnimationName != string.Empty) {
            animation[idleAnimationName].layer = 0;
        }

        if(idleFlyAnimationName != string.Empty) {
            animation[idleFlyAnimationName].layer = 0;
        }

        if(attackAnimationsName.Length > 0) {
            foreach(string name in attackAnimationsName) {
                animation[name].layer = 0;
            }
        }

        if(flyAttackAnimationsName.Length > 0) {
            foreach(string attackName in flyAttackAnimationsName) {
                animation[attackName].layer = 0;
            }
        }
    }

    /// <summary>
    /// Runs after movement, so the rider's position matches where the creature ended up this frame.
    /// </summary>
    public void LateUpdate() {
        if(!mounted || health == null)
            return;

        // Dismounts once the player's health is 1 or less.
        if(health.value <= 1.0f) {
            UnMount();
            return;
        }

        Vector3 playerMountPosition = Vector3.zero;
        playerMountPosition.x = saddlePivot.position.x;
        playerMountPosition.y = saddlePivot.position.y;
        playerMountPosition.z = saddlePivot.position.z;
        // Slerp clamps its factor to 1, so once Time.time exceeds one second the player is placed
        // directly on the saddle.
        player.transform.position = Vector3.Slerp(player.transform.position, playerMountPosition, Time.time);

            Quaternion aimRotation = cameraPivotTransform.rotation;

            // While flying or swimming with movement input, the creature takes the full camera
            // rotation, pitch included. Otherwise the quaternion's x and z parts are zeroed,
            // leaving only a turn about the vertical axis. Both cases turn gradually: at 60 frames
            // per second the factor is about 0.05 per frame.
            if((this.mobMotor.flying.flying || this.mobMotor.swimming.swimming) &&
                    this.mobMotor.GetDirection().sqrMagnitude >= 0.1f) {
                this.gameObject.transform.rotation = Quaternion.Slerp(transform.rotation, aimRotation, Time.deltaTime * 3);
            } else {
                aimRotation.x = 0.0f;
                aimRotation.z = 0.0f;
                this.gameObject.transform.rotation = Quaternion.Slerp(transform.rotation, aimRotation, Time.deltaTime * 3);
            }
    }

    /// <summary>
    /// Returns whichever object is nearer to pos by squared distance, or the other one if either is
    /// null. A tie returns mob2.
    /// </summary>
    GameObject Closest(GameObject mob1, GameObject mob2, Vector3 pos) {
        if(mob1 == null)
            return mob2;
        if(mob2 == null)
            return mob1;

        float dist1 = (mob1.transform.position - pos).sqrMagnitude;
        float dist2 = (mob2.transform.position - pos).sqrMagnitude;

        return dist1 < dist2 ? mob1 : mob2;
    }

    /// <summary>
    /// Every attackFrequency seconds, asks the MOB manager for the closest object that is not this
    /// creature and is an angry Animal, any Enemy, or an angry NPC. It then attacks if CanAttack
    /// passes. Animal and NPC candidates must carry a Health. When manager is null, the previous
    /// target is kept.
    /// </summary>
    protected virtual IEnumerator SearchForTarget() {
        while(true) {
            if(manager != null) {
                target = manager.closest(transform.position, delegate(GameObject go) {
                    return go != gameObject &&
                                ((go.CompareTag("Animal") && go.GetComponent<Health>().angry) ||
                                 go.CompareTag("Enemy") ||
                                 (go.CompareTag("NPC") && go.GetComponent<Health>().angry));
                });
            }
            if(CanAttack()) {
                Attack();
            }
            yield return new WaitForSeconds(attackFrequency);
        }
    }

    /// <summary>
    /// Refuses in Creative mode. Also refuses beyond the AI's attack range (squared distances are
    /// compared, e.g. range 3 against 9), outside the forward cone, or when terrain blocks the line
    /// between the two.
    /// </summary>
    public bool CanAttack() {
        if(target == null)
            return false;

        if(TerrainLoader.Mode == Blocksters.Terrain.chunk.WorldMode.Creative)
            return false;

        Vector3 relativePosition = target.transform.position - transform.position;

        // Are we close enough to the target?
        if(relativePosition.sqrMagnitude > ai.attackRange * ai.attackRange)
            return false;

        // Are we looking at it?
        Vector3 fwd = transform.forward;

        float dot = Vector3.Dot(relativePosition.normalized, fwd);

        if(dot < attackForwardCosine)
            return false;

        if(terrainLoader.RayCastForSolid(target.transform.position, transform.position))
            return false;

        // We've hit the target
        return true;
    }

    /// <summary>
    /// Plays an attack clip, then applies the AI's damage as a negative change to the target's
    /// Health. When the creature has Hunger, the damage is multiplied by hungerDamage and Hunger's
    /// health is passed as the attacker. The particle effect needs both a prefab and a spawn point.
    /// </summary>
    public void Attack() {
        AttackAnimation();

        Health h = target.GetComponent<Health>();

        if(h != null) {
            if(hunger != null) {
                // Take into consideration the hunger
                h.Attacked(-ai.attackDamage * hunger.hungerDamage, hunger.health, null, InvEffect.Identifier.MOB_ATTACKED);
            } else {
                h.Attacked(-ai.attackDamage, mobAiMotor.health, null, InvEffect.Identifier.MOB_ATTACKED);
            }
        }

        if(attackParticles != null && particlesSpawnPoint != null) {
            GameObject particles = Instantiate(attackParticles, particlesSpawnPoint.position, transform.rotation) as GameObject;
        }
    }

    /// <summary>
    /// Picks a random clip from the flying or ground attack list. The integer Range excludes its
    /// upper bound, so every index is valid.
    /// </summary>
    void AttackAnimation() {
        if(mobMotor.flying.flying) {
            animation.CrossFade(flyAttackAnimationsName[UnityEngine.Random.Range(0, flyAttackAnimationsName.Length)], 0.1f);
        } else {
            animation.CrossFade(attackAnimationsName[UnityEngine.Random.Range(0, attackAnimationsName.Length)], 0.1f);
        }
    }

    /// <summary>
    /// Only flight-capable creatures that do not always fly respond, and only while ridden.
    /// </summary>
    public void MountFly(bool flying) {
        if(mounted && canFly && !flyAlways) {
            mobAiMotor.OnFly(flying);
        }
    }
}
