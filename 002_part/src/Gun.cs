/*
 * Moves a first-person weapon model with five vp_Spring instances, fed each physics step from the
 * CharacterMotor on the root object. Start inserts a new group object at PositionOffset above the
 * weapon: the group carries the main position spring and both rotation springs, and the weapon
 * carries the pivot and additive position springs. FixedUpdate adds fall, sway and bob forces,
 * then steps every spring. Enable, Disable and ReloadGun move the rest offset between oldPos and a
 * point 0.5 higher through coroutines, and RefreshSettings copies the public tuning fields into
 * the springs.
 */
using System.Collections;
using UnityEngine;

public class Gun : MonoBehaviour
{
	private CharacterMotor motor;

	private float m_FinalZoomTime;

	/// <summary>
	/// Main position spring on the group; it rests at PositionOffset minus PositionPivot and takes
	/// bob, sway, landing and AddForce pushes.
	/// </summary>
	private vp_Spring m_PositionSpring;

	/// <summary>
	/// Additive position spring on the weapon itself; it rests at zero and only AddForce2 pushes
	/// it.
	/// </summary>
	private vp_Spring m_PositionSpring2;

	private vp_Spring m_PositionPivotSpring;

	private GameObject m_WeaponCamera;

	private GameObject m_WeaponGroup;

	private GameObject m_Pivot;

	/// <summary>
	/// Rotation spring on the group; it rests at RotationOffset and takes sway, bob and AddForce
	/// angular pushes.
	/// </summary>
	private vp_Spring m_RotationSpring;

	/// <summary>
	/// Additive rotation spring, resting at zero and pushed only by AddForce2.
	/// </summary>
	private vp_Spring m_RotationSpring2;

	/// <summary>
	/// Bob speed from the previous step, which DoWeaponBob decays when the input speed is zero.
	/// </summary>
	private float m_LastBobSpeed;

	public bool Persist;

	public float RenderingZoomDamping = 0.5f;

	public float RenderingFieldOfView = 60f;

	public Vector2 RenderingClippingPlanes = new Vector2(0.01f, 10f);

	/// <summary>
	/// Start copies this into oldPos, and the coroutines later overwrite it from that copy, so
	/// later edits to it are replaced.
	/// </summary>
	public Vector3 PositionOffset = new Vector3(0.15f, -0.15f, -0.15f);

	public float PositionSpringStiffness = 0.01f;

	/// <summary>
	/// RefreshSettings hands each spring 1 minus a damping field, so 0.25 becomes 0.75.
	/// </summary>
	public float PositionSpringDamping = 0.25f;

	public float PositionKneeling = 0.1f;

	public float PositionFallRetract = 1f;

	public float PositionPivotSpringStiffness = 0.01f;

	public float PositionPivotSpringDamping = 0.25f;

	public float PositionSpring2Stiffness = 0.95f;

	public float PositionSpring2Damping = 0.25f;

	public Vector3 PositionWalkSlide = new Vector3(0.5f, 0.75f, 0.5f);

	public Vector3 PositionPivot = Vector3.zero;

	public Vector3 RotationOffset = Vector3.zero;

	public float RotationSpringStiffness = 0.01f;

	public float RotationSpringDamping = 0.25f;

	public float RotationSpring2Stiffness = 0.95f;

	public float RotationSpring2Damping = 0.25f;

	public Vector3 RotationLookSway = new Vector3(0.7f, 1f, 0f);

	public Vector3 RotationStrafeSway = new Vector3(0.3f, 1f, 1.5f);

	public Vector3 RotationFallSway = new Vector3(1f, -0.5f, -3f);

	public float RotationSlopeSway = 0.5f;

	public float ShakeSpeed = 0.05f;

	public Vector3 ShakeAmplitude = new Vector3(0.25f, 0f, 2f);

	private Vector3 m_Shake = Vector3.zero;

	/// <summary>
	/// Components map x to yaw, y to pitch, z to roll and w to forward motion; each is multiplied
	/// by 10 to give a cosine frequency.
	/// </summary>
	public Vector4 BobRate = new Vector4(0.45f, 0.9f, 0f, 0f);

	/// <summary>
	/// Uses the same component mapping as BobRate and is scaled by speed times 0.0001; the default
	/// zero z and w leave roll and forward bob off.
	/// </summary>
	public Vector4 BobAmplitude = new Vector4(0.5f, 0.35f, 0f, 0f);

	public float BobMaxInputVelocity = 1000f;

	/// <summary>
	/// Most negative vertical velocity since the last landing; it starts at 0, so upward motion
	/// never registers.
	/// </summary>
	private float m_HighestFallSpeed;

	private bool m_WasGroundedLastFrame;

	/// <summary>
	/// The lowered weapon offset captured in Start; the raised offset is 0.5 above it in y.
	/// </summary>
	private Vector3 oldPos;

	public GameObject WeaponCamera
	{
		get
		{
			return this.m_WeaponCamera;
		}
	}

	/// <summary>
	/// Stops a pending MoveDown so it can't lower and deactivate the weapon after the raise;
	/// stopping by name works because both coroutines are started by name.
	/// </summary>
	public void Enable()
	{
		base.StopCoroutine("MoveDown");
		base.StartCoroutine("MoveUp");
	}

	/// <summary>
	/// Lowers the weapon at the end of the frame, then deactivates it and its children half a
	/// second later.
	/// </summary>
	public void Disable()
	{
		base.StartCoroutine("MoveDown");
	}

	public void ReloadGun(float coolDown)
	{
		base.StartCoroutine("Reload", coolDown);
	}

	private IEnumerator MoveUp()
	{
		yield return new WaitForSeconds(1f);
		// RefreshSettings pushes the new offset into the position spring's rest state, and the
		// spring then eases the group there.
		this.PositionOffset = new Vector3(this.oldPos.x,this.oldPos.y + 0.5f,this.oldPos.z);
		this.RefreshSettings();
		yield break;
	}

	private IEnumerator MoveDown()
	{
		yield return new WaitForEndOfFrame();
		this.PositionOffset = this.oldPos;
		this.RefreshSettings();
		yield return new WaitForSeconds(0.5f);
		base.gameObject.SetActiveRecursively(false);
		yield break;
	}

	/// <summary>
	/// Lowers after 1 s and raises again after coolDown minus 1 more; for coolDown 3 the weapon
	/// goes down at 1 s and back up at 3 s.
	/// </summary>
	private IEnumerator Reload(float coolDown)
	{
		yield return new WaitForSeconds(1f);
		this.PositionOffset = this.oldPos;
		this.RefreshSettings();
		yield return new WaitForSeconds(coolDown-1);
		this.PositionOffset = new Vector3(this.oldPos.x,this.oldPos.y + 0.5f,this.oldPos.z);
		this.RefreshSettings();
		yield break;
	}

	private void Start()
	{
		Debug.Log("Initializing gun");
		this.motor = this.transform.root.GetComponent<CharacterMotor>();
		base.transform.eulerAngles = Vector3.zero;
		// Taken before any coroutine changes PositionOffset, because every later position is
		// computed from this copy.
		this.oldPos = this.PositionOffset;
		// The group sits at PositionOffset and the weapon at the group's origin, so the springs on
		// each can move them separately.
		this.m_WeaponGroup = new GameObject(base.name + "Transform");
		this.m_WeaponGroup.transform.parent = base.transform.parent;
		this.m_WeaponGroup.transform.localPosition = this.PositionOffset;
		base.transform.parent = this.m_WeaponGroup.transform;
		base.transform.localPosition = Vector3.zero;
		this.m_WeaponGroup.transform.localEulerAngles = this.RotationOffset;
		if (base.collider != null)
		{
			base.collider.enabled = false;
		}
		// The pivot is a 0.1-scale cube on layer 31 that starts inactive, with a material whose
		// color has zero alpha.
		this.m_Pivot = GameObject.CreatePrimitive(PrimitiveType.Cube);
		this.m_Pivot.name = "Pivot";
		this.m_Pivot.collider.enabled = false;
		this.m_Pivot.gameObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		this.m_Pivot.transform.parent = this.m_WeaponGroup.transform;
		this.m_Pivot.transform.localPosition = Vector3.zero;
		this.m_Pivot.layer = 31;
		this.m_Pivot.gameObject.active = false;
		Material material = new Material(Shader.Find("Transparent/Diffuse"));
		material.color = new Color(0f, 0f, 0f, 0f);
		m_Pivot.renderer.material = material;
		this.m_PositionSpring = new vp_Spring(this.m_WeaponGroup.gameObject.transform, vp_Spring.TransformType.Position);
		this.m_PositionSpring.RestState = this.PositionOffset;
		this.m_PositionPivotSpring = new vp_Spring(base.transform, vp_Spring.TransformType.Position);
		this.m_PositionPivotSpring.RestState = this.PositionPivot;
		this.m_PositionSpring2 = new vp_Spring(base.gameObject.transform, vp_Spring.TransformType.PositionAdditive);
		this.m_PositionSpring2.MinVelocity = 1E-05f;
		this.m_RotationSpring = new vp_Spring(this.m_WeaponGroup.gameObject.transform, vp_Spring.TransformType.Rotation);
		this.m_RotationSpring.RestState = this.RotationOffset;
		this.m_RotationSpring2 = new vp_Spring(this.m_WeaponGroup.gameObject.transform, vp_Spring.TransformType.RotationAdditive);
		this.m_RotationSpring2.MinVelocity = 1E-05f;
		this.RefreshSettings();
	}

	private void FixedUpdate()
	{
		// Forces are added before the springs step, so each step uses this step's forces.
		this.UpdateForces();
	    this.m_PositionSpring.FixedUpdate();
		this.m_PositionPivotSpring.FixedUpdate();
		this.m_PositionSpring2.FixedUpdate();
		this.m_RotationSpring.FixedUpdate();
		this.m_RotationSpring2.FixedUpdate();
	}

	private void UpdateForces()
	{
		// While mounted no new forces are added, but FixedUpdate keeps stepping the springs, so
		// existing motion carries on.
		if(PlayerMounted.isMounted) {
			return;
		}
		this.DetectFallingImpact();
		this.DoWeaponSwaying(this.motor.movement.velocity);
		if (this.motor.IsGrounded())
		{
			// Bob speed is the squared direction length times 1000: length 0.5 gives 250, and
			// length 1 gives 1000, the default clamp.
			this.DoWeaponBob(this.motor.GetDirection().sqrMagnitude * 1000f);
		}
		else
		{
			// Zero speed while airborne makes DoWeaponBob decay the previous speed instead.
			this.DoWeaponBob(0f);
		}
	}

	public void AddForce(Vector3 positional, Vector3 angular)
	{
		this.m_PositionSpring.AddForce(positional);
		this.m_RotationSpring.AddForce(angular);
	}

	public void AddForce(float xPos, float yPos, float zPos, float xRot, float yRot, float zRot)
	{
		this.AddForce(new Vector3(xPos, yPos, zPos), new Vector3(xRot, yRot, zRot));
	}

	/// <summary>
	/// Pushes the additive springs that rest at zero; GunShoot sends its recoil through this.
	/// </summary>
	public void AddForce2(Vector3 positional, Vector3 angular)
	{
		this.m_PositionSpring2.AddForce(positional);
		this.m_RotationSpring2.AddForce(angular);
	}

	public void AddForce2(float xPos, float yPos, float zPos, float xRot, float yRot, float zRot)
	{
		this.AddForce2(new Vector3(xPos, yPos, zPos), new Vector3(xRot, yRot, zRot));
	}

	/// <summary>
	/// Pushes the group down by impact times PositionKneeling, so impact 0.1 with the default 0.1
	/// gives -0.01 in y.
	/// </summary>
	public void ApplyFallImpact(float impact)
	{
		this.m_PositionSpring.AddForce(new Vector3(0f, impact * -this.PositionKneeling, 0f));
	}

	private void DetectFallingImpact()
	{
		if (this.motor.movement.velocity.y < this.m_HighestFallSpeed)
		{
			this.m_HighestFallSpeed = this.motor.movement.velocity.y;
		}
		// Fires only on the single step where the motor becomes grounded; the peak then resets for
		// the next fall.
		if (this.motor.IsGrounded() && !this.m_WasGroundedLastFrame)
		{
			// Example: a peak of -20 at about 60 fps, where smoothDeltaTime times 60 is near 1,
			// gives an impact of 0.1.
			this.ApplyFallImpact(Mathf.Abs(this.m_HighestFallSpeed * 0.005f * (Time.smoothDeltaTime * 60f)));
			this.m_HighestFallSpeed = 0f;
		}
		this.m_WasGroundedLastFrame = this.motor.IsGrounded();
	}

	private void UpdateZoom()
	{
		this.RenderingZoomDamping = Mathf.Max(this.RenderingZoomDamping, 0.01f);
	}

	public void Zoom()
	{
		this.m_FinalZoomTime = Time.time + this.RenderingZoomDamping;
	}

	public void SnapZoom()
	{
		if (this.m_WeaponCamera != null)
		{
			this.m_WeaponCamera.gameObject.camera.fov = this.RenderingFieldOfView;
		}
	}

	private void UpdateShakes()
	{
		if (this.ShakeSpeed != 0f)
		{
			// A centered random shake, scaled per axis by ShakeAmplitude and by frame time
			// relative to 60 fps; ShakeSpeed 0 skips it.
			this.m_Shake = Vector3.Scale(vp_SmoothRandom.GetVector3Centered(this.ShakeSpeed), this.ShakeAmplitude) * (60f * Time.smoothDeltaTime);
			this.m_RotationSpring.AddForce(this.m_Shake);
		}
	}

	private void DoWeaponBob(float speed)
	{
		// Bob is off when either vector is entirely zero.
		if (this.BobAmplitude == Vector4.zero || this.BobRate == Vector4.zero)
		{
			return;
		}
		speed = Mathf.Min(speed, this.BobMaxInputVelocity);
		if (speed == 0f)
		{
			// With no input the last speed shrinks 7% per physics step, for example 1000, then
			// 930, then 864.9, so the bob fades out.
			speed = this.m_LastBobSpeed * 0.93f;
		}
		// Pitch uses the y components and is negated. With speed 1000 and the default
		// BobAmplitude.y of 0.35, the amplitude is -0.035 at a frequency of 9 rad/s.
		float pitchAmplitude = speed * (this.BobAmplitude.y * -0.0001f);
		float pitch = Mathf.Cos(Time.time * (this.BobRate.y * 10f)) * pitchAmplitude;
		float yawAmplitude = speed * (this.BobAmplitude.x * 0.0001f);
		float yaw = Mathf.Cos(Time.time * (this.BobRate.x * 10f)) * yawAmplitude;
		float rollAmplitude = speed * (this.BobAmplitude.z * 0.0001f);
		float roll = Mathf.Cos(Time.time * (this.BobRate.z * 10f)) * rollAmplitude;
		float forwardAmplitude = speed * (this.BobAmplitude.w * 0.0001f);
		float forward = Mathf.Cos(Time.time * (this.BobRate.w * 10f)) * forwardAmplitude;
		this.m_RotationSpring.AddForce(new Vector3(pitch, yaw, roll));
		this.m_PositionSpring.AddForce(new Vector3(0f, 0f, forward));
		// The stored value is the clamped or decayed speed, so the decay compounds across steps.
		this.m_LastBobSpeed = speed;
	}

	private void DoWeaponSwaying(Vector3 velocity)
	{
		// Velocity is turned into the weapon's local axes and divided by 60, so strafing appears
		// in x and forward motion in z.
		Vector3 a = base.transform.InverseTransformDirection(velocity / 60f);
		// Falling at -10 with the default RotationFallSway gives (-0.05, 0.025, 0.15); on the
		// ground this is also scaled by RotationSlopeSway.
		Vector3 fallSway = this.RotationFallSway * (velocity.y * 0.005f);
		if (this.motor.IsGrounded())
		{
			fallSway *= this.RotationSlopeSway;
		}
		this.m_RotationSpring.AddForce(new Vector3(fallSway.x, fallSway.y, Mathf.Max(0f, fallSway.z)));
		// Vertical speed in either direction pulls the weapon back along -z.
		this.m_PositionSpring.AddForce(new Vector3(0f, 0f, -Mathf.Abs(velocity.y * (this.PositionFallRetract * 2.5E-05f))));
		// Strafing slides the weapon sideways and always down, and forward motion pushes it back.
		this.m_PositionSpring.AddForce(new Vector3(a.x * (this.PositionWalkSlide.x * 0.0016f), -Mathf.Abs(a.x * (this.PositionWalkSlide.y * 0.0016f)), -a.z * (this.PositionWalkSlide.z * 0.0016f)));
		// Strafing always pitches the weapon down, yaws it against the strafe direction and rolls
		// it with the strafe.
		this.m_RotationSpring.AddForce(new Vector3(-Mathf.Abs(a.x * (this.RotationStrafeSway.x * 0.16f)), -(a.x * (this.RotationStrafeSway.y * 0.16f)), a.x * (this.RotationStrafeSway.z * 0.16f)));
	}

	/// <summary>
	/// Moves each main spring part-way to its rest state: 0 keeps the current state, 0.5 goes
	/// halfway and 1 snaps to rest. A nonzero pause time calls ForceVelocityFadeIn on that spring.
	/// </summary>
	public void ResetState(float positionReset, float rotationReset, float positionPauseTime = 0f, float rotationPauseTime = 0f)
	{
		this.m_PositionSpring.State = Vector3.Lerp(this.m_PositionSpring.State, this.m_PositionSpring.RestState, positionReset);
		this.m_RotationSpring.State = Vector3.Lerp(this.m_RotationSpring.State, this.m_RotationSpring.RestState, rotationReset);
		if (positionPauseTime != 0f)
		{
			this.m_PositionSpring.ForceVelocityFadeIn(positionPauseTime);
		}
		if (rotationPauseTime != 0f)
		{
			this.m_RotationSpring.ForceVelocityFadeIn(rotationPauseTime);
		}
	}

	/// <summary>
	/// Returns outside play mode, where Start has not built the springs. This must run after any
	/// tuning field changes.
	/// </summary>
	public void RefreshSettings()
	{
		if (!Application.isPlaying)
		{
			return;
		}
		this.m_PositionSpring.Stiffness = new Vector3(this.PositionSpringStiffness, this.PositionSpringStiffness, this.PositionSpringStiffness);
		this.m_PositionSpring.Damping = Vector3.one - new Vector3(this.PositionSpringDamping, this.PositionSpringDamping, this.PositionSpringDamping);
		this.m_PositionPivotSpring.Stiffness = new Vector3(this.PositionPivotSpringStiffness, this.PositionPivotSpringStiffness, this.PositionPivotSpringStiffness);
		this.m_PositionPivotSpring.Damping = Vector3.one - new Vector3(this.PositionPivotSpringDamping, this.PositionPivotSpringDamping, this.PositionPivotSpringDamping);
		this.m_PositionSpring2.Stiffness = new Vector3(this.PositionSpring2Stiffness, this.PositionSpring2Stiffness, this.PositionSpring2Stiffness);
		this.m_PositionSpring2.Damping = Vector3.one - new Vector3(this.PositionSpring2Damping, this.PositionSpring2Damping, this.PositionSpring2Damping);
		this.m_RotationSpring.Stiffness = new Vector3(this.RotationSpringStiffness, this.RotationSpringStiffness, this.RotationSpringStiffness);
		this.m_RotationSpring.Damping = Vector3.one - new Vector3(this.RotationSpringDamping, this.RotationSpringDamping, this.RotationSpringDamping);
		this.m_RotationSpring2.Stiffness = new Vector3(this.RotationSpring2Stiffness, this.RotationSpring2Stiffness, this.RotationSpring2Stiffness);
		this.m_RotationSpring2.Damping = Vector3.one - new Vector3(this.RotationSpring2Damping, this.RotationSpring2Damping, this.RotationSpring2Damping);
		this.m_RotationSpring.RestState = this.RotationOffset;
		// The group rests at PositionOffset minus PositionPivot and the weapon at PositionPivot
		// inside it, so with no group rotation the combined offset stays PositionOffset.
		this.m_PositionSpring.RestState = this.PositionOffset - this.PositionPivot;
		this.m_PositionSpring2.RestState = Vector3.zero;
		this.m_PositionPivotSpring.RestState = this.PositionPivot;
		this.m_RotationSpring2.RestState = Vector3.zero;
		this.Zoom();
	}

	/// <summary>
	/// Puts the group and weapon at their pivot rest positions at once, setting spring state and
	/// transforms together but not stopping the springs.
	/// </summary>
	public void SnapPivot()
	{
		if (this.m_PositionSpring != null)
		{
			this.m_PositionSpring.RestState = this.PositionOffset - this.PositionPivot;
			this.m_PositionSpring.State = this.PositionOffset - this.PositionPivot;
		}
		this.m_WeaponGroup.transform.localPosition = this.PositionOffset - this.PositionPivot;
		if (this.m_PositionPivotSpring != null)
		{
			this.m_PositionPivotSpring.RestState = this.PositionPivot;
			this.m_PositionPivotSpring.State = this.PositionPivot;
		}
		base.transform.localPosition = this.PositionPivot;
	}

	public void SetPivotVisible(bool visible)
	{
		this.m_Pivot.gameObject.active = visible;
	}

	/// <summary>
	/// Works like SnapPivot but also zeroes both additive springs, sets rotation to RotationOffset
	/// and calls Stop on every spring.
	/// </summary>
	public void SnapSprings()
	{
		if (this.m_PositionSpring != null)
		{
			this.m_PositionSpring.RestState = this.PositionOffset - this.PositionPivot;
			this.m_PositionSpring.State = this.PositionOffset - this.PositionPivot;
			this.m_PositionSpring.Stop();
		}
		this.m_WeaponGroup.transform.localPosition = this.PositionOffset - this.PositionPivot;
		if (this.m_PositionPivotSpring != null)
		{
			this.m_PositionPivotSpring.RestState = this.PositionPivot;
			this.m_PositionPivotSpring.State = this.PositionPivot;
			this.m_PositionPivotSpring.Stop();
		}
		base.transform.localPosition = this.PositionPivot;
		if (this.m_PositionSpring2 != null)
		{
			this.m_PositionSpring2.RestState = Vector3.zero;
			this.m_PositionSpring2.State = Vector3.zero;
			this.m_PositionSpring2.Stop();
		}
		if (this.m_RotationSpring != null)
		{
			this.m_RotationSpring.RestState = this.RotationOffset;
			this.m_RotationSpring.State = this.RotationOffset;
			this.m_RotationSpring.Stop();
		}
		if (this.m_RotationSpring2 != null)
		{
			this.m_RotationSpring2.RestState = Vector3.zero;
			this.m_RotationSpring2.State = Vector3.zero;
			this.m_RotationSpring2.Stop();
		}
	}

	public void StopSprings()
	{
		if (this.m_PositionSpring != null)
		{
			this.m_PositionSpring.Stop();
		}
		if (this.m_PositionPivotSpring != null)
		{
			this.m_PositionPivotSpring.Stop();
		}
		if (this.m_PositionSpring2 != null)
		{
			this.m_PositionSpring2.Stop();
		}
		if (this.m_RotationSpring != null)
		{
			this.m_RotationSpring.Stop();
		}
		if (this.m_RotationSpring2 != null)
		{
			this.m_RotationSpring2.Stop();
		}
	}

	/// <summary>
	/// The preset overwrites the fields, so RefreshSettings must follow for the new values to reach
	/// the springs.
	/// </summary>
	public void Load(string path)
	{
		vp_ComponentPreset.LoadFromResources(this, path);
		this.RefreshSettings();
	}
}
