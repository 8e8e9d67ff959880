/*
 * Holds compass textures and a player reference. showMode is read and written by the Show Compass
 * toggle in GUISettingsPC's graphics screen.
 */
using System;
using UnityEngine;

[Serializable]
public class CompasCircle : MonoBehaviour
{


	public bool showMode = true;

	//Background image
	public Texture2D compasBack;
	
	//The arrow that needs to stick out towards the direction of north
	public Texture2D compasArrow;
	
	//The player...
	public Transform player;
	
	Vector2 compasPosition;
	Vector2 compasSize;
	Vector2 rotationPivot;
	    
}
