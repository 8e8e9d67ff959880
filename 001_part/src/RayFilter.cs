/*
 * Makes the assigned GUITexture fully transparent at start and sizes it to 1/2.9 of screen width
 * by 1/2.1 of screen height.
 */
using System;
using UnityEngine;

[Serializable]
public class RayFilter : MonoBehaviour
{
	public GUITexture rayFilter;

	public virtual void  Start ()
	{
		var c = rayFilter.color;	
		c.a = 0;
		rayFilter.color = c;			
		rayFilter.pixelInset = new Rect(0, 0, Screen.width/2.9f,Screen.height/2.1f);
	}
}
