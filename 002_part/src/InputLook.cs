/*
 * Base of the look scripts (mouse, touch drag, MOGA and gamepad sticks). Each frame a subclass
 * reports a look delta; UpdateInput smooths it through the shared MouseSmoother2 settings, turns
 * the object about Y (axes MouseX) or pitches it about X within minimumY..maximumY (axes MouseY),
 * and with toolsEffect on lets the hand tools lag a little against the turn. turning tells whether
 * the player turned on the last update of an enabled look. The looks that read the screen also
 * pass the player's tool input to the tools in hand (SendTools), from the look that turns about Y.
 */
using UnityEngine;

public abstract class InputLook : MonoBehaviour
{
	public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }

	public static bool turning;

	public RotationAxes axes = RotationAxes.MouseXAndY;
	public float minimumY = -85f;
	public float maximumY = 85f;
	public MouseSmoother2 smoother = new MouseSmoother2();
	/// <summary>
	/// 1, or -1 when the player inverts the vertical look.
	/// </summary>
	public float yfactor = 1;

	public bool toolsEffect = true;
	public Transform handTools;
	public float handToolAmount = 0.01f;
	public float handToolMaxAmount = 0.05f;
	public float toolSmooth = 5f;

	private float rotationY;
	private Vector3 toolsRest;

	protected virtual void Start() {
		rotationY = -transform.localEulerAngles.x;
		if (rotationY < -180f) rotationY += 360f;
		if (rotationY > 180f) rotationY -= 360f;
		if (handTools != null)
			toolsRest = handTools.localPosition;
	}

	/// <summary>
	/// The raw look delta since the last update; update is false when there is nothing to apply.
	/// </summary>
	protected abstract Vector2 GetDelta(out bool update, out float deltaTime);

	public void UpdateInput() {
		bool update;
		float deltaTime;
		Vector2 delta = GetDelta(out update, out deltaTime);
		if (!update) {
			turning = false;
			return;
		}
		Vector2 look = smoother.UpdateMouseLook(delta, deltaTime);
		look.y *= yfactor;
		turning = look.sqrMagnitude > 0f;

		if (axes != RotationAxes.MouseY)
			transform.Rotate(0f, look.x, 0f, Space.World);
		if (axes != RotationAxes.MouseX) {
			rotationY = Mathf.Clamp(rotationY + look.y, minimumY, maximumY);
			Vector3 euler = transform.localEulerAngles;
			transform.localEulerAngles = new Vector3(-rotationY, euler.y, 0f);
		}

		if (toolsEffect && handTools != null) {
			Vector3 target = toolsRest;
			target.x += Mathf.Clamp(-look.x * handToolAmount, -handToolMaxAmount, handToolMaxAmount);
			target.y += Mathf.Clamp(-look.y * handToolAmount, -handToolMaxAmount, handToolMaxAmount);
			handTools.localPosition = Vector3.Lerp(handTools.localPosition, target, deltaTime * toolSmooth);
		}
	}

	/// <summary>
	/// Sends a tool message (Pressed, Firing, Looking, Releasing, Placing) to the active tools that
	/// the inventory holds; a ray goes with every message but Releasing and Placing.
	/// </summary>
	protected static void SendTools(string message, object ray) {
		if (Inventory.Instance == null || Inventory.Instance.tools == null)
			return;
		if (ray == null)
			Inventory.Instance.tools.BroadcastMessage(message, SendMessageOptions.DontRequireReceiver);
		else
			Inventory.Instance.tools.BroadcastMessage(message, ray, SendMessageOptions.DontRequireReceiver);
	}
}
