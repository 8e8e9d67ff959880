/*
 * Places a jump button at the right edge and dims it to alpha 0.3. It brightens to 0.5 when a
 * touch begins on it and dims again when any touch ends.
 */
using System;
using UnityEngine;

[Serializable]
public class b : MonoBehaviour
{
	public GUITexture jumpButton;

	public virtual void  Start ()
	{
		// Starts one-tenth of the width from the right edge. At 1920 by 1080, x is 1728 and the
		// square is 180 pixels.
		jumpButton.pixelInset = new Rect(Screen.width - Screen.width/10, 0, Screen.height/6, Screen.height/6);			
		var c = jumpButton.color;	
		c.a = 0.3f;
		jumpButton.color = c;
	}

	public virtual void  Update ()
	{
		int touchNumber = Input.touchCount;	
		for (int i = 0; i < touchNumber; i++){
			Touch touch = Input.GetTouch(i);		
			if (touch.phase == TouchPhase.Began && jumpButton.HitTest(touch.position))
			{
				var c = jumpButton.color;	
				c.a = 0.5f;
				jumpButton.color = c;
			}
		if (touch.phase == TouchPhase.Ended){	
				var c = jumpButton.color;	
				c.a = 0.3f;
				jumpButton.color = c;
			}
		}
	}
}
