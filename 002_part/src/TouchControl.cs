/*
 * Each frame, touch input becomes a move direction for the CharacterMotor and rotations for this
 * body and the camera pivot. The move direction comes from the move joystick, or from the eight
 * cross buttons when joyMove is off. A touch on the left half of an Android secondary touch
 * surface replaces it. The direction is then shaped and turned by the camera pivot's rotation
 * before it reaches the motor. Rotation comes from the rotate joystick (yaw on this transform,
 * pitch and a roll lean on the camera pivot) and, when tiltRotation is set, from the
 * accelerometer. Both rotation paths also ease the hand tools toward an offset from the rest
 * position recorded in Start.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterMotor))]
[RequireComponent(typeof(TerrainCharacterController))]
public class TouchControl : MonoBehaviour
{
	/// <summary>
	/// Only the normalise-and-square shaping depends on this. When it is false the unshaped
	/// direction is still passed to the motor.
	/// </summary>
	public bool canWalk = true;
	public CharacterMotor motor;
	public UIJoystick moveTouchPad;
	public UIJoystick rotateTouchPad;
	public GameObject rightJoystick;
	public Transform cameraPivot;
	public bool joyRotation = true;
	/// <summary>
	/// When false, the cross buttons supply the direction instead of moveTouchPad.
	/// </summary>
	public bool joyMove = true;

	[System.Serializable]
	public class CrossWalk
	{
		public CrossController up;
		public CrossController down;
		public CrossController left;
		public CrossController right;
		public CrossController upLeft;
		public CrossController upRight;
		public CrossController downLeft;
		public CrossController downRight;
		/// <summary>
		/// These keep their last value until a branch writes them. Only the branch where no button
		/// is pressed clears both.
		/// </summary>
		public float horVector;
		public float vertVector;
	}

	[System.Serializable]
	public class JoyRotation
	{
		public bool turning;
		/// <summary>
		/// Added to both axes of joyRotationSpeed before they scale the stick.
		/// </summary>
		public float joySensivity;
		/// <summary>
		/// Degrees per second at full deflection: x turns the body, y pitches the camera. At x = 30
		/// and a frame of 0.02 s, a full stick gives 0.6 degrees per frame.
		/// </summary>
		public Vector2 joyRotationSpeed = new Vector2(30, 15);
	}

	[System.Serializable]
	public class Tilt
	{
		/// <summary>
		/// Subtracted from Input.acceleration, so the device pose stored here reads as zero tilt.
		/// </summary>
		public Vector3 calibrate;
		public float tiltTurnSpeed = 10;
		public float maxTilt = 50;
		public float sensitivity = 0.1f;
		public float maxTiltTurnLean = 50;
		/// <summary>
		/// Accumulated camera target angles; eulerPlayer only ever gains yaw, so the body never
		/// leans.
		/// </summary>
		public Vector3 euler = Vector3.zero;
		public Vector3 eulerPlayer = Vector3.zero;
	}

	[System.Serializable]
	public class TiltCameraEffect
	{
		public float cameraAmount = 15;
		public float cameraMaxAmount = 20;
		/// <summary>
		/// Multiplied by deltaTime to give the per-frame Slerp fraction for the lean.
		/// </summary>
		public float cameraSmooth = 3;
	}

	[System.Serializable]
	public class HandToolsEffect
	{
		public Transform handTools;
		/// <summary>
		/// Rest local position of handTools, captured in Start. Start reads handTools without a
		/// check, so it must be assigned.
		/// </summary>
		public Vector3 defoult;
		public float handToolAmount = 0.01f;
		public float handToolMaxAmount = 0.05f;
		public float toolSmooth = 3;
	}

	public bool enableToolsEffect = true;
	public bool enabledCameraTiltEffect = true;

	public bool tiltRotation;
	public bool debug;

	public CrossWalk crossWalking = new CrossWalk();
	public JoyRotation joystickRotation = new JoyRotation();
	public Tilt tilt = new Tilt();
	public TiltCameraEffect cameraEffect = new TiltCameraEffect();
	public HandToolsEffect toolsEffect = new HandToolsEffect();

	private Transform thisTransform;

	private Vector3 directionVector;
	private Vector3 rotationVector;

    public void OnEnable()
    {
    	// Without multitouch the component turns itself off, so Update never runs.
    	if ( !Input.multiTouchEnabled )
    		this.enabled = false;
    }

	// Use this for initialization
	void Start ()
	{
		thisTransform = this.GetComponent<Transform>();

		if (motor == null) {
			motor = GetComponent<CharacterMotor> ();
		}

		toolsEffect.defoult = toolsEffect.handTools.transform.localPosition;

		// Notice user about screen dpi
		Debug.Log(string.Format("Screen dpi is {0} ", Screen.dpi));
	}

	void OnEndGame () 
	{
		// Releases the joysticks before disabling, so Update stops reading them.
		moveTouchPad.OnDisable();
		if ( (bool)rotateTouchPad )
			rotateTouchPad.OnDisable();

		this.enabled = false;
	}

	// Update is called once per frame
	void Update ()
	{
		// check the moveTouchPad
		if ( (moveTouchPad == null))
			return;

		// movement
		if (joyMove && moveTouchPad != null) {
			// Stick x strafes and stick y moves forward; the height component stays zero.
			directionVector = new Vector3 (moveTouchPad.position.x, 0, moveTouchPad.position.y);
		} else {
			// The first pressed button in this order wins, so the diagonals are reached only when
			// no straight direction is pressed.
			if (crossWalking.up.pressed) {
				crossWalking.vertVector = 1;
			} else if (crossWalking.down.pressed) {
				crossWalking.vertVector = -1;
			} else if (crossWalking.left.pressed) {
				crossWalking.horVector = -1;
			} else if (crossWalking.right.pressed) {
				crossWalking.horVector = 1;
			} else if (crossWalking.upLeft.pressed) {
				crossWalking.vertVector = 1;
				crossWalking.horVector = -1;
			} else if (crossWalking.upRight.pressed) {
				crossWalking.vertVector = 1;
				crossWalking.horVector = 1;
			} else if (crossWalking.downLeft.pressed) {
				crossWalking.vertVector = -1;
				crossWalking.horVector = -1;
			} else if (crossWalking.downRight.pressed) {
				crossWalking.vertVector = -1;
				crossWalking.horVector = 1;
			} else {
				crossWalking.horVector = 0;
				crossWalking.vertVector = 0;
			}

			directionVector = new Vector3 (crossWalking.horVector, 0, crossWalking.vertVector);
		}

		if (AndroidInput.secondaryTouchEnabled) {
			for(int i = 0; i < AndroidInput.touchCountSecondary; i++) {
				Touch t = AndroidInput.GetSecondaryTouch(i);
				// The left half acts as a virtual stick centred at half the height on both axes.
				// With a height of 400 the radius is 200, and a touch at (300, 100) gives a
				// difference of (110, -110) and a direction of (0.55, 0, 0.55). Y is flipped, and
				// the loop ends at the first matching touch.
				if (t.position.x < AndroidInput.secondaryTouchWidth * 0.5f) {
					float radius = AndroidInput.secondaryTouchHeight * 0.5f;
					float deltaWidth = radius;
					Vector2 joyPos = new Vector2(deltaWidth, radius);
					 Vector2 diffVector = (t.position - joyPos) * 1.1f;
					directionVector = new Vector3(diffVector.x/deltaWidth,0 , -diffVector.y/radius);
					break;
				}
			}
		}

		if (debug) {
			Debug.Log ("position " + moveTouchPad.position);}

		// Normalize the direction and rescale its length.
		if (canWalk && directionVector != Vector3.zero) {
			// The length is clamped to 1 and squared, to give finer control near the centre. A
			// stick at (0.3, 0, 0.4) has length 0.5, which becomes the unit vector (0.6, 0, 0.8)
			// times 0.25, or (0.15, 0, 0.2).
			float directionLength = directionVector.magnitude;
			directionVector = directionVector / directionLength;

			// Clamp the length to 1
			directionLength = Mathf.Min(1.0f, directionLength);

			// Make the input vector more sensitive towards the extremes and less sensitive in the middle
			// This makes it easier to control slow speeds when using analog sticks
			directionLength = directionLength * directionLength;

			// Multiply the normalized direction vector by the modified length
			directionVector = directionVector * directionLength;
		}

		if (debug) {
			Debug.Log ("direction vector " + directionVector + " camera rotation " + cameraPivot.rotation);}

		// feed target's input
		// camera view direction is used instead of our object direction
		motor.SetInputMoveDirection (1, cameraPivot.rotation * directionVector);

		// rotation
		if (joyRotation) {

			// rotation value from joystick 
			Vector2 rotateValue = Vector2.zero;
			if (rotateTouchPad != null) {
				rotateValue = rotateTouchPad.position;
			}

			// rotates on Y-axis
			rotateValue.x *= joystickRotation.joyRotationSpeed.x + joystickRotation.joySensivity;
			// rotates on X-axis
			rotateValue.y *= joystickRotation.joyRotationSpeed.y + joystickRotation.joySensivity;

			// Scaling by frame time turns the per-second speeds into degrees for this frame.
			rotateValue *= Time.deltaTime;

			if (Mathf.Abs(rotateTouchPad.position.x) > 0.1 || Mathf.Abs(rotateTouchPad.position.y) >= 0.1) {
				joystickRotation.turning = true;
			} else {
				joystickRotation.turning = false;
			}

			// Only yaw goes on the body; pitch is applied to the camera pivot below, so the body
			// stays upright.
			thisTransform.Rotate (0, rotateValue.x, 0);

			// camera x-axis rotation effect
			float cameraAmountX = Mathf.Clamp (-rotateTouchPad.position.x * cameraEffect.cameraAmount, -cameraEffect.cameraMaxAmount, cameraEffect.cameraMaxAmount);

			// The roll lean is opposite to the stick. At stick x 1 and cameraAmount 15 the target
			// is -15 degrees, clamped to plus or minus cameraMaxAmount.
			Quaternion target = Quaternion.Euler (new Vector3 (0, 0, cameraAmountX));
			Quaternion targetInit = Quaternion.Euler (new Vector3 (0, 0, cameraPivot.transform.localEulerAngles.z));
			// It starts from the pivot's current roll and moves a fraction of the way each frame,
			// so the lean eases in and out.
			Quaternion result = Quaternion.Slerp (targetInit, target, Time.deltaTime * cameraEffect.cameraSmooth);

			// Pitch is rebuilt from the current local x angle minus the stick's y step, then the
			// eased roll is applied on top.
			Quaternion targetRot = Quaternion.Euler (cameraPivot.localEulerAngles.x - rotateValue.y, 0, 0) * result;

			// zero targetRot
			Quaternion targetDefoult = Quaternion.Euler (new Vector3 (0, 0, 0));
			// The same easing aimed at zero roll, so switching the lean off levels the camera
			// gradually rather than snapping.
			Quaternion resultDefoult = Quaternion.Slerp (targetInit, targetDefoult, Time.deltaTime * cameraEffect.cameraSmooth);
			Quaternion targetRotDefoult = Quaternion.Euler (cameraPivot.localEulerAngles.x - rotateValue.y, 0, 0) * resultDefoult;

			// camera rotation
			if (enabledCameraTiltEffect) {
				cameraPivot.localRotation = targetRot;
			} else {
				cameraPivot.localRotation = targetRotDefoult;	
			}

			// hand tools x-y effect
			if (enableToolsEffect && toolsEffect.handTools != null) {
				Vector3 handTarget = Vector3.zero;

				// The tools shift against the stick on each axis, clamped to handToolMaxAmount.
				// Lerping toward defoult plus this offset returns them to rest when the stick is
				// centred.
				handTarget.x = Mathf.Clamp (-rotateTouchPad.position.x * toolsEffect.handToolAmount, -toolsEffect.handToolMaxAmount, toolsEffect.handToolMaxAmount);
				handTarget.y = Mathf.Clamp (-rotateTouchPad.position.y * toolsEffect.handToolAmount, -toolsEffect.handToolMaxAmount, toolsEffect.handToolMaxAmount);

				toolsEffect.handTools.transform.localPosition = Vector3.Lerp (toolsEffect.handTools.transform.localPosition, toolsEffect.defoult + handTarget, Time.deltaTime * toolsEffect.toolSmooth);
			}
		}

		// mode with gyro (accelerometer);
		if (tiltRotation) {

			Vector3 tiltInput = Input.acceleration - tilt.calibrate;
			// amplify the y axis
			float temp = tiltInput.y;
			tiltInput.x = tiltInput.x;
			// The forward-back axis is doubled, so half the tilt gives the same pitch.
			tiltInput.y = temp * 2;

			// output difference
			tilt.eulerPlayer.y += tiltInput.x * tilt.tiltTurnSpeed;
			// Both yaw values grow by the same step every frame, so camera yaw tracks player yaw;
			// holding a tilt keeps turning.
			tilt.euler.y += tiltInput.x * tilt.tiltTurnSpeed;
			if (enabledCameraTiltEffect) {
				// Each frame the lean moves 20% of the way toward the side tilt times
				// maxTiltTurnLean.
				tilt.euler.z = Mathf.Lerp (tilt.euler.z, -tiltInput.x * tilt.maxTiltTurnLean, 0.2f);
			} else {
				tilt.euler.z = 0f;	
			}

			// With a doubled y of 0.5 and maxTilt 50, the pitch eases toward 25 degrees.
			tilt.euler.x = Mathf.Lerp (tilt.euler.x, tiltInput.y * tilt.maxTilt, 0.2f);

			Quaternion target = Quaternion.Euler (tilt.euler);
			// Sets world rotation, unlike the joystick path, which sets the local rotation;
			// sensitivity is the per-frame Lerp fraction.
			cameraPivot.rotation = Quaternion.Lerp (cameraPivot.rotation, target, tilt.sensitivity);

			Quaternion targetPl = Quaternion.Euler (tilt.eulerPlayer);
			thisTransform.rotation = Quaternion.Lerp (thisTransform.rotation, targetPl, tilt.sensitivity);

			// hand tools x-y effect
			if (enableToolsEffect && toolsEffect.handTools != null) {
				Vector3 handTarget = Vector3.zero;

				handTarget.x = Mathf.Clamp (-tiltInput.x * toolsEffect.handToolAmount, -toolsEffect.handToolMaxAmount, toolsEffect.handToolMaxAmount);
				// Y is not negated here, unlike the joystick path, so the tools follow the tilt
				// vertically.
				handTarget.y = Mathf.Clamp (tiltInput.y * toolsEffect.handToolAmount, -toolsEffect.handToolMaxAmount, toolsEffect.handToolMaxAmount);

				toolsEffect.handTools.transform.localPosition = Vector3.Lerp (toolsEffect.handTools.transform.localPosition, toolsEffect.defoult + handTarget, Time.deltaTime * toolsEffect.toolSmooth);
			}

		}
	}
}
