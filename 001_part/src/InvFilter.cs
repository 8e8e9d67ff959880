/*
 * Makes the assigned GUITexture fully transparent at start and sizes it to one-sixth of screen
 * width by 1/2.4 of screen height.
 */
using System;
using UnityEngine;

[Serializable]
public class InvFilter : MonoBehaviour
{
	public GUITexture invFilter;

	public virtual void  Start ()
	{
		var c = invFilter.color;	
		c.a = 0;
		invFilter.color = c;			
		invFilter.pixelInset = new Rect(0, 0, Screen.width/6,Screen.height/2.4f);
	}
}
