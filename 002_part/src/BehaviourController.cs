/*
 * Runs one behaviour tree per creature on a coroutine clock and supplies the action and decorator
 * callbacks that the tree calls. Start turns the string `tree` into a tree-type enum from the
 * library chosen by libraryType and builds the tree. It then caches components and launches side
 * loops. ObstacleCheck keeps obstacle and avoidDirection current for the movement actions,
 * SearchForTarget rewrites `target` every second according to mobType, and FlyAtStart is optional.
 * The main loop ticks the tree at its Frequency, freezes animations and skips ticks while the
 * inventory window is open, and ends when the root stops Running or the creature is mounted. Nodes
 * share state through fields such as direction, target, seekUpDown and the timer and counter
 * dictionaries, which are keyed by each node's string parameter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;
using Behave.Runtime;
using Tree = Behave.Runtime.Tree;

/// <summary>
/// Start fetches both components with GetComponent, and many ticks dereference motor and health
/// without null checks, so these attributes guarantee they exist.
/// </summary>
[RequireComponent(typeof(AICharacterMotor))]
[RequireComponent(typeof(Health))]
public class BehaviourController : BABehaviourLibrary_BehaviourImpl
{
	/// <summary>
	/// Holds the projectile prefabs and the Homing parameters shared by fireball, rocket and
	/// snowball attacks. Each shot picks one prefab at random and spawns it at spawnPoint, so
	/// spawnPoint must be set whenever fireBalls is non-empty.
	/// </summary>
	[System.Serializable]
	public class FireballSettings
	{
		public GameObject[] fireBalls;
		public Transform spawnPoint;
		public float speed = 5.0f;
		public float rotationSpeed = 4.0f;
		public float radius = 1.0f;
		public float demage = 100f;
	}

	public int treeNumber;
	public FireballSettings fireball = new FireballSettings();

	public new Animation animation;
	public Animation secondCharAnimation;

	public GameObject fireballModel;
	public InventoryCollector inventory;
	public GameObject blastEffect;
	public GameObject healEffect;
	public GameObject dieEffect;
	public float effectOffset;
	public GameObject childEffect;
	public float childOffset;
	public float childRange;
	public GameObject teleportEffect;
	public int experienceGain;
	public GameObject breathEffect;
	public bool spawnSameIdChild = true;
	public bool instantHitAnimation = false;
	public float attackDamage;
	public float attackRange = 3f;
	/// <summary>
	/// This is the minimum dot product between the normalized offset to the target and the forward
	/// vector. With 0.3, the target must lie within about 72.5 degrees of where the creature faces.
	/// </summary>
	public float attackForwardCosine = 0.3f;
	public GameObject attackParticles;
	public Transform particlesSpawnPoint;
	public float teleportEffectOffset = -0.5f;
	/// <summary>
	/// When false, the seek, face, evade and jump directions drop their y component so the creature
	/// only turns horizontally. InitFlyAction sets it true and InitStopFlyingAction sets it false.
	/// </summary>
	public bool seekUpDown = false;
	public bool canFlyAtStart = false;
	public bool onlyPlayerAsTarget = false;

	/// <summary>
	/// Reads the live count of "Rockets" (data 0) from the inventory on every access, so inventory
	/// must be assigned for any rocket node.
	/// </summary>
	private int rocketsCount {
		get { return inventory.Count ("Rockets", 0); }
	}
	/// <summary>
	/// Must name a member of the TreeType enum of the library picked by libraryType, otherwise
	/// Enum.Parse in Start throws.
	/// </summary>
	public string tree;
	private Tree m_Tree;
	private AICharacterMotor motor;
	/// <summary>
	/// The object to chase, attack or collect. It starts as the Player-tagged object and
	/// SearchForTarget replaces it every second. Several ticks dereference it without checking for
	/// null.
	/// </summary>
	public GameObject target;
	public GameObject player;
	private Health health;
	private TerrainLoader terrainLoader;
	private PetList petList;
	private Hunger hunger;
	private Mount mount;
	private IWorld world;
	private SpeakBubbleControl speakControl;

	/// <summary>
	/// Set by ObstacleCheck when two stacked solid voxels block the way ahead. While evading is
	/// true, avoidDirection stays latched, so one sidestep heading is chosen per obstacle episode
	/// and cleared only when both sides are open.
	/// </summary>
	private bool obstacle;
	private bool evading;
	private Vector3 avoidDirection;
	/// <summary>
	/// The current wander or flight velocity. Init*RandomDir actions choose it and the matching
	/// Tick actions feed it to the motor each tick. The fly actions also start from its previous
	/// value.
	/// </summary>
	private Vector3 direction;

	/// <summary>
	/// Keyed by the node's string parameter, so repeaters and waits with different strings keep
	/// separate state, while nodes with the same string share it.
	/// </summary>
	private Dictionary<string, int> m_Counters = new Dictionary<string, int> ();
	private Dictionary<string, float> m_Timer = new Dictionary<string, float> ();

	/// <summary>
	/// Mobs spawned through InitSpawnChildAction. Destroyed entries are pruned before counting, and
	/// live ones are killed in OnDestory.
	/// </summary>
	private List<GameObject> children = new List<GameObject> ();

	/// <summary>
	/// Selects which behaviour library's TreeType enum and InstantiateTree factory Start uses to
	/// build the tree.
	/// </summary>
	public enum LibraryType
	{
		Terrestrial,
		Aquatic,
		Epic,
		Wild,
		NPC,
		Prehistoric,
		Countryside,
		WildAngry,
		Byrds,
		Fantasy,
		Pets,
		DragonLord
	}

	public LibraryType libraryType = LibraryType.Terrestrial;

	/// <summary>
	/// Records whether CheckPauseAnimation has zeroed the animation speeds, so speeds are only
	/// written when the window opens or closes.
	/// </summary>
	private bool isPaused = false;

	/// <summary>
	/// Unity runs this as a coroutine on enable, and RestartAI runs it again. The tree must be
	/// built before its Frequency is read, and the components must be cached before any side loop
	/// or tick runs.
	/// </summary>
	IEnumerator Start ()
	{
		switch (libraryType) {
		case LibraryType.Terrestrial:
			BLBehaviourLibrary.TreeType treeType = (BLBehaviourLibrary.TreeType)Enum.Parse (typeof(BLBehaviourLibrary.TreeType), tree);
			m_Tree = BLBehaviourLibrary.InstantiateTree (treeType, (BABehaviourLibrary_BehaviourImpl)this);
			break;
		case LibraryType.Aquatic:
			BLBehaviourLibraryWater.TreeType waterTreeType = (BLBehaviourLibraryWater.TreeType)Enum.Parse (typeof(BLBehaviourLibraryWater.TreeType), tree);
			m_Tree = BLBehaviourLibraryWater.InstantiateTree (waterTreeType, this);
			break;
		case LibraryType.Epic:
			BLBehaviourLibraryEpic.TreeType epicTreeType = (BLBehaviourLibraryEpic.TreeType)Enum.Parse (typeof(BLBehaviourLibraryEpic.TreeType), tree);
			m_Tree = BLBehaviourLibraryEpic.InstantiateTree (epicTreeType, this);
			break;
		case LibraryType.Wild:
			BLBehaviourLibraryWild.TreeType wildTreeType = (BLBehaviourLibraryWild.TreeType)Enum.Parse (typeof(BLBehaviourLibraryWild.TreeType), tree);
			m_Tree = BLBehaviourLibraryWild.InstantiateTree (wildTreeType, this);
			break;
		case LibraryType.NPC:
			BLBehaviourLibraryNPC.TreeType npcTreeType = (BLBehaviourLibraryNPC.TreeType)Enum.Parse (typeof(BLBehaviourLibraryNPC.TreeType), tree);
			m_Tree = BLBehaviourLibraryNPC.InstantiateTree (npcTreeType, this);
			break;
		case LibraryType.Prehistoric:
			BLBehaviourLibraryPrehistoric.TreeType prehistoricTreeType = (BLBehaviourLibraryPrehistoric.TreeType)Enum.Parse (typeof(BLBehaviourLibraryPrehistoric.TreeType), tree);
			m_Tree = BLBehaviourLibraryPrehistoric.InstantiateTree (prehistoricTreeType, this);
			break;
		case LibraryType.Countryside:
			BLBehaviourLibraryCountryside.TreeType countrysideTreeType = (BLBehaviourLibraryCountryside.TreeType)Enum.Parse (
					typeof(BLBehaviourLibraryCountryside.TreeType), tree);
			m_Tree = BLBehaviourLibraryCountryside.InstantiateTree (countrysideTreeType, this);
			break;
		case LibraryType.WildAngry:
			BLBehaviourLibraryWildAngry.TreeType wildAngryType = (BLBehaviourLibraryWildAngry.TreeType)Enum.Parse (typeof(BLBehaviourLibraryWildAngry.TreeType), tree);
			m_Tree = BLBehaviourLibraryWildAngry.InstantiateTree (wildAngryType, this);
			break;
		case LibraryType.Byrds:
			BLBehaviourLibraryByrds.TreeType byrdsType = (BLBehaviourLibraryByrds.TreeType)Enum.Parse (typeof(BLBehaviourLibraryByrds.TreeType), tree);
			m_Tree = BLBehaviourLibraryByrds.InstantiateTree (byrdsType, this);
			break;
		case LibraryType.Fantasy:
			BLBehaviourLibraryFantasy.TreeType fantasyType = (BLBehaviourLibraryFantasy.TreeType)Enum.Parse (typeof(BLBehaviourLibraryFantasy.TreeType), tree);
			m_Tree = BLBehaviourLibraryFantasy.InstantiateTree (fantasyType, this);
			break;
		case LibraryType.Pets:
			BLBehaviourLibraryPets.TreeType petsType = (BLBehaviourLibraryPets.TreeType)Enum.Parse (typeof(BLBehaviourLibraryPets.TreeType), tree);
			m_Tree = BLBehaviourLibraryPets.InstantiateTree (petsType, this);
			break;
		case LibraryType.DragonLord:
			BLBehaviourLibraryDragonLord.TreeType dragonLordType = (BLBehaviourLibraryDragonLord.TreeType)Enum.Parse (typeof(BLBehaviourLibraryDragonLord.TreeType), tree);
			m_Tree = BLBehaviourLibraryDragonLord.InstantiateTree (dragonLordType, this);
			break;
		}

		motor = GetComponent<AICharacterMotor>();
		health = GetComponent<Health>();
		// The error is only logged. The wait below would then divide 1 by 0.0f, giving an infinite
		// wait, so the tree never ticks.
		if(m_Tree.Frequency == 0.0f) {
			Debug.LogError("Behaviour Tree " + tree + " Frequency is set to 0");
		}
		// player keeps this first Player-tagged reference for the player-specific nodes. In this
		// class nothing else assigns it.
		target = GameObject.FindGameObjectWithTag("Player");
		player = target;
		speakControl = gameObject.GetComponent<SpeakBubbleControl>();
		manager = GameObject.FindGameObjectWithTag ("MOBManager").GetComponent<MOBManagement>();
		petList = GetComponent<PetList>();
		terrainLoader = MasterDatabase.instance.terrain;
		world = terrainLoader.world;
		hunger = GetComponent<Hunger>();
		mount = GetComponent<Mount>();
		// These loops run on their own schedules, independent of the tree's Frequency: 0.1 s (plus
		// 0.5 s after a hit) for obstacles and 1 s for targets.
		StartCoroutine(ObstacleCheck());
		if (canFlyAtStart) {
			StartCoroutine(FlyAtStart ());
		}
		StartCoroutine (SearchForTarget ());
		// For example, a Frequency of 5 ticks every 0.2 s. CheckPauseAnimation runs before the
		// window check, so animations freeze on the same step the window opens. A false AIUpdate
		// ends this coroutine, and only RestartAI starts a new one.
		while(Application.isPlaying) {
			yield return new WaitForSeconds(1 / m_Tree.Frequency);
			CheckPauseAnimation();

			if(Inventory.Instance.isWindowOpen())
				continue;

			if(!AIUpdate())
				break;
		}
		yield break;
	}

	/// <summary>
	/// Only pauses the states of `animation`. secondCharAnimation keeps playing while the inventory
	/// is open.
	/// </summary>
	private void CheckPauseAnimation() {
		if(Inventory.Instance.isWindowOpen()) {
			if(!isPaused){
				foreach (AnimationState state in animation) {
					state.speed = 0.0f;
				}
				
				isPaused = true;
			}
		} else {
			if(isPaused) {
				foreach (AnimationState state in animation) {
					state.speed = 1.0f;
				}
				
				isPaused = false;
			}
		}
	}

	/// <summary>
	/// Probes the voxel 1.5 units ahead at foot height and the one above it, only while walking. A
	/// wall two blocks high sets obstacle. avoidDirection is the creature's right vector scaled by
	/// direction's length, then normalized. A zero direction leaves it zero, and the consumers'
	/// sqrMagnitude &gt; 0.001 checks then keep their own heading.
	/// </summary>
	IEnumerator ObstacleCheck() {
		while(true) {
			Vector3i voxel = Vector3i.Floor(transform.forward * 1.5f + transform.position);
			if (!motor.swimming.swimming && !motor.flying.flying) {
				if (world[voxel.X, voxel.Y, voxel.Z].IsSolid) {
					if (world[voxel.X, voxel.Y + 1, voxel.Z].IsSolid) {
						obstacle = true;
						if(!evading) {
							avoidDirection = transform.right * direction.magnitude;
							avoidDirection.Normalize();
							evading = true;
						}
						// Pauses the probe so the creature has time to turn away before the next
						// sample.
						yield return new WaitForSeconds(0.5f);
					}
				}
			}
			// Clears only when both side probes are open, whatever lies ahead, so obstacle stays
			// true while a wall runs alongside. Swimming or flying makes both side probes false,
			// which clears it at once.
			if (!ObstacleRight() && !ObstacleLeft ()) {
				obstacle = false;
				evading = false;
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Null-tolerant: if one argument is null the other is returned, and if both are null the
	/// result is null. It compares squared distances, and a tie goes to mob2.
	/// </summary>
	GameObject Closest(GameObject mob1, GameObject mob2, Vector3 pos) {
		if (mob1 == null) return mob2;
		if (mob2 == null) return mob1;
		float x1 = (mob1.transform.position - pos).sqrMagnitude;
		float x2 = (mob2.transform.position - pos).sqrMagnitude;
		return x1 < x2 ? mob1 : mob2;
	}

	/// <summary>
	/// Waits until the end of the first frame before checking whether the creature is in mid-air.
	/// </summary>
	IEnumerator FlyAtStart () {
		yield return new WaitForEndOfFrame();
		if (FlyAtStartCheck()) {
			motor.flying.flying = true;
			Debug.Log("Flying at start");
		}
	}

	public enum MobType {
		Enemy,
		Pet,
		Animal,
		NPC
	}

	public MobType mobType;

	MOBManagement manager;
	/// <summary>
	/// Loops every second while a manager exists. Example for an Enemy: an animal 10 away, a pet 6
	/// away and the player 8 away give Closest(animal, pet) = pet (36 &lt; 100), then Closest(pet,
	/// player) = pet (36 &lt; 64).
	/// </summary>
	IEnumerator SearchForTarget() {
		while (true) {
			if (manager != null) {
				GameObject pet = null;
				if (!onlyPlayerAsTarget) {
					switch (mobType) {
					case MobType.Pet:
						// A pet weighs the nearest hostile (any Enemy, or an angry Animal or NPC)
						// against the nearest loot, and only considers loot that fits in its
						// inventory.
						GameObject loot = petList.closestLoot(transform.position);

						target = manager.closest (transform.position, (go) => {
							return go.CompareTag("Enemy")
								|| (go.CompareTag("Animal") && go.GetComponent<Health>().angry)
								|| (go.CompareTag("NPC") && go.GetComponent<Health>().angry);
						});
						if (loot != null) {
							// Block loot keeps its BlockLoot component on a child object, while
							// other loot carries Loot on its root, so each kind is read
							// differently.
							if (loot.name == "BlockLoot(Clone)") {
								if (inventory.CanCollect (loot.GetComponentInChildren<BlockLoot> ().item, loot.GetComponentInChildren<BlockLoot> ().data, loot.GetComponentInChildren<BlockLoot> ().count)) {
									target = Closest (target, loot, transform.position);
								}
							} else {
								if (inventory.CanCollect (loot.GetComponent<Loot> ().item, loot.GetComponent<Loot> ().data, loot.GetComponent<Loot> ().count)) {
									target = Closest (target, loot, transform.position);
								}
							}
						}
						break;
					// An NPC's candidates are the nearest Enemy, the player and the nearest pet,
					// taken in that order.
					case MobType.NPC:
						target = manager.closest (transform.position, (go) => { return go.CompareTag("Enemy"); });
						pet = PetList.closestPet(transform.position);
						target = Closest (target, player, transform.position);
						target = Closest (target, pet, transform.position);
						break;
					case MobType.Enemy:
						target = manager.closest (transform.position, (go) => { return go.CompareTag("Animal") || go.CompareTag ("NPC"); });
						pet = PetList.closestPet(transform.position);
						target = Closest (target, pet, transform.position);
						target = Closest (target, player, transform.position);
						break;
					case MobType.Animal:
						target = manager.closest (transform.position, (go) => { return go.CompareTag("Enemy") || go.CompareTag ("NPC"); });
						pet = PetList.closestPet(transform.position);
						target = Closest (target, pet, transform.position);
						target = Closest (target, player, transform.position);
						break;
					}
				} else {
					// The previous target is not reset here, so it stays a candidate against the
					// pet and the player.
					pet = PetList.closestPet(transform.position);
					target = Closest (target, pet, transform.position);
					target = Closest (target, player, transform.position);
				}
			}
			yield return new WaitForSeconds(1);
		}
	}

	/// <summary>
	/// While mounted, movement input is zeroed and false is returned, which ends Start's loop. Only
	/// RestartAI resumes ticking. Otherwise the loop continues only while the root Tick returns
	/// Running.
	/// </summary>
	private bool AIUpdate() {
		if (mount != null && mount.mounted) {
			motor.SetInputMoveDirection (AIMoveType.WalkTowardsForward, Vector3.zero);
			return false;
		}
		return m_Tree.Tick () == BehaveResult.Running;
	}

	/// <summary>
	/// True only while walking and the voxel two below the floored position is empty, meaning the
	/// creature spawned in the air.
	/// </summary>
	public bool FlyAtStartCheck() {
		Vector3i voxel = Vector3i.Floor(transform.position);
		if (!motor.swimming.swimming && !motor.flying.flying) {
			if (!world[voxel.X, voxel.Y - 2, voxel.Z].IsSolid) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Uses the same two-high solid test as ObstacleCheck, 1.5 units to the right. ObstacleLeft
	/// mirrors it to the left.
	/// </summary>
	public bool ObstacleRight() {
		Vector3i voxel = Vector3i.Floor(transform.right * 1.5f + transform.position);
		if (!motor.swimming.swimming && !motor.flying.flying) {
			if (world[voxel.X, voxel.Y, voxel.Z].IsSolid) {
				if (world[voxel.X, voxel.Y + 1, voxel.Z].IsSolid) {
					return true;
				}
			}
		}
		return false;
	}

	public bool ObstacleLeft() {
		Vector3i voxel = Vector3i.Floor(-transform.right * 1.5f + transform.position);
		if (!motor.swimming.swimming && !motor.flying.flying) {
			if (world[voxel.X, voxel.Y, voxel.Z].IsSolid) {
				if (world[voxel.X, voxel.Y + 1, voxel.Z].IsSolid) {
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Reruns the whole Start sequence, including a fresh tree and fresh side coroutines; the
	/// earlier ones are stopped first, so each restart leaves one of each. Unity cannot start
	/// coroutines on an inactive object, hence the check.
	/// </summary>
	public void RestartAI() {
		if(gameObject.activeSelf) {
			StopAllCoroutines();
			StartCoroutine(Start());
		}
	}

#region Actions

	/// <summary>
	/// Crossfades over 0.3 s to the clip named by the string parameter. The paired Tick returns
	/// Success once that clip stops playing, so a looping clip keeps it Running.
	/// </summary>
	public override BehaveResult InitStartAnimationAction(Tree sender)
	{
		animation.CrossFade(sender.ActiveStringParameter, 0.3f);
		return BehaveResult.Running;
	}

	public BehaveResult TickWaitAnimationAction(Tree sender)
	{
		if (animation.IsPlaying(sender.ActiveStringParameter))
			return BehaveResult.Running;
		return BehaveResult.Success;
	}

	/// <summary>
	/// Sets the component's wrap mode to Once so the clip ends and TickWaitAnimationOnceAction can
	/// report Success.
	/// </summary>
	public override BehaveResult InitStartAnimationOnceAction(Tree sender)
	{
		animation.wrapMode = WrapMode.Once;
		animation.CrossFade(sender.ActiveStringParameter, 0.3f);
		return BehaveResult.Running;
	}

	public BehaveResult TickWaitAnimationOnceAction(Tree sender)
	{
		if (animation.IsPlaying(sender.ActiveStringParameter))
			return BehaveResult.Running;
		return BehaveResult.Success;
	}

	/// <summary>
	/// A normalized random horizontal heading. A zero vector fails the guard and leaves the
	/// creature standing. Example: maxForwardSpeed 4 and parameter 0.5 give a speed of 2.
	/// </summary>
	public override BehaveResult InitWalkRandomDirAction(Tree sender)
	{
		Vector2 dir = UnityEngine.Random.insideUnitCircle;
		dir.Normalize();
		direction = new Vector3 (dir.x, 0, dir.y);
		if (direction.sqrMagnitude > 0.0001) {
			direction.Normalize ();
			direction = direction * motor.movement.maxForwardSpeed * sender.ActiveFloatParameter;
			motor.lookat = Quaternion.LookRotation (direction);
		}
		return BehaveResult.Running;
	}

	/// <summary>
	/// Passes the stored direction unchanged every tick. Only the look rotation changes while an
	/// obstacle is being avoided.
	/// </summary>
	public override BehaveResult TickWalkRandomDirAction(Tree sender)
	{
		if (obstacle && avoidDirection.sqrMagnitude > 0.001f) {
			motor.lookat = Quaternion.LookRotation(avoidDirection);
		}
		motor.SetInputMoveDirection (AIMoveType.WalkTowardsForward, direction);
		return BehaveResult.Running;
	}

	/// <summary>
	/// Perturbs the previous velocity rather than the unit heading. For example, with a stored
	/// speed of 8 a random change of 1.5 turns the heading by at most about 11 degrees. Climb is
	/// capped by clamping y to 0.4 and renormalizing. On ground or water y is made non-negative so
	/// the flight never starts downward.
	/// </summary>
	public BehaveResult InitFlyRandomDirAction(Tree sender)
	{
		Vector3 change = UnityEngine.Random.onUnitSphere;
		direction += change * 1.5f;
		direction.Normalize ();
		if (direction.y > 0.4f) {
			direction.y = 0.4f;
			direction.Normalize ();
		}
		if (motor.grounded || motor.swimming.swimming) {
			direction.y = Mathf.Abs (direction.y);
		}
		direction.Normalize();
		direction = direction * motor.flying.flySpeed * sender.ActiveFloatParameter;
		motor.lookat = Quaternion.LookRotation (direction);
		return BehaveResult.Running;
	}

	public BehaveResult TickFlyRandomDirAction(Tree sender)
	{
		if (obstacle && avoidDirection.sqrMagnitude > 0.001f) {
			motor.lookat = Quaternion.LookRotation(avoidDirection);
		}
		motor.SetInputMoveDirection (AIMoveType.WalkTowardsForward, direction);
		return BehaveResult.Running;
	}

	/// <summary>
	/// Like InitFlyRandomDirAction, but y is forced to 0 so the new heading stays level.
	/// </summary>
	public override BehaveResult InitFlyRandomDirHorisontalAction(Tree sender)
	{
		Vector3 change = UnityEngine.Random.onUnitSphere;
		direction += change * 1.5f;
		direction.Normalize ();
		if (direction.y > 0.0f || direction.y < 0.0f) {
			direction.y = 0;
			direction.Normalize ();
		}
		if (motor.grounded || motor.swimming.swimming) {
			direction.y = Mathf.Abs (direction.y);
		}
		direction.Normalize();
		direction = direction * motor.flying.flySpeed * sender.ActiveFloatParameter;
		motor.lookat = Quaternion.LookRotation (direction);
		return BehaveResult.Running;
	}

	public override BehaveResult TickFlyRandomDirHorisontalAction(Tree sender)
	{
		if (obstacle && avoidDirection.sqrMagnitude > 0.001f) {
			motor.lookat = Quaternion.LookRotation(avoidDirection);
		}
		motor.SetInputMoveDirection (AIMoveType.WalkTowardsForward, direction);
		return BehaveResult.Running;
	}

	/// <summary>
	/// Zeroes both the input and the current velocity and succeeds on the same tick.
	/// </summary>
	public override BehaveResult InitStopAction(Tree sender)
	{
		motor.SetInputMoveDirection (AIMoveType.WalkTowardsForward, Vector3.zero);
		motor.movement.velocity = Vector3.zero;
		return BehaveResult.Success;
	}

	public override void Reset(Tree sender)
	{
	}

	/// <summary>
	/// Ignores priority order and picks uniformly at random. With 3 ids, each has a 1/3 chance,
	/// because the integer Range excludes its upper bound.
	/// </summary>
	public override int SelectTopPriority(Tree sender, params int[] ids)
	{
		int nIndex = UnityEngine.Random.Range(0, ids.Length);
		return ids[nIndex];
	}

	/// <summary>
	/// Counts entries per string key. With parameter 3, the first three Inits return Running and
	/// the fourth returns Failure. Only ResetRepeaterDecorator sets the count back to 0.
	/// </summary>
	public BehaveResult InitRepeaterDecorator(Tree sender)
	{
		if (!m_Counters.ContainsKey(sender.ActiveStringParameter))
		{
			m_Counters[sender.ActiveStringParameter] = 0;
		}
		
		if (++m_Counters[sender.ActiveStringParameter] > sender.ActiveFloatParameter)
		{
			return BehaveResult.Failure;
		}
		
		return BehaveResult.Running;
	}

	public BehaveResult TickRepeaterDecorator(Tree sender)
	{
		return BehaveResult.Running;
	}

	public void ResetRepeaterDecorator(Tree sender)
	{
		m_Counters[sender.ActiveStringParameter] = 0;
	}

	/// <summary>
	/// Stores the start time under the string key. TickWaitAction returns Success once the float
	/// parameter's seconds have passed, and needs this Init to have run for that key first.
	/// </summary>
	public override BehaveResult InitWaitAction(Tree sender)
	{
		m_Timer[sender.ActiveStringParameter] = Time.time;
		return BehaveResult.Running;
	}

	public override BehaveResult TickWaitAction(Tree sender)
	{
		if (Time.time - m_Timer[sender.ActiveStringParameter] < sender.ActiveFloatParameter)
		{
			return BehaveResult.Running;
		}
		return BehaveResult.Success;
	}
	
	/// <summary>
	/// Same timing as the wait, but expiry returns Failure, which ends the decorated child.
	/// </summary>
	public override BehaveResult InitDurationDecorator(Tree sender)
	{
		m_Timer[sender.ActiveStringParameter] = Time.time;
		return BehaveResult.Running;
	}
	
	public override BehaveResult TickDurationDecorator(Tree sender)
	{
		if (Time.time - m_Timer[sender.ActiveStringParameter] < sender.ActiveFloatParameter)
		{
			return BehaveResult.Running;
		}
		
		return BehaveResult.Failure;
	}

	/// <summary>
	/// Has four gates in order: not creative mode, within attackRange (compared squared, so 3 means
	/// more than 9 is rejected), inside the forward cone, and no solid voxel on the ray between
	/// target and self.
	/// </summary>
	public bool CanAttack()
	{
		if (target == null) {
			return false;
		}
		if (TerrainLoader.Mode == WorldMode.Creative) {
			return false;
		}
		Vector3 offset = target.transform.position - transform.position;
		if (offset.sqrMagnitude > attackRange * attackRange) {
			return false;
		}
		Vector3 fwd = transform.forward;
		float dot = Vector3.Dot(offset.normalized, fwd);
		if (dot < attackForwardCosine) {
			return false;
		}
		if (terrainLoader.RayCastForSolid(target.transform.position, transform.position)) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Same gates as CanAttack except the range test, since projectiles home in from any distance.
	/// </summary>
	public bool CanAttackFireball()
	{
		if (target == null) {
			return false;
		}
		if (TerrainLoader.Mode == WorldMode.Creative) {
			return false;
		}
		Vector3 fwd = transform.forward;
		Vector3 offset = target.transform.position - transform.position;
		float dot = Vector3.Dot(offset.normalized, fwd);
		if (dot < attackForwardCosine) {
			return false;
		}
		if (terrainLoader.RayCastForSolid(target.transform.position, transform.position)) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Picks a random horizontal look direction. Only the look rotation changes, not movement.
	/// </summary>
	public override BehaveResult InitRandomRotateAction(Tree sender)
	{
		Vector3 dir = new Vector3(UnityEngine.Random.Range(-1f, 1f), 0, UnityEngine.Random.Range(-1f, 1f));
		motor.lookat = Quaternion.LookRotation(dir);
		return BehaveResult.Running;
	}

	/// <summary>
	/// dir is normalized before y is dropped, so a target far above yields a short horizontal
	/// vector, and the 0.001 guard avoids a zero look rotation directly above or below. Movement
	/// follows transform.forward, so the creature goes where the motor has actually turned.
	/// </summary>
	public override BehaveResult TickSeekTargetAction(Tree sender)
	{
		Vector3 dir = target.transform.position - transform.position;
		dir.Normalize();
		if (!seekUpDown) {
			dir.y = 0;
		}
		if (!obstacle) {
			if (dir.sqrMagnitude > 0.001f) {
				motor.lookat = Quaternion.LookRotation (dir);
			}
		} else {
			if (avoidDirection.sqrMagnitude > 0.001f) {
				motor.lookat = Quaternion.LookRotation(avoidDirection);
			}
		}
		motor.SetInputMoveDirection (AIMoveType.WalkTowardsForward, transform.forward * motor.movement.maxForwardSpeed);
		ChasingTalk ();
		// if can attack return success, thus causing an immediate transition to the attack action.
		if (CanAttack())
		{
			return BehaveResult.Success;
		}
		return BehaveResult.Running;
	}

	/// <summary>
	/// Also succeeds when the target is more than 5 units above, so the tree can switch to a flying
	/// branch.
	/// </summary>
	public override BehaveResult TickDragonSeekTargetAction(Tree sender)
	{
		Vector3 dir = target.transform.position - transform.position;
		dir.Normalize();
		if (!seekUpDown) {
			dir.y = 0;
		}
		if (!obstacle) {
			motor.lookat = Quaternion.LookRotation (dir);
		} else {
			if (avoidDirection.sqrMagnitude > 0.001f) {
				motor.lookat = Quaternion.LookRotation(avoidDirection);
			}
		}
		motor.SetInputMoveDirection (AIMoveType.WalkTowardsForward, transform.forward * motor.movement.maxForwardSpeed);
		ChasingTalk ();
		// if can attack return success, thus causing an immediate transition to the attack action.
		if (CanAttack())
		{
			return BehaveResult.Success;
		}
		if (target.transform.position.y > transform.position.y + 5) {
			return BehaveResult.Success;
		}
		return BehaveResult.Running;
	}

	/// <summary>
	/// Without a player this returns Success. Otherwise it only ever returns Running, so an
	/// enclosing decorator must end it.
	/// </summary>
	public override BehaveResult TickSeekPlayerAction(Tree sender)
	{
		if (player == null) {
			return BehaveResult.Success;
		}
		Vector3 dir = player.transform.position - transform.position;
		dir.Normalize();
		if (!seekUpDown) {
			dir.y = 0;
		}
		if (!obstacle) {
			motor.lookat = Quaternion.LookRotation (dir);
		} else {
			if (avoidDirection.sqrMagnitude > 0.001f) {
				motor.lookat = Quaternion.LookRotation(avoidDirection);
			}
		}
		motor.SetInputMoveDirection (AIMoveType.WalkTowardsForward, transform.forward * motor.movement.maxForwardSpeed);
		return BehaveResult.Running;
	}

	public override BehaveResult TickDragonSeekPlayerAction(Tree sender)
	{
		if (player == null) {
			return BehaveResult.Success;
		}
		Vector3 dir = player.transform.position - transform.position;
		dir.Normalize();
		if (!seekUpDown) {
			dir.y = 0;
		}
		if (!obstacle) {
			motor.lookat = Quaternion.LookRotation (dir);
		} else {
			if (avoidDirection.sqrMagnitude > 0.001f) {
				motor.lookat = Quaternion.LookRotation(avoidDirection);
			}
		}
		motor.SetInputMoveDirection (AIMoveType.WalkTowardsForward, transform.forward * motor.movement.maxForwardSpeed);
		if (player.transform.position.y > transform.position.y + 5) {
			return BehaveResult.Success;
		}
		return BehaveResult.Running;
	}

	public BehaveResult InitLookAtTargetAction(Tree sender)
	{
		return BehaveResult.Running;
	}

	/// <summary>
	/// dir is left unnormalized because LookRotation needs only its direction. A null target ends
	/// the action with Success.
	/// </summary>
	public BehaveResult TickLookAtTargetAction(Tree sender)
	{
		if (target == null) {
			return BehaveResult.Success;
		}
		Vector3 dir = target.transform.position - transform.position;
		if (!seekUpDown) {
			dir.y = 0;
		}
		motor.lookat = Quaternion.LookRotation(dir);
		return BehaveResult.Running;
	}

	public override BehaveResult InitFacePlayerAction(Tree sender)
	{
		return BehaveResult.Running;
	}

	public override BehaveResult TickFacePlayerAction(Tree sender)
	{
		if (player == null) {
			return BehaveResult.Success;
		}
		Vector3 dir = player.transform.position - transform.position;
		if (!seekUpDown) {
			dir.y = 0;
		}
		motor.lookat = Quaternion.LookRotation(dir);
		return BehaveResult.Running;
	}

	/// <summary>
	/// Decorators here return Running to let the child keep going and Failure to end it.
	/// </summary>
	public override BehaveResult TickWhileNotCreativeDecorator(Tree sender)
	{
		if (TerrainLoader.Mode == WorldMode.Creative) {
			return BehaveResult.Failure;
		}
		return BehaveResult.Running;
	}

	/// <summary>
	/// A null target counts as out of range, so the child keeps running. With parameter 4, it fails
	/// once the squared distance drops below 16.
	/// </summary>
	public override BehaveResult TickWhileTargetNotInRangeDecorator(Tree sender)
	{
		if (target == null) {
			return BehaveResult.Running;
		}
		float sqrdist = (target.transform.position - transform.position).sqrMagnitude;
		if (sqrdist < sender.ActiveFloatParameter * sender.ActiveFloatParameter) {
			return BehaveResult.Failure;
		}
		return BehaveResult.Running;
	}

	public override BehaveResult TickWhilePlayerNotInRangeDecorator(Tree sender)
	{
		if (player == null) {
			return BehaveResult.Running;
		}
		float sqrdist = (player.transform.position - transform.position).sqrMagnitude;
		if (sqrdist < sender.ActiveFloatParameter * sender.ActiveFloatParameter) {
			return BehaveResult.Failure;
		}
		return BehaveResult.Running;
	}

	/// <summary>
	/// Pet-tagged targets count as the player here.
	/// </summary>
	public override BehaveResult TickWhileTargetIsPlayerDecorator(Tree sender)
	{
		if (target == null) {
			return BehaveResult.Failure;
		}
		if (target.CompareTag("Player") || target.CompareTag ("Pet")) {
			return BehaveResult.Running;
		}
		return BehaveResult.Failure;
	}

	public override BehaveResult TickWhileTargetIsMobDecorator(Tree sender)
	{
		if (target == null) {
			return BehaveResult.Failure;
		}
		if (target.CompareTag("Enemy") || target.CompareTag ("NPC") || target.CompareTag ("Animal")) {
			return BehaveResult.Running;
		}
		return BehaveResult.Failure;
	}

	public override BehaveResult TickWhileTargetIsLootDecorator(Tree sender)
	{
		if (target == null) {
			return BehaveResult.Failure;
		}
		if (target.CompareTag("Loot")) {
			return BehaveResult.Running;
		}
		return BehaveResult.Failure;
	}

	public override BehaveResult TickWhileAliveDecorator(Tree sender)
	{
		if (!health.IsDead())
			return BehaveResult.Running;
		return BehaveResult.Failure;
	}

	public override BehaveResult InitIsAliveAction(Tree sender)
	{
		return BehaveResult.Running;
	}

	public override BehaveResult TickIsAliveAction(Tree sender)
	{
		if (!health.IsDead()) {
			return BehaveResult.Success;
		}
		return BehaveResult.Failure;
	}

	public override BehaveResult TickIfCanAttackDecorator(Tree sender)
	{
		if (CanAttack())
			return BehaveResult.Running;
		return BehaveResult.Failure;
	}

	/// <summary>
	/// Unlike the NotInRange variant, a null target fails here.
	/// </summary>
	public override BehaveResult TickWhileTargetInRangeDecorator(Tree sender)
	{
		if (target == null) {
			return BehaveResult.Failure;;
		}
		float dist = (target.transform.position - transform.position).sqrMagnitude;
		if (dist >= sender.ActiveFloatParameter * sender.ActiveFloatParameter) {
			return BehaveResult.Failure;
		}
		return BehaveResult.Running;
	}
	
	public override BehaveResult TickWhilePlayerInRangeDecorator(Tree sender)
	{
		if (player == null) {
			return BehaveResult.Failure;;
		}
		float dist = (player.transform.position - transform.position).sqrMagnitude;
		if (dist >= sender.ActiveFloatParameter * sender.ActiveFloatParameter) {
			return BehaveResult.Failure;
		}
		return BehaveResult.Running;
	}

	/// <summary>
	/// The parameter is a fraction of maxHealth. For example, 0.3 with a max of 200 keeps running
	/// while curHealth is at least 60. TickWhileNotHealthDecorator is the exact complement.
	/// </summary>
	public override BehaveResult TickWhileHealthDecorator(Tree sender)
	{
		if (health.curHealth >= health.maxHealth * sender.ActiveFloatParameter) {
			return BehaveResult.Running;
		}
		return BehaveResult.Failure;
	}

	public override BehaveResult TickWhileNotHealthDecorator(Tree sender)
	{
		if (health.curHealth < health.maxHealth * sender.ActiveFloatParameter) {
			return BehaveResult.Running;
		}
		return BehaveResult.Failure;
	}

	public override BehaveResult InitEvadeTargetAction(Tree sender)
	{
		return BehaveResult.Running;
	}

	/// <summary>
	/// Heads straight away from the target. A string parameter of "Once" makes this a single-tick
	/// nudge that succeeds at once.
	/// </summary>
	public override BehaveResult TickEvadeTargetAction(Tree sender)
	{
		Vector3 dir = -target.transform.position + transform.position;
		dir.Normalize();
		if (!seekUpDown) {
			dir.y = 0;
		}
		if (!obstacle) {
			motor.lookat = Quaternion.LookRotation (dir);
		} else {
			if (avoidDirection.sqrMagnitude > 0.001f) {
				motor.lookat = Quaternion.LookRotation(avoidDirection);
			}
		}
		motor.SetInputMoveDirection(AIMoveType.WalkTowardsForward, transform.forward * motor.movement.maxForwardSpeed);
		AvoidTalk ();
		if (sender.ActiveStringParameter == "Once") {
			return BehaveResult.Success;
		}
		return BehaveResult.Running;
	}

	/// <summary>
	/// Damage is passed as a negative health change. For example, attackDamage 10 with hungerDamage
	/// 0.5 in hardcore mode gives -10 × 0.5 × 2 = -10. The action returns Success even when the
	/// attack is not possible, so a miss never fails the tree.
	/// </summary>
	public override BehaveResult InitAttackAction(Tree sender)
	{
		if (CanAttack ()) {
			HealthBase hb = target.GetComponent<HealthBase>();
			if (hb != null) {
				float damage = -attackDamage;
				if (hunger != null) {
					damage *= hunger.hungerDamage;
				}
				if (TerrainLoader.Mode == WorldMode.Hardcore) {
					damage *= 2;
				}
				hb.Attacked(damage, health, null, InvEffect.Identifier.NormalDamage);
				if (hb.IsDead()) {
					KillTalk();
					Analytics.LogEvent("Killed", "by:" + gameObject.name, "what:" + target.gameObject.name);
				}
				if (attackParticles != null) {
					GameObject particles = Instantiate(attackParticles, particlesSpawnPoint.position, transform.rotation) as GameObject;
				}
			}
		}
		return BehaveResult.Success;
	}

	/// <summary>
	/// The string parameter selects the spell. Fireball launches one random homing prefab, which
	/// needs CanAttackFireball. MagicBlast and Heal do not check the target at all.
	/// </summary>
	public override BehaveResult InitAttackWizardAction(Tree sender)
	{
		if (sender.ActiveStringParameter == "Fireball") {
			if (CanAttackFireball ()) {
				if (fireball.fireBalls.Length > 0) {
					GameObject ball = Instantiate (fireball.fireBalls [UnityEngine.Random.Range (0, fireball.fireBalls.Length)], fireball.spawnPoint.position, transform.rotation) as GameObject;
					Homing homing = ball.GetComponent<Homing> ();
					homing.InitSettings (target.transform, health, fireball.speed, fireball.rotationSpeed, fireball.radius, fireball.demage);
				}
			}
		}

		if (sender.ActiveStringParameter == "MagicBlast") {
			if (blastEffect != null) {
				GameObject spawn = Instantiate(blastEffect, new Vector3(transform.position.x, transform.position.y + effectOffset, transform.position.z), transform.rotation) as GameObject;
				spawn.transform.parent = gameObject.transform;
			}
			// Damage falls linearly from full at the centre to 0 at attackRange. For example, with
			// range 5 and attackDamage 20, a collider 2 units away gets pct = 0.6 × 20 = 12,
			// applied as -12.
			Vector3 origin = transform.position;
			Collider[] colliders = Physics.OverlapSphere(origin, attackRange);
			foreach (Collider c in colliders) {
				Vector3 pos = c.ClosestPointOnBounds(origin);
				float dist = Vector3.Distance(pos, origin);
				float pct = 1.0f - Mathf.Clamp01(dist / attackRange);
				pct *= attackDamage;
				
				Health hit = c.GetComponent<Health>();
				PlayerHealth hit2 = c.GetComponent<PlayerHealth>();
				if (hit != null) {
					if (hit.gameObject != gameObject) {
						hit.Attacked(-pct, health, null, InvEffect.Identifier.Magic);
					}
				}
				if (hit2 != null) {
					hit2.GetAttacked(-pct);
				}
			}
			
		} else if (sender.ActiveStringParameter == "Heal") {
			if (healEffect != null) {
				GameObject spawn = Instantiate(healEffect, new Vector3(transform.position.x, transform.position.y + effectOffset, transform.position.z), transform.rotation) as GameObject;
				spawn.transform.parent = gameObject.transform;
			}
			// The heal amount is the node's float parameter.
			health.AddjustCurrentHealth(sender.ActiveFloatParameter);
		}
		return BehaveResult.Success;
	}

	/// <summary>
	/// Succeeds immediately. The launch and the 1 s model toggle happen in LaunchRocket.
	/// </summary>
	public override BehaveResult InitAttackMechRocketAction(Tree sender)
	{
		StartCoroutine(LaunchRocket());
		return BehaveResult.Success;
	}


	/// <summary>
	/// Needs a clear line and at least one rocket. It hides fireballModel, consumes one rocket, and
	/// deals fireball damage plus attackDamage. The model is shown again after 1 s whether or not
	/// anything was fired.
	/// </summary>
	private IEnumerator LaunchRocket()
	{
		int rockets = rocketsCount;
		if (CanAttackFireball () && rockets > 0) {
			if (fireball.fireBalls.Length > 0) {
				fireballModel.SetActive(false);
				GameObject ball = Instantiate (fireball.fireBalls [UnityEngine.Random.Range (0, fireball.fireBalls.Length)], fireball.spawnPoint.position, transform.rotation) as GameObject;
				Homing homing = ball.GetComponent<Homing> ();
				homing.InitSettings (target.transform, health, fireball.speed, fireball.rotationSpeed, fireball.radius, fireball.demage + attackDamage);
				inventory.Consume("Rockets", 0, 1);
				Debug.Log("Homing missile launched");
			}
		}
		yield return new WaitForSeconds(1.0f);
		fireballModel.SetActive(true);
	}

	public override BehaveResult TickWhileHaveRocketsDecorator(Tree sender)
	{
		int rockets = rocketsCount;
		if (rockets < 1) {
			return BehaveResult.Failure;
		}
		return BehaveResult.Running;
	}

	public override BehaveResult InitAttackSnowballsAction(Tree sender)
	{
		StartCoroutine(ThrowSnowball());
		return BehaveResult.Success;
	}

	/// <summary>
	/// Shows the held model for a 0.3 s wind-up, then rechecks CanAttackFireball because the target
	/// may have moved. The model stays hidden after a throw until the next call shows it.
	/// </summary>
	private IEnumerator ThrowSnowball()
	{
		fireballModel.SetActive(true);
		yield return new WaitForSeconds(0.3f);
		if (CanAttackFireball () && fireball.fireBalls.Length > 0) {
				fireballModel.SetActive(false);
				GameObject ball = Instantiate (fireball.fireBalls [UnityEngine.Random.Range (0, fireball.fireBalls.Length)], fireball.spawnPoint.position, transform.rotation) as GameObject;
				Homing homing = ball.GetComponent<Homing> ();
				homing.InitSettings (target.transform, health, fireball.speed, fireball.rotationSpeed, fireball.radius, fireball.demage + attackDamage);

		}
		yield return new WaitForSeconds(1.0f);
	}

	public override BehaveResult InitJumpTowardTargetAction(Tree sender)
	{
		animation.CrossFade(sender.ActiveStringParameter, 0.3f);
		motor.SetInputJumpAuto ();
		return BehaveResult.Running;
	}

	public override BehaveResult InitJumpAction(Tree sender)
	{
		motor.SetInputJumpAuto ();
		return BehaveResult.Success;
	}

	/// <summary>
	/// Faces the target and drives forward at maxForwardSpeed scaled by the float parameter.
	/// </summary>
	public override BehaveResult TickJumpTowardTargetAction(Tree sender)
	{
		Vector3 dir = target.transform.position - transform.position;
		
		if (!seekUpDown) {
			dir.y = 0;
		}
		motor.lookat = Quaternion.LookRotation (dir);
			dir.Normalize();
		motor.SetInputMoveDirection (AIMoveType.WalkTowardsForward, transform.forward * motor.movement.maxForwardSpeed * sender.ActiveFloatParameter);
		return BehaveResult.Running;
	}

	/// <summary>
	/// Prunes destroyed children, then spawns only while the count is below the float parameter.
	/// The spawn point lies on a ring between childRange and childRange + 2 around the creature,
	/// raised by childOffset. The type name is the text after the last "/", so "Folder/Name" gives
	/// "Name". Coordinates are cast to int, which truncates toward zero, so -2.7 becomes -2.
	/// AddChild registers the spawned mob.
	/// </summary>
	public override BehaveResult InitSpawnChildAction(Tree sender)
	{
		children = children.Where (c => c != null).ToList ();
		if (children.Count < sender.ActiveFloatParameter) {
			Vector3 pos = transform.position;
			Vector3 randpos = (Vector3)(UnityEngine.Random.insideUnitCircle.normalized
				                * UnityEngine.Random.Range (childRange, childRange + 2));
			Vector3 spawnpos = (new Vector3 (randpos.x, childOffset, randpos.y) + pos);
			int lastbackslash = sender.ActiveStringParameter.LastIndexOf ("/") + 1;
			string childTypeName = sender.ActiveStringParameter.Substring (lastbackslash);
			MOBTypes childType = Helper.ParseEnum<MOBTypes> (childTypeName);
			for(int i = 0; i < children.Count; i++){
				// With spawnSameIdChild false, an existing child whose name is the type name plus
				// "(Clone)" blocks the spawn.
				if(children[i].name == childTypeName + "(Clone)" && !spawnSameIdChild){
					Debug.Log("Tryed to spawn children what allready exist (abort): "+children[i].name);
					return BehaveResult.Running;
				}
			}
			manager.ForceSpawn (new Vector3i ((int)spawnpos.x, (int)spawnpos.y, (int)spawnpos.z), childType, -1, AddChild);
		}
		return BehaveResult.Running;
	}

	void AddChild(GameObject child) {
		children.Add (child);
	}

	/// <summary>
	/// Unity calls OnDisable when the object is destroyed too, so children are killed in either
	/// case.
	/// </summary>
	public void OnDisable()
	{
		OnDestory ();
	}

	/// <summary>
	/// Sends a -10000 health change to every live child. A receiver is not required, so children
	/// without that method are skipped silently.
	/// </summary>
	public void OnDestory()
	{
		foreach (GameObject go in children) {
			if (go != null) {
				go.SendMessage("AddjustCurrentHealth", -10000, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public override BehaveResult InitDestroyAction(Tree sender)
	{
		Destroy(gameObject);
		return BehaveResult.Success;
	}

	/// <summary>
	/// The death counts as a player kill when the last target was the player or a pet.
	/// </summary>
	public override BehaveResult InitNotifyDeathAction(Tree sender)
	{
		bool killedByPlayer = target == player || PetList.IsPet(target);
		health.NotifyDeath(killedByPlayer);
		return BehaveResult.Success;
	}

	public override BehaveResult InitAdjustExperienceAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public override BehaveResult InitPetExperienceAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public override BehaveResult InitPetLoseExperienceAction(Tree sender)
	{
		base.InitPetLoseExperienceAction(sender);
		gameObject.SendMessage("LostExp", SendMessageOptions.DontRequireReceiver);
		return BehaveResult.Success;
	}

	/// <summary>
	/// The coroutine runs on MasterDatabase's instance so it survives InitDestroyAction destroying
	/// this object. The effect is instantiated before the first yield, while the position is still
	/// valid.
	/// </summary>
	public override BehaveResult InitDieEffectAction(Tree sender)
	{
		MasterDatabase.instance.StartCoroutine (SpawnDeath ());
		return BehaveResult.Success;
	}

	IEnumerator SpawnDeath()
	{
		GameObject spawn = Instantiate(dieEffect, new Vector3(transform.position.x, transform.position.y + effectOffset, transform.position.z), transform.rotation) as GameObject;
		yield return new WaitForSeconds(0.1f);
		spawn.SetActive(true);
	}

	/// <summary>
	/// The health seen on the previous tick. It starts at 0 and is updated on every tick.
	/// </summary>
	private float previoushealth;
	/// <summary>
	/// Returns Failure on the single tick where health dropped since the previous tick. For
	/// example, 50 then 42 fails once, and the next tick at 42 runs again.
	/// </summary>
	public override BehaveResult TickWhileNotHitDecorator(Tree sender)
	{
		if ((health.curHealth >= previoushealth && !instantHitAnimation) || (health.curHealth >= previoushealth && instantHitAnimation)) {
			previoushealth = health.curHealth;
			return BehaveResult.Running;
		}
		previoushealth = health.curHealth;
		return BehaveResult.Failure;
	}

	public override BehaveResult TickWhileNotAngryDecorator(Tree sender)
	{
		if (!health.angry) {
			return BehaveResult.Running;
		}
		return BehaveResult.Failure;
	}

	public override BehaveResult TickWhileAngryDecorator(Tree sender)
	{
		if (health.angry) {
			return BehaveResult.Running;
		}
		return BehaveResult.Failure;
	}

	/// <summary>
	/// Returns Success or Failure rather than Running, so it acts as a one-shot condition.
	/// TickIfNotFlyingDecorator is its inverse.
	/// </summary>
	public BehaveResult TickIfFlyingDecorator(Tree sender)
	{
		if (this.motor.flying.flying) {
			return BehaveResult.Success;
		}
		return BehaveResult.Failure;
	}

	public BehaveResult TickIfNotFlyingDecorator(Tree sender)
	{
		if (this.motor.flying.flying) {
			return BehaveResult.Failure;
		}
		return BehaveResult.Success;
	}

	/// <summary>
	/// Uses the same 5-unit height threshold as the dragon seek actions.
	/// </summary>
	public override BehaveResult TickIfTargetHighDecorator(Tree sender)
	{
		if (target.transform.position.y > transform.position.y + 5) {
			return BehaveResult.Success;
		}
		return BehaveResult.Failure;
	}

	public override BehaveResult TickIfPlayerHighDecorator(Tree sender)
	{
		if (player == null) {
			return BehaveResult.Failure;
		}
		if (player.transform.position.y > transform.position.y + 5) {
			return BehaveResult.Success;
		}
		return BehaveResult.Failure;
	}

	/// <summary>
	/// The parameter is a probability. For example, 0.25 succeeds on about a quarter of the calls.
	/// </summary>
	public BehaveResult TickIfRandomDecorator(Tree sender)
	{
		if (UnityEngine.Random.value < sender.ActiveFloatParameter) {
			return BehaveResult.Success;
		}
		return BehaveResult.Failure;
	}

	public BehaveResult TickIfGroundedDecorator(Tree sender)
	{
		if (motor.grounded || motor.swimming.swimming) {
			return BehaveResult.Success;
		}
		return BehaveResult.Failure;
	}

	/// <summary>
	/// Calls the method named by the string parameter on this object and all its children. By
	/// default, Unity logs an error when no receiver exists.
	/// </summary>
	public override BehaveResult InitSendMessageAction(Tree sender)
	{
		BroadcastMessage (sender.ActiveStringParameter);
		return BehaveResult.Success;
	}

	public BehaveResult InitFlyAction(Tree sender)
	{
		motor.flying.flying = true;
		seekUpDown = true;
		return BehaveResult.Success;
	}

	/// <summary>
	/// The string must be "true" or "false" (case-insensitive). Any other text throws a
	/// FormatException.
	/// </summary>
	public BehaveResult InitEnableBreathAction(Tree sender)
	{
		breathEffect.SetActive(Boolean.Parse(sender.ActiveStringParameter));
		return BehaveResult.Success;
	}

	/// <summary>
	/// Flattens direction and faces it, so ground movement resumes on the last horizontal heading.
	/// </summary>
	public BehaveResult InitStopFlyingAction(Tree sender)
	{
		motor.flying.flying = false;
		seekUpDown = false;
		direction.y = 0.0f;
		motor.lookat = Quaternion.LookRotation(direction);
		return BehaveResult.Success;
	}

	public override BehaveResult InitTeleportToTargetAction(Tree sender)
	{
		Teleport (sender.ActiveFloatParameter);
		return BehaveResult.Success;
	}

	/// <summary>
	/// Picks a point on a ring between radius and radius + 2 around the target, at the target's
	/// height.
	/// </summary>
	public void Teleport(float radius)
	{
		Vector2 randpos = UnityEngine.Random.insideUnitCircle.normalized 
							* UnityEngine.Random.Range(radius, radius + 2);
		Vector3 pos = new Vector3 (randpos.x, 0.0f, randpos.y) + target.transform.position;
		StartCoroutine(_TeleportTo(pos));
	}

	public void TeleportTo(Vector3 pos)
	{
		StartCoroutine(_TeleportTo(pos));
	}

	public void SpawnTeleportEffect()
	{
		if (teleportEffect != null) {
			GameObject spawn = Instantiate(teleportEffect, new Vector3(transform.position.x, transform.position.y + teleportEffectOffset, transform.position.z), transform.rotation) as GameObject;
			spawn.transform.parent = gameObject.transform;
		}
	}

	/// <summary>
	/// The effect is parented before the move, so it jumps along with the creature when the
	/// position changes 0.5 s later.
	/// </summary>
	IEnumerator _TeleportTo(Vector3 pos)
	{
		SpawnTeleportEffect();
		yield return new WaitForSeconds(0.5f);
		gameObject.transform.position = pos;
		if (target != null) {
			Vector3 direction = target.transform.position - transform.position;
			if (!seekUpDown) {
				direction.y = 0;
			}
			motor.lookat = Quaternion.LookRotation (direction);
		}
	}

	/// <summary>
	/// Unlike Teleport, this moves the creature on the same tick with no delay. It needs a non-null
	/// player.
	/// </summary>
	public override BehaveResult InitTeleportToPlayerAction(Tree sender)
	{
		SpawnTeleportEffect();
		Vector2 randpos = UnityEngine.Random.insideUnitCircle.normalized 
			* UnityEngine.Random.Range(sender.ActiveFloatParameter, sender.ActiveFloatParameter + 2);
		Vector3 pos = new Vector3 (randpos.x, 0.0f, randpos.y) + player.transform.position;
		gameObject.transform.position = pos;
		Vector3 direction = player.transform.position - transform.position;
		if (!seekUpDown) {
			direction.y = 0;
		}
		motor.lookat = Quaternion.LookRotation (direction);
		return BehaveResult.Success;
	}

	/// <summary>
	/// Chooses the speech line from the target's tag: combatants trigger attack speech and Loot
	/// triggers collect speech.
	/// </summary>
	private void ChasingTalk() {
		if (speakControl != null) {
			if(target.CompareTag("Enemy") || target.CompareTag ("NPC") || target.CompareTag ("Animal") || target.CompareTag("Player")
				|| target.CompareTag ("Pet")) {
				speakControl.AttackSpeak();
			} else if(target.CompareTag("Loot")) {
				speakControl.CollectLootSpeak();
			}
		}
	}

	private void KillTalk() {
		if (speakControl != null) {
			speakControl.KillSpeak();
		}
	}

	private void AvoidTalk() {
		if (speakControl != null) {
			speakControl.ScarySpeak();
		}
	}

	/// <summary>
	/// Crossfades the second character and schedules a return to "Idle" 1.5 s later. The paired
	/// wait succeeds once the named clip stops, at the latest when that Idle crossfade replaces it.
	/// </summary>
	public override BehaveResult InitAnimateWizardAction(Tree sender)
	{
		secondCharAnimation.CrossFade(sender.ActiveStringParameter, 0.3f);
		StartCoroutine(Idle());
		return BehaveResult.Running;
	}
	
	public BehaveResult TickWaitAnimateWizardAction(Tree sender)
	{
		if (secondCharAnimation.IsPlaying(sender.ActiveStringParameter))
			return BehaveResult.Running;
		return BehaveResult.Success;
	}

	private IEnumerator Idle()
	{
		yield return new WaitForSeconds(1.5f);
		secondCharAnimation.CrossFade("Idle", 0.3f);
	}
#endregion
}
