/*
 * Sizes a touch joystick background and sets its alpha to 0.3. A touch that begins on it raises
 * alpha to 0.5, and any touch that ends lowers it back.
 */
using System;
using UnityEngine;

[Serializable]
public class JoyBack : MonoBehaviour
{
	public GUITexture joybackButton;

	public virtual void  Start ()
	{
		var c = joybackButton.color;	
		c.a = 0.3f;
		joybackButton.color = c;			
		// The inset is offset down and left of the anchor. At a height of 1080, this gives x -180,
		// y -135 and a 270-pixel square.
		joybackButton.pixelInset = new Rect(-Screen.height/6,-Screen.height/8,Screen.height/4,Screen.height/4);
	}

	public virtual void  Update ()
	{
		int touchNumber = Input.touchCount;	
		for (int i = 0; i < touchNumber; i++){
			Touch touch = Input.GetTouch(i);		
			if (touch.phase == TouchPhase.Began && joybackButton.HitTest(touch.position))
			{
				var c = joybackButton.color;	
				c.a = 0.5f;
				joybackButton.color = c;
			}
		// This check is separate from the hit test, so the end of any touch, even one that began
		// elsewhere, dims the button.
		if (touch.phase == TouchPhase.Ended){	
				var c = joybackButton.color;	
				c.a = 0.3f;
				joybackButton.color = c;
			}
		}
	}
}
