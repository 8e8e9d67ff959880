/*
 * Scrolls a horizontal compass strip across the top of the screen as the main camera turns,
 * drawing two copies side by side so the strip wraps.
 */
using System;
using UnityEngine;

[Serializable]
public class CompassHorisontal : MonoBehaviour
{
	
	public Texture2D compTex;
	
	public float camAngle;
	
	private float texWidth;
	private float texHeight;
	    
	    public virtual void  Start ()
	{
		// Sized so the strip spans 360 degrees. With a 60-degree field of view, an aspect of 16/9
		// and a width of 1920, this is about 6480 pixels.
		texWidth = (360 / (Camera.main.fieldOfView * Camera.main.aspect)) * Screen.width;	
		texHeight = (compTex.height * texWidth) / compTex.width;
	} 

	
	public virtual void  OnGUI (){
		camAngle = Camera.main.transform.eulerAngles.y;
		// Maps yaw into the range -180 to 180, so 270 becomes -90 and the strip shifts right.
		if(camAngle > 180) camAngle -= 360;
		float pixelPos = Screen.width/2 - ((camAngle/360)*texWidth);
		GUI.DrawTexture(new Rect(pixelPos - texWidth, 0, texWidth, texHeight), compTex);
		GUI.DrawTexture(new Rect(pixelPos, 0, texWidth, texHeight), compTex);
	}
}
