using UnityEngine;

//-----------------------------------------------------------------------------
// CameraEffect.cs
// - camera effects system that allows to mix and match position 
//   offset, positional springs, rotational springs, camera
//   shakes, head bobbing, sway, kneeling, zooming and earthquakes.
//-----------------------------------------------------------------------------

[RequireComponent (typeof (Camera))]
public class CameraEffect : MonoBehaviour
{	
	// ===========================================================
	// Delegates
	// ===========================================================
	public delegate void BobStepDelegate();

	// ===========================================================
	// Variables
	// ===========================================================
	public CharacterMotor motor;

	public float RenderingFieldOfView = 60;

	public float RenderingZoomDamping = 0.5f;

	private float m_FinalZoomTime = 0.0f;

	private Vector3 m_LocalPosition = new Vector3(0, 0.75f, 0.1f);
	
	/* Position */
	public Vector3 PositionOffset = new Vector3(0, 0, 0);
	public float PositionGroundLimit = -1.0f;
	public float PositionSpringStiffness = 0.01f;
	public float PositionSpringDamping = 0.25f;
	public float PositionSpring2Stiffness = 0.95f;
	public float PositionSpring2Damping = 0.25f;
	public float PositionKneeling = 0.025f;

	private vp_Spring m_PositionSpring;
	private vp_Spring m_PositionSpring2;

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
	private Vector3 m_Shake = Vector3.zero;				// shake vars
	private vp_Spring m_RotationSpring;

	/* Bobbing */
	public bool enableBob = true;
	/// <summary> The four BobRate values describe the speed in both directions of the forward-backward,
	/// sideway and roll movements that characterize head bob. </summary>
	public Vector4 BobRate = new Vector4(0, 0, 0, 0);
	/// <summary> The four BobAmplitude values describe the amplitude of the y (jump-like), x (sideway),
	/// z (forward-backward) and roll movements that describe head bob. </summary>
	public Vector4 BobAmplitude = new Vector4(0, 0, 0, 0);
	/// <summary> limits the velocity parameter that is passed on to DoBob. </summary>
	public float BobMaxInputVelocity = 1000;
	public float BobStepThreshold = 10;
	public BobStepDelegate BobStepCallback = null;
	private float m_LastUpBob;
	private bool m_BobWasElevating;
	private float m_HighestFallSpeed;
	private bool m_WasGroundedLastFrame;
	public float m_EarthQuakeTime;
	public bool isEarthQuakeActive = false;
	private Vector2 m_EarthQuakeMagnitude = Vector2.zero;

	public bool Persist = false;
	// ===========================================================
	// Inherited Methods
	// ===========================================================
	void Awake ()
	{
		motor = transform.root.GetComponent<CharacterMotor>();
		// initialize view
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

		RefreshSettings();
	}

	void FixedUpdate ()
	{
		if (!enabled || (!motor.enabled && !PlayerMounted.isMounted))
			return;

		UpdateForces();

		// allow springs to process physics
		m_PositionSpring.FixedUpdate();
		m_PositionSpring2.FixedUpdate();
		m_RotationSpring.FixedUpdate();

		// gradually take the camera roll back to zero
		Quaternion target = Quaternion.Euler(new Vector3(transform.localEulerAngles.x,
														transform.localEulerAngles.y,
														transform.localEulerAngles.z));		// with full roll
		
		Quaternion withRoll = Quaternion.Euler(new Vector3(transform.localEulerAngles.x,
														transform.localEulerAngles.y,
														0));		// without roll
		Quaternion interp = Quaternion.Slerp(target, withRoll, Time.fixedDeltaTime*3);					// interpolate target and current
		transform.localRotation	= interp;
	}

	private void UpdateForces ()
	{
		if(PlayerMounted.isMounted)
			return;

		// update springs
		DetectFallingImpact();
		DoSwaying(motor.movement.velocity);
		if (motor.IsGrounded() && motor.enabled && enableBob) // apply bob each step
			DoBob(motor.GetDirection().sqrMagnitude*100);
		else if (!motor.IsGrounded() && motor.climb.climb && motor.enabled && enableBob) // apply bob each step while climbing
			DoBob(motor.GetDirection().sqrMagnitude*50);
		else
			DoBob(0.0f); // reset if flying through the air
		
		UpdateEarthQuake();
	}

	//===========================================================
	// Event Listeners
	//===========================================================
	void DetectFallingImpact ()
	{
		if(!motor.flying.flying){
			var currentFallVelocity = Mathf.Abs( motor.movement.velocity.y);
			if (currentFallVelocity  > m_HighestFallSpeed) m_HighestFallSpeed = currentFallVelocity;
			if (m_HighestFallSpeed>50) m_HighestFallSpeed = 50;
			if (motor.IsGrounded() && !m_WasGroundedLastFrame){
				// apply falling camera impact
				ApplyFallImpact(m_HighestFallSpeed * 0.3f* (Time.smoothDeltaTime * 60));
				m_HighestFallSpeed = 0;
			}
	
			m_WasGroundedLastFrame = motor.IsGrounded();
		}else{
			m_HighestFallSpeed = 0;
		}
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

//===========================================================
// Public Methods
//===========================================================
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
	
	/// <summary>
	/// factors in the fov variables to create a smooth zoom instantly
	/// </summary>
	void UpdateZoom()
	{
		RenderingZoomDamping = Mathf.Max(RenderingZoomDamping, 0.01f);
		float t = 1 - ((m_FinalZoomTime - Time.time) / RenderingZoomDamping);
		camera.fov = Mathf.SmoothStep(camera.fov, RenderingFieldOfView, t);
	}

	/// <summary>
	/// starts a zoom
	/// </summary>
	public void Zoom()
	{
		m_FinalZoomTime = Time.time + RenderingZoomDamping;
	}
	
	/// <summary>
	/// immediately snap to the rendering fov
	/// </summary>
	public void SnapZoom()
	{
		camera.fov = RenderingFieldOfView;
	}

	/// <summary>
	/// do camera shakes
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

	private void DoSwaying(Vector3 velocity){
		
		var currSway = transform.InverseTransformDirection(velocity/60);
		AddRollForce(currSway.x * RotationStrafeRoll);
	}

	void UpdateEarthQuake()
	{
		if (m_EarthQuakeTime <= 0f)
		{
			isEarthQuakeActive = false;
			return;
		}

		isEarthQuakeActive = true;
		m_EarthQuakeTime -= 0.0166f *(60*Time.deltaTime);

		if (!motor.IsGrounded() || !enabled || !motor.enabled || PlayerMounted.isMounted) return;

		Vector3 positionDisc = Vector3.Scale(vp_SmoothRandom.GetVector3Centered(1), new Vector3(m_EarthQuakeMagnitude.x, 0, m_EarthQuakeMagnitude.x)) * Mathf.Min(m_EarthQuakeTime, 1f);
		
		float verticalDisc = 0.0f;
		if (Random.value < 0.3f)
		{
			verticalDisc = Random.Range(0f, m_EarthQuakeMagnitude.y*0.35f) * Mathf.Min(m_EarthQuakeTime, 1f);
			if (m_PositionSpring.State.y >= m_PositionSpring.RestState.y)
				verticalDisc = -verticalDisc;
		}
		
		m_PositionSpring.AddForce(positionDisc);
		m_RotationSpring.AddForce(new Vector3(0, 0, -positionDisc.x * 2));
		m_PositionSpring.AddForce(new Vector3(0, verticalDisc, 0));
	}

	public void DoEarthQuake(float x, float y, float duration)
	{
		m_EarthQuakeMagnitude = new Vector2(x, y);
		m_EarthQuakeTime = duration;
	}

	public void StopEarthQuake()
	{
		m_EarthQuakeTime = 0f;
	}

	public void GetHit(float force){
		if (!enabled || !motor.enabled)
			return;

		if(force<-0.05f)
			force = -0.05f;

		AddForce2(new Vector3(1, -4, 1) * force);
		float sign = Random.Range(2, 7);
		if(Random.value>0.5f) sign = -sign;
		AddRollForce(sign*force);
	}

	/// <summary>
	/// make the damn cockpit shake for stomp
	/// </summary>													
	public void DoStomp(float force)
	{
		AddForce2(new Vector3(0, -1, 0) * force);
	}

	/// <summary>
	/// reloads the entire configuration of cam effect.
	/// </summary>
	public void RefreshSettings()
	{
		if (!Application.isPlaying)
			return;

		m_PositionSpring.Stiffness = new Vector3(PositionSpringStiffness, PositionSpringStiffness, PositionSpringStiffness);
		m_PositionSpring.Damping = Vector3.one - new Vector3(PositionSpringDamping, PositionSpringDamping, PositionSpringDamping);
		m_PositionSpring2.Stiffness = new Vector3(PositionSpring2Stiffness, PositionSpring2Stiffness, PositionSpring2Stiffness);
		m_PositionSpring2.Damping = Vector3.one - new Vector3(PositionSpring2Damping, PositionSpring2Damping, PositionSpring2Damping);
		m_RotationSpring.Stiffness = new Vector3(RotationSpringStiffness, RotationSpringStiffness, RotationSpringStiffness);
		m_RotationSpring.Damping = Vector3.one - new Vector3(RotationSpringDamping, RotationSpringDamping, RotationSpringDamping);

		m_PositionSpring.MinState.y = PositionGroundLimit;
		m_PositionSpring.RestState = PositionOffset;

		BobStepCallback = null;
		Zoom();
	}

/// <summary>
/// sets the yaw and pitch accordingly
/// </summary>
	public void SetAngle(float yaw, float pitch)
	{
		m_Yaw = yaw;
		m_Pitch = -pitch;
	}

/// <summary>
/// snaps selected springs
/// </summary>
	public void SnapSprings()
	{
		// a spring effectively already has a 'snap' built in in the form of the
		// RestState. Setting the State to the RestState instantly puts it in its
		// place (aka RestState).

		// stop spring motion and snap it to its rest state
		if (m_PositionSpring != null) {
			m_PositionSpring.RestState = PositionOffset;
			m_PositionSpring.State = PositionOffset;
			m_PositionSpring.Stop();
		}
		// again
		if (m_PositionSpring2 != null) {
			m_PositionSpring2.RestState = PositionOffset;
			m_PositionSpring2.State = PositionOffset;
			m_PositionSpring2.Stop();
		}
		// again (roll)
		if (m_RotationSpring != null) {
			m_RotationSpring.RestState = Vector3.zero;		// the rest state of rotational springs is ZERO
			m_RotationSpring.State = Vector3.zero;			// just like their state
			m_RotationSpring.Stop();
		}
	}

	public void StopSprings()
	{
		if (m_PositionSpring != null)
			m_PositionSpring.Stop();
		if (m_PositionSpring2 != null)
			m_PositionSpring2.Stop();
		if (m_RotationSpring != null)
			m_RotationSpring.Stop();
	}
	
	public void Load(string path)
	{
		vp_ComponentPreset.LoadFromResources(this, path);
		RefreshSettings();			// reload all parameters
	}
	
	public void Load(int weapon, string path)
	{
		Load(path);
	}
}
