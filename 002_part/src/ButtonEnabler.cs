/*
 * Shows or hides the assigned button object; nothing happens if none is assigned.
 */
using UnityEngine;
public class ButtonEnabler : MonoBehaviour
{
	public GameObject button;

	public void Activate( bool isActive )
	{
		if (button != null)
		{
			button.SetActive( isActive );
		}
	}
}
