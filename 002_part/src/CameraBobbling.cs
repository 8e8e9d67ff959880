using UnityEngine;

public class CameraBobbling : MonoBehaviour {
	public bool headBobEnabled = true;
	public Vector2 headBobDistance=new Vector2(0.2f, 0.3f);
	public float headBobSpeed=5.0f;
	public float swimmHeadBobSpeed=1.0f;
	public Vector3 initialLocalPos;
	Transform t;
	float percentage=0f;
	public CharacterMotor motor;
	
	/* Position */
	public Vector3 m_LocalPosition = new Vector3(0, 0.75f, 0.1f);
	public Vector3 PositionOffset = new Vector3(0, 0, 0);
	public float PositionGroundLimit = -1.0f;
	public float PositionSpringStiffness = 0.01f;
	public float PositionSpringDamping = 0.25f;
	public float PositionSpring2Stiffness = 0.95f;
	public float PositionSpring2Damping = 0.25f;
	public float PositionKneeling = 0.025f;

	public vp_Spring m_PositionSpring;
	public vp_Spring m_PositionSpring2;
	
	/* Rotation */
	public Vector2 RotationPitchLimit = new Vector2(-90, 90);
	public Vector2 RotationYawLimit = new Vector2(-360, 360);
	public float RotationSpringStiffness = 0.01f;
	public float RotationSpringDamping = 0.25f;
	public float RotationKneeling = 0.025f;
	public float RotationStrafeRoll = 0.01f;
	
	/* Shaking */
	public Vector3 ShakeAmplitude = new Vector3(10, 10, 0); // in pitch, yaw and roll
	public float ShakeSpeed;
	private float m_Pitch;
	private float m_Yaw;
	private Vector3 m_Shake = Vector3.zero;					// shake vars
	private vp_Spring m_RotationSpring;
	
	/* Bobbing */
	/// <summary> The four BobRate values describe the speed in both directions of the forward-backward,
	/// sideway and roll movements that characterize head bob. </summary>
	public Vector4 BobRate = new Vector4(0, 0, 0, 0);
	/// <summary> The four BobAmplitude values describe the amplitude of the y (jump-like), x (sideway),
	/// z (forward-backward) and roll movements that describe head bob. </summary>
	public Vector4 BobAmplitude = new Vector4(0, 0, 0, 0);
	/// <summary> limits the velocity parameter that is passed on to DoBob. </summary>
	public float BobMaxInputVelocity = 1000;
	public float BobStepThreshold = 10;
	public float m_HighestFallSpeed;
	
	public bool m_WasGroundedLastFrame;

	// ===========================================================
	// Delegates
	// ===========================================================
	public delegate void BobStepDelegate();
	public BobStepDelegate BobStepCallback = null;
	private float m_LastUpBob;
	private bool m_BobWasElevating;

	//===========================================================
	// Inherited Methods
	//===========================================================
	void Awake() {
		t = transform;
	}

	void Start() {
		transform.localPosition = m_LocalPosition;
		
		// create NEW spring 1
		m_PositionSpring = new vp_Spring(	gameObject.transform,
										vp_Spring.TransformType.Position);
		m_PositionSpring.MinVelocity = 0.00001f;
		m_PositionSpring.RestState = PositionOffset;
		
		m_PositionSpring2 = new vp_Spring(	gameObject.transform,
										vp_Spring.TransformType.PositionAdditive);
		m_PositionSpring2.MinVelocity = 0.00001f;
		
		m_RotationSpring = new vp_Spring(	gameObject.transform,
										vp_Spring.TransformType.RotationAdditive);
		m_RotationSpring.MinVelocity = 0.00001f;
		
	}

	void FixedUpdate() {
		FallingImpact();
		
		if (motor.grounded) 
			DoBob(motor.movement.velocity.sqrMagnitude);
		else
			DoBob(0.0f); // reset if flying through the air
		
		/* allow springs to process physics */
		m_PositionSpring.FixedUpdate();
		m_PositionSpring2.FixedUpdate();
		m_RotationSpring.FixedUpdate();

		UpdateShakes();    // shake the camera
	}
	
	void Update () {
		if(headBobEnabled){
			if ((motor.GetDirection().sqrMagnitude) > 0.1 && motor.grounded || motor.swimming.swimming) 
				percentage = 1f;
			else
				percentage = 0f;
			
			float speed = headBobSpeed;
			if(motor.swimming.swimming)
				speed = swimmHeadBobSpeed;
			
			float newX = initialLocalPos.x + headBobDistance.x * Mathf.Sin((Time.time) * speed + Mathf.PI/2);
			float finalPosX = (initialLocalPos.x) * (1f-percentage) + newX * percentage;

			float newY = initialLocalPos.y + headBobDistance.y * Mathf.Sin(2 * (Time.time) * speed);
			float finalPosY = (initialLocalPos.y) * (1f-percentage) + newY * percentage;
			
			t.localPosition =  new Vector3(finalPosX, finalPosY, t.localPosition.z);
		}
	}

	void FallingImpact()
	{
		if (motor.movement.velocity.y < m_HighestFallSpeed)
			m_HighestFallSpeed = motor.movement.velocity.y;

		if (motor.grounded && !m_WasGroundedLastFrame)
		{
			// apply falling camera impact
			ApplyFallImpact(Mathf.Abs(m_HighestFallSpeed * (Time.smoothDeltaTime * 60)));
			m_HighestFallSpeed = 0;
		}
		
		m_WasGroundedLastFrame = motor.grounded;
	}

	// ===========================================================
	// Methods
	// ===========================================================

	
	/// <summary>
	/// Causes the camera to dip and bounce in reaction to the fall
	/// </summary>
	/// <param name="impact">The impact strength, zero to infinity</param>
	public void ApplyFallImpact(float impact)
	{
		float newposmagnitude	= impact * PositionKneeling;
		float newrotmagnitude	= impact * RotationKneeling;
		
		newposmagnitude = Mathf.SmoothStep(0, 1, newposmagnitude);		// limit it smoothly
		newposmagnitude = Mathf.Clamp01(newposmagnitude);
		newrotmagnitude = Mathf.SmoothStep(0, 1, newrotmagnitude);
		newrotmagnitude = Mathf.SmoothStep(0, 1, newrotmagnitude);
		newrotmagnitude = Mathf.Clamp01(newrotmagnitude);
		
		// impose the effect...
		if (m_PositionSpring != null)
			m_PositionSpring.AddForce(new Vector3(0,-newposmagnitude,0));
		if (m_RotationSpring != null)
		{
			float negative = UnityEngine.Random.value > 0.5f ? (newrotmagnitude * 2) : -(newrotmagnitude * 2);
			m_RotationSpring.AddForce(new Vector3(0, 0, negative));						// zero = pitch, 1 = yaw, 2 = roll
		}
	}
	
	/// <summary>
	/// do camera shakes; called every fixed frame
	/// </summary>													
	private void UpdateShakes()
	{
		if (ShakeSpeed != 0)
		{
			m_Yaw -= m_Shake.x;			m_Pitch -= m_Shake.y;
			m_Shake = Vector3.Scale(vp_SmoothRandom.GetVector3Centered(ShakeSpeed), ShakeAmplitude);
			m_Yaw += m_Shake.x;			m_Pitch += m_Shake.y;
			m_RotationSpring.AddForce(0, 0, m_Shake.z);
		}
	}
	/// <summary>
	/// make the damn cockpit shake for stomp
	/// </summary>													
	public void DoStomp(float force)
	{
		
		
		AddForce2(new Vector3(0, -1, 0) * force);
	}

	/// <summary>
	/// make the camera bob along every footstep...
	/// </summary>
	/// <param name="speed"></param>
	void DoBob(float speed) 
	{
		if (BobAmplitude == Vector4.zero || BobRate == Vector4.zero)
			return;
		
		speed = Mathf.Min(speed, BobMaxInputVelocity);
		speed = Mathf.Round(speed * 1000)/1000;
		
		float up = speed * (BobAmplitude.y * -0.0001f);
		float bobUpY = Mathf.Cos(Time.time * (BobRate.y * 10)) * up;
		
		float side = speed * (BobAmplitude.x * 0.0001f);
		float bobSideX = Mathf.Cos(Time.time * (BobRate.x * 10)) * side;
		
		float front = speed * (BobAmplitude.z * 0.0001f);
		float bobFrontZ = Mathf.Cos(Time.time * (BobRate.z * 10)) * front;
		
		float roll = speed * (BobAmplitude.w * 0.0001f);
		float bobRoll = Mathf.Cos(Time.time * (BobRate.w * 10)) * roll;
		
		m_PositionSpring.AddForce(new Vector3(bobSideX, bobUpY, bobFrontZ));
		m_RotationSpring.AddForce(new Vector3(0, 0, bobRoll));
		
		DetectBobStep(speed, bobUpY);
	}
	
	private void DetectBobStep(float speed, float upBob) {
		if (BobStepCallback == null)
			return;
		
		if (speed < BobStepThreshold)
			return;
		
		bool elevating = (m_LastUpBob < upBob) ? true : false;
		m_LastUpBob = upBob;
		
		if (elevating && !m_BobWasElevating)
			BobStepCallback();
		
		m_BobWasElevating = elevating;
	}
	
	// ===========================================================
	// Public Methods
	// ===========================================================
	public void AddForce(Vector3 force)
	{
		m_PositionSpring.AddForce(force);
	}
	
	public void AddForce(float x, float y, float z)
	{
		AddForce(new Vector3(x, y, z));
	}
	public void AddForce2(Vector3 force)
	{
		m_PositionSpring2.AddForce(force);
	}
	
	public void AddForce2(float x, float y, float z)
	{
		AddForce2(new Vector3(x, y, z));
	}

	/// <summary>
	/// roll (side to side)
	/// </summary>
	public void AddRollForce(float force)
	{
		m_RotationSpring.AddForce(new Vector3(0, 0, force));
	}
}
