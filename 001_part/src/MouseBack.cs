/*
 * Sizes the assigned GUITexture to a square whose sides are 40% of screen height.
 */
using System;
using UnityEngine;

[Serializable]
public class MouseBack : MonoBehaviour
{
	public GUITexture mouseBack;		

	public virtual void  Start ()
	{
		mouseBack.pixelInset = new Rect(0, 0, Screen.height/2.5f, Screen.height/2.5f);
	}
}
