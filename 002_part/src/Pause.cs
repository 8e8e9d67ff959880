/*
 * Pausing disables the TouchControl on this GameObject and resuming re-enables it, fetching the
 * component on each call.
 */
using UnityEngine;

public class Pause : MonoBehaviour
{
	private void PauseGame()
	{
        TouchControl control = gameObject.GetComponent<TouchControl>();
        control.enabled = false;
    }

	private void ResumeGame()
	{
        TouchControl control = gameObject.GetComponent<TouchControl>();
        control.enabled = true;
	}
}
