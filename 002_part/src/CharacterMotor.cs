/*
 * Moves the player's character one fixed step at a time. It blends input, gravity, jumping,
 * swimming, flying, climbing, sliding and moving-platform carry into one velocity, then hands the
 * resulting offset to the TerrainCharacterController. Each FixedUpdate calls UpdateFunction, which
 * works out water state, shapes the velocity through ApplyInputVelocityChange and then
 * ApplyGravityAndJumping, and moves the character. While that move runs, the collision callbacks
 * refill groundNormal, hitPoint and the autojump flag. UpdateFunction then reads the measured
 * velocity back and decides whether the character just left the ground or just landed. The order
 * of the step depends on that shared state: groundNormal is cleared before the move and read after
 * it.
 */
using UnityEngine;
using System.Collections;
using Blocksters.MathLib;

[RequireComponent (typeof (TerrainCharacterController))]
[AddComponentMenu ("Character/Character Motor")]
[RequireComponent (typeof (CharacterController))]
public class CharacterMotor : MonoBehaviour {
	/// <summary>
	/// Indices into inputMoveDirection, one slot per input source; GetDirection picks whichever
	/// slot currently holds the longest vector.
	/// </summary>
	public const int INPUT_KEYBOARD = 0;
	public const int INPUT_TOUCH = 1;
	public const int INPUT_CONTROLLER = 2;
	public const int INPUT_AI = 3;

	/// <summary>
	/// Receives OnEnterWater, OnLeaveWater, OnWaterSurface and OnWaterDive messages; when it is
	/// null no water messages are sent.
	/// </summary>
	public GameObject soundReciever;

	public bool debug = false;

	/// <summary>
	/// Only when this is set and an InvEquipment was found do the underscore getters add attribute
	/// and equipment modifiers; otherwise they return the raw tuning values.
	/// </summary>
	public bool applyModifiers = false;

	[System.NonSerialized]
	bool inputJump;

	protected Transform tr;

	private TerrainCharacterController controller;
	private CharacterController characterController;
	private InvEquipment equipment;
	private CharacterAttributeList attributes;
	private Inventory inventory;
	
	private bool canControl = true;
	
	[System.NonSerialized]
	public Vector3[] inputMoveDirection = new Vector3[4];
	/// <summary>
	/// Ratio of forward (or backward) speed to sideways speed, recomputed by every
	/// MaxSpeedInDirection call to stretch the speed ellipse along local z.
	/// </summary>
	private float zAxisEllipseMultiplier;
	
	[System.Serializable]
	public class CharacterMotorMovement {
		[System.NonSerialized]
		public CollisionFlags collisionFlags;
		
		public Vector3 velocity;

		/// <summary>
		/// As properties these are not saved by the Unity Inspector, so the constructor values (40
		/// and 80) always apply at start.
		/// </summary>
		public float gravity {get; protected set;}
		public float maxFallSpeed {get; protected set;}
	
		public float maxForwardSpeed = 3.0f;
		public float maxSidewaysSpeed = 2.0f;
		public float maxBackwardsSpeed = 2.0f;
		
		/// <summary>
		/// Speed multiplier indexed by the slope angle of the current velocity in degrees; the
		/// defaults keep full speed downhill and on flat ground and fall to zero at a 90 degree
		/// climb.
		/// </summary>
		public AnimationCurve slopeSpeedMultiplier = new AnimationCurve(new Keyframe(-90, 1), new Keyframe(0, 1), new Keyframe(90, 0));
		
		/// <summary>
		/// Largest velocity change per second in each mode; ApplyInputVelocityChange multiplies the
		/// chosen one by the step time to cap the change for a step.
		/// </summary>
		public float maxGroundAcceleration = 30.0f;
		public float maxAirAcceleration = 20.0f;
		public float maxSwimAcceleration = 20.0f;
		public float maxFlyAcceleration = 20.0f;
		public float maxClimbAcceleration = 20.0f;
	
		
		[System.NonSerialized]
		public Vector3 frameVelocity = Vector3.zero;
		

		
		[System.NonSerialized]
		public Vector3 hitPoint = Vector3.zero;
		
		/// <summary>
		/// Starts at infinity so that the first ground hit is always far enough from it to count as
		/// a new contact point.
		/// </summary>
		[System.NonSerialized]
		public Vector3 lastHitPoint = new Vector3(Mathf.Infinity, 0, 0);
		
		public CharacterMotorMovement ()
		{
			gravity = 40.0f;
			maxFallSpeed = 80.0f;
		}
	}
	
	
	[System.Serializable]
	public class CharacterMotorJumping {
		public bool enabled = true;
		public bool autojump = true;
		
		public bool jumpUnderwater = true;
		
		/// <summary>
		/// Upper limit on the cosine between the input direction and a wall normal; at -0.7 the
		/// input must point within about 46 degrees of straight into the wall for an autojump.
		/// </summary>
		public float autoJumpThreshold = -0.7f;
		
		public float baseHeight = 1.0f;		// Jump height on ground at normal gravity
		
		/// <summary>
		/// Extra height reached by holding the jump button; it sets how long the held-jump boost
		/// lasts and, together with baseHeight, caps upward speed.
		/// </summary>
		public float extraHeight = 4.1f;
		public float waterJumpHeight = 3.0f;
		
		public bool autojumping = false;
		
		/// <summary>
		/// Blend from straight up toward the ground normal for the jump direction: 0 jumps
		/// vertically, and steepPerpAmount 0.5 goes halfway toward the normal on steep ground.
		/// </summary>
		public float perpAmount = 0.0f;
		public float steepPerpAmount = 0.5f;
	
		[System.NonSerialized]
		public float jumpLeft = 0.0f;
		
		
		/// <summary>
		/// -100 is the sentinel for "not pressed"; it is replaced by Time.time on the first step
		/// the button is seen down and restored when released or when a jump fires.
		/// </summary>
		[System.NonSerialized]
		public float lastButtonDownTime = -100.0f;
		
		[System.NonSerialized]
		public Vector3 jumpDir = Vector3.up;
		
		[System.NonSerialized]
		public bool jumping = false;
		
		[System.NonSerialized]
		public bool holdingJumpButton = false;
		
		/// <summary>
		/// Time the last jump started; the held-jump boost only applies until this time plus the
		/// extra-height duration.
		/// </summary>
		[System.NonSerialized]
		public float lastStartTime = 0.0f;
	}
	
	[System.Serializable]
	public class CharacterMotorMovingPlatform {
		public bool enabled = true;
		
		public MovementTransferOnJump movementTransfer = MovementTransferOnJump.PermaTransfer;
		
		[System.NonSerialized]
		public Transform hitPlatform;
		
		/// <summary>
		/// hitPlatform is filled by this step's ground collision; activePlatform only changes when
		/// a different non-null platform is hit, so it persists through gaps in contact.
		/// </summary>
		[System.NonSerialized]
		public Transform activePlatform;
		
		[System.NonSerialized]
		public Vector3 activeLocalPoint;
		
		[System.NonSerialized]
		public Vector3 activeGlobalPoint;
		
		[System.NonSerialized]
		public Quaternion activeLocalRotation;
		
		[System.NonSerialized]
		public Quaternion activeGlobalRotation;
		
		[System.NonSerialized]
		public Matrix4x4 lastMatrix;
		
		[System.NonSerialized]
		public Vector3 platformVelocity;
		
		[System.NonSerialized]
		public bool newPlatform;
	}
	
	[System.Serializable]
	public class CharacterMotorSwimming {
		public bool swimming = false;
		//Hack for remote boats
		public bool isBoat = false;
		//If the characters head is under water
		public bool headUnderwater = false;
		
		//Percentage the player is in water 0 not in water 1 swimming
		public float waterSubmersion = 0;
		
		public float swimmingSpeed = 5.0f;
		public float gravity = -0.3f;
		/// <summary>
		/// Offsets above the feet where the world is sampled: the lower point decides swimming, the
		/// upper one decides whether the head is underwater.
		/// </summary>
		public float inWaterOffsetY = 0.2f;
		public float inWaterOffsetYUpper = 0.5f;
	}
	
	[System.Serializable]
	public class CharacterFlying {
		public bool flying = false;
		
		public float flySpeed = 5.0f;
		/// <summary>
		/// Subtracted from the desired velocity each step while flying, so it acts as a steady
		/// downward pull; OnEnable sets it to zero in FLY world mode.
		/// </summary>
		public float gravity = 0.3f;
	}

	[System.Serializable]
	public class CharacterClimbing {
		public bool climb = false;
		
		public float climbSpeed = 5.0f;
		public float gravity = 0.3f;
	}
	
	[System.Serializable]
	public class CharacterMotorSliding {
		
		public bool enabled = true;
		
		/// <summary>
		/// A slide heads downhill at slidingSpeed; input along the slope is scaled by speedControl
		/// and input across it by sidewaysControl.
		/// </summary>
		public float slidingSpeed = 15.0f;
		public float sidewaysControl = 1.0f;
		public float speedControl = 0.4f;
	}
	

	
	/// <summary>
	/// Grounded state as of the previous step; UpdateFunction compares it with IsGroundedTest after
	/// the move to detect takeoff and landing.
	/// </summary>
	public bool grounded = true;
	
	/// <summary>
	/// Rebuilt every step: zeroed before the move and set by collision callbacks during it, so a
	/// zero vector means nothing below was touched.
	/// </summary>
	[System.NonSerialized]
	public Vector3 groundNormal = Vector3.zero;
	
	private Vector3 lastGroundNormal = Vector3.zero;
	
	
	
	public CharacterMotorMovement movement = new CharacterMotorMovement();
	public CharacterMotorJumping jumping = new CharacterMotorJumping();
	public CharacterMotorMovingPlatform movingPlatform = new CharacterMotorMovingPlatform();
	public CharacterMotorSwimming swimming = new CharacterMotorSwimming();
	public CharacterFlying flying = new CharacterFlying();
	public CharacterClimbing climb = new CharacterClimbing();
	public CharacterMotorSliding sliding = new CharacterMotorSliding();

	public enum MovementTransferOnJump {
		None, // The jump is not affected by velocity of floor at all.
		InitTransfer, // Jump gets the velocity of the ground as soon as ground becomes ungrounded.
		PermaTransfer, // Jump gets the velocity of the ground as soon as ground becomes unground and keeps it untill we land.
		PermaLocked, // Jump is relative to the movement of the ground.
	}
	
	
	public bool InputJump {
		get {
			return inputJump;
		}
	}
	
	/// <summary>
	/// With modifiers active, the Speed attribute is added in full to forward speed, at 0.6 to
	/// backward and at 0.8 to sideways, and equipment stats are applied after that; for example, an
	/// attribute of 1 turns the defaults 3, 2 and 2 into 4, 2.6 and 2.8 before equipment.
	/// </summary>
	public float _maxForwardSpeed {
		get {
			if(equipment != null && applyModifiers) {
				CharacterAttributeMax speedModifier = attributes[InvStat.Identifier.Speed] as CharacterAttributeMax;
				return equipment.ApplyStats(InvStat.Identifier.Speed, movement.maxForwardSpeed + speedModifier.value);
			}
			return movement.maxForwardSpeed;
		}
	}
	
	public float _maxBackwardSpeed {
		get {
			if(equipment != null && applyModifiers) {
				CharacterAttributeMax speedModifier = attributes[InvStat.Identifier.Speed] as CharacterAttributeMax;
				return equipment.ApplyStats(InvStat.Identifier.Speed, movement.maxBackwardsSpeed + speedModifier.value * 0.6f);
			}
			return movement.maxBackwardsSpeed;
		}
	}
	
	public float _maxSidewaySpeed {
		get {
			if(equipment != null && applyModifiers) {
				CharacterAttributeMax speedModifier = attributes[InvStat.Identifier.Speed] as CharacterAttributeMax;
				return equipment.ApplyStats(InvStat.Identifier.Speed, movement.maxSidewaysSpeed + speedModifier.value * 0.8f);
			}
			return movement.maxSidewaysSpeed;
		}
	}
	
	/// <summary>
	/// The remaining getters apply only equipment stats, with no attribute term, except fly speed,
	/// which also adds the FlySpeed attribute.
	/// </summary>
	public float _gravity {
		get {
			if(equipment != null && applyModifiers) {
				return equipment.ApplyStats(InvStat.Identifier.Gravity, movement.gravity);
			}
			return movement.gravity;
		}
	}
	
	public float _jumpHeight {
		get {
			if(equipment != null && applyModifiers) {
				return equipment.ApplyStats(InvStat.Identifier.JumpHeight, jumping.baseHeight);
			}
			return jumping.baseHeight;
		}
	}
	
	public float _jumpExtraHeight {
		get {
			if(equipment != null && applyModifiers) {
				return equipment.ApplyStats(InvStat.Identifier.JumpHeight, jumping.extraHeight);
			}
			return jumping.extraHeight;
		}
	}

	public float _swimmingSpeed {
		get {
			if(equipment != null && applyModifiers) {
				return equipment.ApplyStats(InvStat.Identifier.SwimSpeed, swimming.swimmingSpeed);
			}
			return swimming.swimmingSpeed;
		}
	}
	
	public float _swimmingGravity {
		get {
			if(equipment != null && applyModifiers) {
				return equipment.ApplyStats(InvStat.Identifier.WaterGravity, swimming.gravity);
			}
			return swimming.gravity;
		}
	}
	
	public float _flySpeed {
		get {
			if(equipment != null && applyModifiers) {
				CharacterAttributeMax flyModifier = attributes[InvStat.Identifier.FlySpeed] as CharacterAttributeMax;
				return equipment.ApplyStats(InvStat.Identifier.FlySpeed, flying.flySpeed + flyModifier.value);
			}
			return flying.flySpeed;
		}
	}
	
	/// <summary>
	/// Looks up the collaborators once. Objects tagged Attributes and Settings must exist, while a
	/// missing Inventory-tagged object only leaves equipment null, which turns every modifier
	/// getter back to its raw value.
	/// </summary>
	void Awake ()
	{
		tr = transform;
		characterController = characterController??GetComponent<CharacterController>();
		controller = controller??GetComponent<TerrainCharacterController>();
		var gear = GameObject.FindWithTag("Inventory");
		var plAttr = GameObject.FindWithTag("Attributes");
		attributes = attributes??plAttr.GetComponent<CharacterAttributeList>();
		inventory = inventory??GameObject.FindGameObjectWithTag("Settings").GetComponent<Inventory>();
		equipment = equipment??(gear != null ? gear.GetComponent<InvEquipment>() : null);
		
	}
	
	/// <summary>
	/// Clears all input slots and the velocity on each enable; SetVelocity also marks the character
	/// as not grounded, so the first step treats it as airborne until a ground hit arrives.
	/// </summary>
	void OnEnable() {
		for(int i = 0; i < inputMoveDirection.Length; i++) {
			inputMoveDirection[i] = Vector3.zero;
		}

		if(TerrainLoader.Mode == Blocksters.Terrain.chunk.WorldMode.FLY) {
			flying.gravity = 0;
		}
		SetVelocity(Vector3.zero);
	}

	/// <summary>
	/// Entering a ladder trigger switches to climbing and drops grounded so that the ground
	/// push-down and ground gravity stop at once.
	/// </summary>
	void OnTriggerEnter (Collider hit) {
		if (hit.CompareTag("Ladders"))
		{
			grounded = false;
			climb.climb = true;
		}
	}
	
	void OnTriggerStay (Collider hit) {
		if (hit.CompareTag("Ladders"))
		{
			climb.climb = true;
		}
	}
	
	void OnTriggerExit (Collider hit) {
		if (hit.CompareTag("Ladders"))
		{
			climb.climb = false;
		}
	}

	void StopClimbing () {
		climb.climb = false;
	}

	/// <summary>
	/// One movement step of DT seconds. Nothing at all happens while the inventory window is open,
	/// gravity included.
	/// </summary>
	protected virtual void UpdateFunction (float DT) {
		if(inventory.isWindowOpen())
			return;
		TerrainLoader loader = MasterDatabase.instance.terrain;
		float yOffset = tr.position.y + swimming.inWaterOffsetY;
		bool w = swimming.swimming;
		// Swimming is decided by the single voxel containing the point inWaterOffsetY above the
		// feet; the previous value is kept in w only to detect transitions for the sound messages.
		swimming.swimming = loader.world[Mathf.FloorToInt(tr.position.x), Mathf.FloorToInt(yOffset), Mathf.FloorToInt(tr.position.z)].IsLiquid;
		// Boats never send enter or dive messages, but leaving and surfacing are still reported
		// for them.
		if(!w && swimming.swimming && soundReciever != null && !swimming.isBoat) soundReciever.SendMessage("OnEnterWater", SendMessageOptions.DontRequireReceiver);
		else if(w && !swimming.swimming && soundReciever != null) soundReciever.SendMessage("OnLeaveWater", SendMessageOptions.DontRequireReceiver);
		if(swimming.swimming) {
			var upperYOffset = tr.position.y + swimming.inWaterOffsetYUpper;
			bool underwater = loader.world[Mathf.FloorToInt(tr.position.x), Mathf.FloorToInt(upperYOffset), Mathf.FloorToInt(tr.position.z)].IsLiquid;
			if(swimming.headUnderwater && !underwater && soundReciever != null) soundReciever.SendMessage("OnWaterSurface", SendMessageOptions.DontRequireReceiver);
			if(!swimming.headUnderwater && underwater && soundReciever != null && !swimming.isBoat) soundReciever.SendMessage("OnWaterDive", SendMessageOptions.DontRequireReceiver);
			swimming.headUnderwater = underwater;
			// When the head voxel is not liquid it lies in a higher cell than the lower sample, so
			// the distance from the lower sample up to its cell top is between 0 and the 0.3 gap;
			// for example, feet at 10.75 give samples at 10.95 and 11.25, and (11 - 10.95) / 0.3
			// is about 0.17.
			if(underwater)
				swimming.waterSubmersion = 1;
			else {
				float scale = Mathf.CeilToInt(yOffset) - yOffset;
				swimming.waterSubmersion = scale / (upperYOffset - yOffset);
			}
		}
		else {
			if(swimming.headUnderwater && soundReciever != null) soundReciever.SendMessage("OnWaterSurface", SendMessageOptions.DontRequireReceiver);
			swimming.headUnderwater = false;
			swimming.waterSubmersion = 0;
		}
		// Get the velocity of the character
		var velocity = movement.velocity;
		if(debug) Debug.Log("Prev velocicty " + velocity.ToString("F7"));
		// Apply the input velocity change arround the X and Z axis
		velocity = ApplyInputVelocityChange(velocity, DT);
		if(debug) Debug.Log("applied velocity " + velocity.ToString("F7"));
		// Parse the jumping
		velocity = ApplyGravityAndJumping(velocity, DT);
		if(debug) Debug.Log("gravity velocity " + velocity.ToString("F7"));
		
		// Moving platform support
		Vector3 moveDistance = Vector3.zero;
		// The platform's movement since the last step is applied as a separate move before the
		// character's own, and only its yaw is copied so the character stays upright.
		if (MoveWithPlatform()) {
			Vector3 newGlobalPoint = movingPlatform.activePlatform.TransformPoint(movingPlatform.activeLocalPoint);
			moveDistance = (newGlobalPoint - movingPlatform.activeGlobalPoint);
			if (moveDistance.sqrMagnitude > 0) {
				controller.Move(moveDistance);
			}
			
			// Support moving platform rotation as well:
			Quaternion newGlobalRotation = movingPlatform.activePlatform.rotation * movingPlatform.activeLocalRotation;
			Quaternion rotationDiff = newGlobalRotation * Quaternion.Inverse(movingPlatform.activeGlobalRotation);
		
			var yRotation = rotationDiff.eulerAngles.y;
			if (yRotation != 0) {
				// Prevent rotation of the local up vector
				tr.Rotate(0, yRotation, 0);
			}
		}
		
		// Save lastPosition for velocity calculation.
		Vector3 lastPosition = tr.position;
		
		// The step offset for this frame; grounded walking also pushes down by the larger of the
		// controller step offset and the horizontal distance, so the character stays on downward
		// steps and slopes instead of briefly leaving the ground.
		Vector3 pp = velocity * DT;
		float stepOffset = Mathf.Max(characterController.stepOffset, new Vector3(pp.x, 0, pp.z).magnitude);
		if(IsGrounded() && !swimming.swimming && !flying.flying && !climb.climb)
			pp -= stepOffset * Vector3.up;
		
		// Moving the character
		movingPlatform.hitPlatform = null;
		groundNormal = Vector3.zero;
		if(debug) {
			Debug.Log("gravity velocity " + velocity.ToString("F7"));
			Debug.Log("Current position " + lastPosition.ToString("F7"));
			Debug.Log("delta time " + DT);
			Debug.Log("Movement offset " + pp.ToString("F7"));
		}
		
		// The move fires OnControllerColliderHit or OnTerrainColliderHit, which set groundNormal,
		// hitPoint, hitPlatform and possibly autojumping for the next step.
		movement.collisionFlags = controller.Move(pp);
		movement.lastHitPoint = movement.hitPoint;
		lastGroundNormal = groundNormal;
		
		// A newly touched platform becomes active and is flagged as new, so later logic knows its
		// velocity is not yet known.
		if (movingPlatform.enabled && movingPlatform.activePlatform != movingPlatform.hitPlatform && movingPlatform.hitPlatform != null) {
			movingPlatform.activePlatform = movingPlatform.hitPlatform;
			movingPlatform.lastMatrix = movingPlatform.hitPlatform.localToWorldMatrix;
			movingPlatform.newPlatform = true;
		}
		
		// In swimming, flying and climbing the measured velocity is taken as is, since none of
		// these modes use the ground push-down.
		if(swimming.swimming || flying.flying || climb.climb) {
			if(debug) {
				Debug.Log("Ending position " + tr.position.ToString("F7"));
				Debug.Log("Delta time " + DT);
				Debug.Log("Difference " + (tr.position - lastPosition).ToString("F7"));
				Debug.Log("from charcontroller " + characterController.velocity.ToString("F7"));
			}
			movement.velocity = characterController.velocity;
		}
		else {
			var hVelocity = new Vector3(velocity.x, 0, velocity.z);
			movement.velocity = characterController.velocity;
			// No horizontal input velocity means any horizontal motion came from collisions, so it
			// is dropped to stop the character drifting.
			if(hVelocity == Vector3.zero) 
				movement.velocity = new Vector3(0, movement.velocity.y, 0);
			// Measured vertical speed below the intended value: when it is negative, the push-down
			// or a collision caused it, so the intended value is restored; when it is not
			// negative, an upward move was cut short, so the held-jump boost ends.
			if(movement.velocity.y < velocity.y - 0.001) {
				if(movement.velocity.y < 0) {
					movement.velocity.y = velocity.y;
				}
				else
					jumping.holdingJumpButton = false;
			}
			// Upward speed is capped at the launch speed needed to reach base plus extra height;
			// with the defaults sqrt(2 * 5.1 * 40) is about 20.2.
			float jumpHeight = (swimming.swimming && _swimmingGravity > 0) ? CalculateJumpVerticalSpeed(_jumpHeight + _jumpExtraHeight, _swimmingGravity) : CalculateJumpVerticalSpeed(_jumpHeight + _jumpExtraHeight, _gravity);
			if( movement.velocity.y > jumpHeight)
				movement.velocity.y = jumpHeight;
		}
		if(debug) {
			Debug.Log("new velocity " + movement.velocity.ToString("F7"));
		}
		// We were grounded but just loosed grounding
		// Jump logic
		if (IsGrounded() && !IsGroundedTest()) {
			grounded = false;
		
			// Apply inertia from platform
			if (movingPlatform.enabled && (movingPlatform.movementTransfer == MovementTransferOnJump.InitTransfer || movingPlatform.movementTransfer == MovementTransferOnJump.PermaTransfer)) {
				movement.frameVelocity = movingPlatform.platformVelocity;
				movement.velocity += movingPlatform.platformVelocity;
			}
			
			SendMessage("OnFall", SendMessageOptions.DontRequireReceiver);
			// We pushed the character down to ensure it would stay on the ground if there was any.
			// But there wasn't so now we cancel the downwards offset to make the fall smoother.
			if(!swimming.swimming && !flying.flying && !climb.climb)
				tr.position += stepOffset * Vector3.up;
		}
		// We were not grounded but just landed on something
		else if (!IsGrounded() && IsGroundedTest()) {
			grounded = true;
			jumping.jumping = false;
			jumping.autojumping = false;
			StartCoroutine(SubtractNewPlatformVelocity());
			
			SendMessage("OnLand", SendMessageOptions.DontRequireReceiver);
		}
		
		// Remember where the character stands on the platform for the next step.
		if (MoveWithPlatform()) {
			movingPlatform.activeGlobalPoint = tr.position;
			movingPlatform.activeLocalPoint = movingPlatform.activePlatform.InverseTransformPoint(movingPlatform.activeGlobalPoint);
			movingPlatform.activeGlobalRotation = tr.rotation;
			movingPlatform.activeLocalRotation = Quaternion.Inverse(movingPlatform.activePlatform.rotation) * movingPlatform.activeGlobalRotation;
		}
	}

	void FixedUpdate() {
		UpdateFunction(Time.fixedDeltaTime);
	}

	/// <summary>
	/// Moves velocity toward the desired velocity, with no more than one step of acceleration; the
	/// vertical part is left for ApplyGravityAndJumping except in swimming, flying and climbing,
	/// where the desired velocity includes its own downward pull.
	/// </summary>
	Vector3 ApplyInputVelocityChange(Vector3 velocity, float dt){
	
		Vector3 desiredVelocity;
		// Steep ground makes the character slide: the horizontal part of the ground normal points
		// downhill, and input is split into the part along the slide and the part across it.
		if (IsGrounded() && TooSteep() && !swimming.swimming && !flying.flying && !climb.climb) {
			// The direction we're sliding in
			desiredVelocity = new Vector3(groundNormal.x, 0, groundNormal.z).normalized;
			// Find the input movement direction projected onto the sliding direction
			var projectedMoveDir = Vector3.Project(GetDirection(), desiredVelocity);
			// Add the sliding direction, the spped control, and the sideways control vectors
			desiredVelocity += projectedMoveDir * sliding.speedControl + (GetDirection() - projectedMoveDir) * sliding.sidewaysControl;
			// Multiply with the sliding speed
			desiredVelocity *= sliding.slidingSpeed;
		}
		else
			desiredVelocity = GetDesiredHorizontalVelocity();
		
		// Under PermaTransfer the carried platform velocity is added to every desired velocity,
		// and its vertical part is dropped outside swimming, flying and climbing.
		if (movingPlatform.enabled && movingPlatform.movementTransfer == MovementTransferOnJump.PermaTransfer) {
			desiredVelocity += movement.frameVelocity;
			if(!swimming.swimming && !flying.flying && !climb.climb)
				desiredVelocity.y = 0;
		}
		
		// On the ground the desired velocity is bent into the slope plane; in the air the vertical
		// velocity is zeroed here because gravity is rebuilt from the stored velocity in the next
		// stage.
		if (IsGrounded() && !swimming.swimming && !flying.flying && !climb.climb)
			desiredVelocity = AdjustGroundVelocityToNormal(desiredVelocity, groundNormal);
		else if(!swimming.swimming && !flying.flying && !climb.climb) 
			velocity.y = 0;
		else if(swimming.swimming) {
			desiredVelocity +=  Vector3.down * _swimmingGravity;
		}
		else if(flying.flying) {
			desiredVelocity += Vector3.down * flying.gravity;
		}
		else if(climb.climb) {
			desiredVelocity += Vector3.down * climb.gravity;
		}
		
		// Enforce max velocity change
		var maxVelocityChange = GetMaxAcceleration(IsGrounded(), swimming.swimming, flying.flying, climb.climb) * dt;
		var velocityChangeVector = (desiredVelocity - velocity);
		if (velocityChangeVector.sqrMagnitude > maxVelocityChange * maxVelocityChange) {
			velocityChangeVector = velocityChangeVector.normalized * maxVelocityChange;
		}
		// If we're in the air and don't have control, don't apply any velocity change at all.
		// If we're on the ground or controllable, apply the acceleration.
		if (IsGrounded() || canControl || swimming.swimming || flying.flying || climb.climb)
			velocity += velocityChangeVector;

		// Grounded walking never gets upward velocity from input; the controller climbs slopes on
		// its own, and gravity plus the push-down handle descent.
		if (IsGrounded() && !swimming.swimming && !flying.flying && !climb.climb) {
			// When going uphill, the CharacterController will automatically move up by the needed amount.
			// Not moving it upwards manually prevent risk of lifting off from the ground.
			// When going downhill, DO NOT move down manually, as gravity is already going to do that.
			velocity.y = Mathf.Min(velocity.y, 0);
		}
		return velocity;
	}

	/// <summary>
	/// Applies gravity, the held-jump boost and new jumps, then limits vertical speed to plus or
	/// minus maxFallSpeed.
	/// </summary>
	Vector3 ApplyGravityAndJumping (Vector3 velocity, float dt){
		// Apply gravity
		var jumpSpeed = jumping.autojumping ? 1.1f : _jumpHeight;
		
		// Releasing the button or losing control ends the hold and restores the press-time
		// sentinel, so the next press gets a fresh timestamp.
		if (!inputJump || !canControl) {
			jumping.holdingJumpButton = false;
			jumping.lastButtonDownTime = -100;
		}
		
		if (inputJump && jumping.lastButtonDownTime < 0 && canControl)
			jumping.lastButtonDownTime = Time.time;

		// With buoyant water (negative swim gravity) a grounded autojump while swimming is
		// cancelled instead of firing.
		if(jumping.autojumping && swimming.swimming && _swimmingGravity < 0 && IsGrounded()) {
			jumping.jumpLeft = jumpSpeed;
			jumping.autojumping = false;
		}
		
		// On the ground full gravity is applied each step; together with the clamp to zero or less
		// in ApplyInputVelocityChange this keeps pressing the character down.
		if (IsGrounded() && !swimming.swimming && !flying.flying)
			velocity.y -= _gravity * dt;
		else {

			// Off the ground the vertical speed is blended by submersion: 0 gives last step's
			// stored vertical speed minus full gravity, 1 keeps the value from the input stage,
			// which already contains the swim pull.
			var oldVelocity = velocity.y;
			var oldGravity = movement.velocity.y - _gravity * dt;
			if(!flying.flying && !climb.climb)
				velocity.y = Mathf.Lerp(oldGravity, oldVelocity, swimming.waterSubmersion);
		
			if (jumping.jumping && jumping.holdingJumpButton) {
				// Calculate the duration that the extra jump force should have effect.
				// If we're still less than that duration after the jumping time, apply the force.
				if (Time.time < jumping.lastStartTime + _jumpExtraHeight / CalculateJumpVerticalSpeed(jumpSpeed, _gravity)) {
					velocity += jumping.jumpDir * _gravity * dt;
				}
			}
		}
		
		// Jump only if the jump button was pressed down in the last 0.1 seconds.
		// We use this check instead of checking if it's pressed down right now
		// because players will often try to jump in the exact moment when hitting the ground after a jump
		// and if they hit the button a fraction of a second too soon and no new jump happens as a consequence,
		// it's confusing and it feels like the game is buggy.
		if (IsGrounded() || (swimming.swimming && !jumping.holdingJumpButton) || flying.flying || climb.climb) {
			// A jump fires for a press within the last 0.1 s or a pending autojump, as long as
			// jumping is enabled and the character is controllable; in water a new jump needs the
			// hold to have ended, so each stroke needs a fresh press.
			if (jumping.enabled && canControl) {
				if ((Time.time - jumping.lastButtonDownTime < 0.1) || jumping.autojumping) {
					if(IsGrounded())
						SendMessage("OnJumped", SendMessageOptions.DontRequireReceiver);
					grounded = false;
					jumping.jumping = true;
					jumping.lastStartTime = Time.time;
					jumping.lastButtonDownTime = -100;
					jumping.holdingJumpButton = true;
		
					// TooSteep picks between steepPerpAmount and perpAmount as the blend toward
					// the ground normal.
					if (TooSteep())
						jumping.jumpDir = Vector3.Slerp(Vector3.up, groundNormal, jumping.steepPerpAmount); 
					else
						jumping.jumpDir = Vector3.Slerp(Vector3.up, groundNormal, jumping.perpAmount);
		
					// Apply the jumping force to the velocity. Cancel any vertical velocity first.
					velocity.y = 0;
					// Launch speed is sqrt(2 * height * gravity): a normal jump of 1 at gravity 40
					// gives about 8.94, and an autojump of 1.1 gives about 9.38; positive swim
					// gravity replaces normal gravity in water.
					if(swimming.swimming && _swimmingGravity > 0)
						velocity += jumping.jumpDir * CalculateJumpVerticalSpeed (jumpSpeed, _swimmingGravity);
					else
						velocity += jumping.jumpDir * CalculateJumpVerticalSpeed (jumpSpeed, _gravity);
				
					// Apply inertia from platform
					if (movingPlatform.enabled && (movingPlatform.movementTransfer == MovementTransferOnJump.InitTransfer || movingPlatform.movementTransfer == MovementTransferOnJump.PermaTransfer)) {
						movement.frameVelocity = movingPlatform.platformVelocity;
						velocity += movingPlatform.platformVelocity;
					}
					
					SendMessage("OnJump", SendMessageOptions.DontRequireReceiver);
				} 
				else {
					jumping.holdingJumpButton = false;
				}
			}
			else {
				jumping.holdingJumpButton = false;
			}
		}
		
		// Cleared after the jump check; collision callbacks during the next move can set it again,
		// so a detected wall carries over to exactly one following jump check.
		jumping.autojumping = false;
		
		// The symmetric clamp limits upward as well as downward speed to maxFallSpeed.
		velocity.y = Mathf.Clamp(velocity.y, -movement.maxFallSpeed, movement.maxFallSpeed);
		
		return velocity;
	}

	/// <summary>
	/// A block placed in the cell that holds the character's feet triggers an autojump so the
	/// character ends up standing on it.
	/// </summary>
	void PlacedBlock (Vector3i placePos) {
		int xcPos = Mathf.FloorToInt(transform.position.x);
		int ycPos = Mathf.FloorToInt(transform.position.y);
		int zcPos = Mathf.FloorToInt(transform.position.z);
		if(placePos.X == xcPos && placePos.Y == ycPos && placePos.Z == zcPos)
			DoAutojump();
	}

	void DoAutojump () {
		jumping.autojumping = true;
	}

	/// <summary>
	/// Holds the jump input until it is set again; a held input is what keeps holdingJumpButton
	/// true for the extra-height boost.
	/// </summary>
	public virtual void SetInputJump (bool jumping) {
		inputJump = jumping;
	}

	/// <summary>
	/// Holds jump down for one second through the Jump coroutine, long enough for the full boost.
	/// </summary>
	public virtual void SetInputJumpAuto () {
		StartCoroutine(Jump());
	}

	IEnumerator Jump () {
		inputJump = true;
		yield return new WaitForSeconds(1.0f);
		inputJump = false;
	}

	/// <summary>
	/// Handles hits from the built-in controller: it checks for a wall that allows an autojump,
	/// then records the ground contact.
	/// </summary>
	void OnControllerColliderHit (ControllerColliderHit hit) {
		// Basically if the controlcontroller hits something when climbing we just ignore it :/
		if(climb.climb)
			return;
	
		// Basically check if we can jump upstairs
		if(jumping.autojump && hit.transform.tag != "Stair") {
			// Only mostly vertical surfaces that are not tagged Stair count, and only when the
			// contact point lies below the floor of the character's y position.
			if(Mathf.Abs(hit.normal.y) < 0.5) {
				if (Vector3.Dot(hit.normal, GetDirection().normalized) < jumping.autoJumpThreshold) {
					if(hit.point.y < Mathf.FloorToInt(transform.position.y))
						jumping.autojumping = true;
				}
			}
		}
		if(hit.normal.y > 0) {
			// Keeps the most upward-facing normal among this step's downward hits; a contact
			// within about 0.03 units of last step's point reuses the previous normal instead of a
			// new one.
			if (hit.normal.y > groundNormal.y && hit.moveDirection.y < 0) {
				if ((hit.point - movement.lastHitPoint).sqrMagnitude > 0.001 || lastGroundNormal == Vector3.zero)
					groundNormal = hit.normal;
				else groundNormal = lastGroundNormal;

				movingPlatform.hitPlatform = hit.collider.transform;
				movement.hitPoint = hit.point;
				movement.frameVelocity = Vector3.zero;
			}
		}
	}

	/// <summary>
	/// Handles hits from the voxel terrain collider: an upward-facing normal records ground, and a
	/// side face can request an autojump.
	/// </summary>
	public virtual void OnTerrainColliderHit (Blocksters.Terrain.collider.TerrainColliderHit hit) {
		// Basically if the controlcontroller hits something when climbing we just ignore it :/
		if(climb.climb)
			return;
	
		if(debug) {
			Debug.Log(string.Format("hit something with normal {0}", hit.normal.ToString()));
			if(hit.overlap) {
				Debug.Log("Overlapping " + hit.point + "block type " + hit.block.type.name);
			}
		}
		// Basically check if we can jump upstairs
		
		if(hit.normal.Y > 0) {
			groundNormal = hit.normal;
			movement.hitPoint = hit.point;
			movement.frameVelocity = Vector3.zero;
		}
		// An autojump needs a side face, horizontal input, two clear voxels above the hit voxel, a
		// clear voxel two above the feet, and a hit voxel no higher than the feet cell.
		if(jumping.autojump) {
			var n = hit.normal;
			if(n.X == 0 && n.Z == 0)
				return;
			Vector3 v = GetDirection();
			v.y = 0;
			if(v.sqrMagnitude < 0.00001f)
				return;
			v.Normalize();
			
			TerrainLoader loader = MasterDatabase.instance.terrain;
			int x = Mathf.FloorToInt(transform.position.x);
			int y = Mathf.FloorToInt(transform.position.y);
			int z = Mathf.FloorToInt(transform.position.z);
			if((loader.world[hit.voxel.X, hit.voxel.Y + 1, hit.voxel.Z].IsSolid ||
			   loader.world[hit.voxel.X, hit.voxel.Y + 2, hit.voxel.Z].IsSolid ||
			   loader.world[x, y + 2, z].IsSolid) || hit.voxel.Y > y)
				return;

			// Cosine between the flat input direction and the face normal; walking straight into a
			// wall gives -1, below the -0.7 threshold.
			float cos = v.x * n.X + v.z * n.Z;
			if(hit.normal.Y == 0 && cos < jumping.autoJumpThreshold)
				jumping.autojumping = true;
		}
	}
	
	IEnumerator SubtractNewPlatformVelocity () {
		// When landing, subtract the velocity of the new ground from the character's velocity
		// since movement in ground is relative to the movement of the ground.
		if (movingPlatform.enabled) {
			// If we landed on a new platform, we have to wait for two FixedUpdates
			// before we know the velocity of the platform under the character
			if (movingPlatform.movementTransfer == MovementTransferOnJump.InitTransfer || movingPlatform.movementTransfer == MovementTransferOnJump.PermaTransfer) {
				if (movingPlatform.newPlatform) {
					var platform = movingPlatform.activePlatform;
					yield return new WaitForFixedUpdate();
					yield return new WaitForFixedUpdate();
					if (IsGrounded() && platform == movingPlatform.activePlatform)
						yield break;
				}
				movement.velocity -= movingPlatform.platformVelocity;
			}
		}
	}
	
	/// <summary>
	/// PermaLocked follows the platform even in the air; the other transfer modes follow it only
	/// while grounded.
	/// </summary>
	bool MoveWithPlatform () {
		return (
			movingPlatform.enabled
			&& (IsGrounded() || movingPlatform.movementTransfer == MovementTransferOnJump.PermaLocked)
			&& movingPlatform.activePlatform != null
		);
	}
	
	/// <summary>
	/// The input is converted into local space so MaxSpeedInDirection can tell forward from
	/// sideways; its length still scales the result, so half-length input gives half speed.
	/// </summary>
	Vector3 GetDesiredHorizontalVelocity () {
		// Find desired velocity
		var desiredLocalDirection = tr.InverseTransformDirection(GetDirection());
		float maxSpeed = MaxSpeedInDirection(desiredLocalDirection);
		if (IsGrounded()) {
			// Modify max speed on slopes based on slope speed multiplier curve
			float movementSlopeAngle = Mathf.Asin(movement.velocity.normalized.y)  * Mathf.Rad2Deg;
			// The slope angle comes from the current velocity; straight-up motion gives 90
			// degrees, which the default curve turns into zero speed.
			maxSpeed *= movement.slopeSpeedMultiplier.Evaluate(movementSlopeAngle);
		}
		return tr.TransformDirection(desiredLocalDirection * maxSpeed);
	}
	
	/// <summary>
	/// Crossing up with the velocity gives a sideways axis, and crossing that with the normal gives
	/// the in-plane direction of travel; the original speed is restored afterward. On flat ground
	/// the direction does not change, and zero input stays zero.
	/// </summary>
	Vector3 AdjustGroundVelocityToNormal (Vector3 hVelocity, Vector3 groundNormal) {
		var sideways = Vector3.Cross(Vector3.up, hVelocity);
		return Vector3.Cross(sideways, groundNormal).normalized * hVelocity.magnitude;
	}
	
	/// <summary>
	/// Ground exists this step when any upward-facing normal was recorded during the move.
	/// </summary>
	bool IsGroundedTest () {
		return (groundNormal.y > 0.01);
	}
	
	/// <summary>
	/// Swimming wins over flying, flying over climbing, and only then are ground and air told
	/// apart.
	/// </summary>
	float GetMaxAcceleration (bool grounded, bool swimming, bool flying, bool climbing) {
		if(swimming)
			return movement.maxSwimAcceleration;
		if(flying)
			return movement.maxFlyAcceleration;
		if(climbing)
			return movement.maxClimbAcceleration;
		return grounded ? movement.maxGroundAcceleration : movement.maxAirAcceleration;
	}
	
	float GetGravity () {
		if(flying.flying) 
			return flying.gravity;
		if(climb.climb) 
			return climb.gravity;
		if(swimming.swimming)
			return Mathf.Lerp(movement.gravity, _swimmingGravity, swimming.waterSubmersion);
		return _gravity;
	}

	float CalculateJumpVerticalSpeed (float targetJumpHeight, float gravity) {
		// From the jump height and gravity we deduce the upwards speed 
		// for the character to reach at the apex.
		return Mathf.Sqrt(2 * targetJumpHeight * gravity);
	}
	
	bool IsJumping () {
		return jumping.jumping;
	}
	
	bool IsSliding () {
		return (IsGrounded() && sliding.enabled && TooSteep());
	}

	bool IsTouchingCeiling () {
		return (movement.collisionFlags & CollisionFlags.CollidedAbove) != 0;
	}

	public bool IsGrounded () {
		return grounded;
	}

	/// <summary>
	/// A ground normal whose y is at most the cosine of the slope limit counts as too steep; with a
	/// 45 degree limit that is 0.707.
	/// </summary>
	bool TooSteep () {
		return (groundNormal.y <= Mathf.Cos(characterController.slopeLimit * Mathf.Deg2Rad));
	}

	/// <summary>
	/// Returns the longest vector across all input slots, with the first slot winning ties; it is
	/// zero when no input is given or control is off.
	/// </summary>
	public virtual Vector3 GetDirection () {
		if(!canControl) {
			return Vector3.zero;
		}
		// Calculate how fast we should be moving
		Vector3 moveDir = Vector3.zero;
		float sqrMag = 0f;
		foreach(Vector3 input in inputMoveDirection) {
			var sqrCurrentMagnitude = input.sqrMagnitude;
			if(sqrCurrentMagnitude > sqrMag) {
				sqrMag = sqrCurrentMagnitude;
				moveDir = input;
			}
		}
		return moveDir;
	}

	/// <summary>
	/// Turning control off zeroes input direction, blocks jumps and stops air acceleration; ground
	/// and special modes still accelerate toward the resulting zero velocity.
	/// </summary>
	void SetControllabel (bool controllabled) {
		canControl = controllabled;
	}

	/// <summary>
	/// Special modes use one flat speed. Walking scales z by the forward-to-side ratio, normalizes
	/// and scales it back, which places the speed on an ellipse: with 3 forward and 2 sideways,
	/// straight forward gives 3, straight sideways 2, and diagonal about 2.35.
	/// </summary>
	float MaxSpeedInDirection (Vector3 desiredMovementDirection) {
		if (desiredMovementDirection.x == 0 && desiredMovementDirection.y == 0 && desiredMovementDirection.z == 0) {
			return 0;
		} else {
			if(swimming.swimming)
				return _swimmingSpeed;
			if(flying.flying)
				return _flySpeed;
			if(climb.climb)
				return climb.climbSpeed;
			zAxisEllipseMultiplier = (desiredMovementDirection.z > 0 ? _maxForwardSpeed : _maxBackwardSpeed) / _maxSidewaySpeed;
			Vector3 temp = new Vector3(desiredMovementDirection.x, 0, desiredMovementDirection.z / zAxisEllipseMultiplier).normalized;
			float maxSpeed = new Vector3(temp.x, 0, temp.z * zAxisEllipseMultiplier).magnitude * _maxSidewaySpeed;
			return maxSpeed;
		}
	}

	/// <summary>
	/// input must be one of the four slot indices; any other value is outside the array.
	/// </summary>
	public virtual void SetInputMoveDirection (int input, Vector3 direction) {
		inputMoveDirection[input] = direction;
	}
	
	/// <summary>
	/// Replaces the whole velocity, clears any carried platform velocity and ungrounds the
	/// character, so the next step re-detects ground from collisions.
	/// </summary>
	void SetVelocity (Vector3 velocity) {
		grounded = false;
		movement.velocity = velocity;
		movement.frameVelocity = Vector3.zero;
	}
}
