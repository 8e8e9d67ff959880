using UnityEngine;

/// <summary>
/// Deactivates its GameObject on multi-touch devices and leaves it active otherwise.
/// </summary>
public class DesktopEnabler : MonoBehaviour
{
	void Start ()
	{
		gameObject.active = !Input.multiTouchEnabled;
	}
}
