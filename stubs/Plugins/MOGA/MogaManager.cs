// Stand-in of the MOGA gamepad SDK behind MogaManager: no MOGA controller is ever connected, so no button is down.
using UnityEngine;

public class MogaManager : MonoBehaviour
{
	public const int KEYCODE_BUTTON_A = 96;

	public delegate void ConnectedHandler(int version);
	public delegate void DisconnectedHandler();

	/// <summary>Raised when a controller connects, with its version; never, here.</summary>
	public event ConnectedHandler MogaConnected;
	/// <summary>Raised when the controller disconnects; never, here.</summary>
	public event DisconnectedHandler MogaDisconnected;

	public static bool isMogaConnected { get { return false; } }

	/// <summary>Version of the connected controller (0: none).</summary>
	public int version { get { return 0; } }

	public bool GetButton(int keyCode) { return false; }
	public bool GetButtonUp(int keyCode) { return false; }
}
