/*
 * Shows the assigned GUITexture at alpha 0.3. It raises alpha to 0.5 when a touch begins over it
 * and restores 0.3 when any touch ends.
 */
using System;
using UnityEngine;

[Serializable]
public class JoystickEffect : MonoBehaviour
{	
	public GUITexture gui;

	public virtual void  Start ()
	{
		var c = gui.color;	
		c.a = 0.3f;
		gui.color = c;			
	}

	public virtual void  Update ()
	{
		int touchNumber = Input.touchCount;	
		for (int i = 0; i < touchNumber; i++){
			Touch touch = Input.GetTouch(i);		
			if (touch.phase == TouchPhase.Began && gui.HitTest(touch.position))
			{
				var c = gui.color;	
				c.a = 0.5f;
				gui.color = c;
			}
		if (touch.phase == TouchPhase.Ended){	
				var c = gui.color;	
				c.a = 0.3f;
				gui.color = c;
			}
		}
	}
}
