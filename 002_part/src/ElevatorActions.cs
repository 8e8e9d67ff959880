/*
 * Drives the activated elevator from input each frame: any jump button stops it, and the vertical
 * axis sends a move only when starting from a stop or reversing; releasing the axis sends nothing.
 */
using UnityEngine;

public class ElevatorActions : MonoBehaviour 
{
	public Elevator activated;
	public MogaManager moga;

	float lastDir = 0;

	void Update()
	{
		if (Input.GetButton("Jump") || XboxController.GetButton(XboxController.Button.A) || moga.GetButton(MogaManager.KEYCODE_BUTTON_A))
		{
			lastDir = 0;
			Stop();
		}
		else
		{
			float value = Input.GetAxis("Vertical");

			if ((value > 0 && lastDir < 0) || (value < 0 && lastDir > 0) || lastDir == 0)
			{
				if (value > 0)
				{
					MoveForward();
				}
				else if (value < 0)
				{
					MoveBackward();
				}

				lastDir = value;
			}
		}
	}

	public void MoveForward()
	{
		activated.MoveForward();
	}

	public void MoveBackward()
	{
		activated.MoveBackward();
	}

	public void Stop()
	{
		activated.Stop();
	}
}
