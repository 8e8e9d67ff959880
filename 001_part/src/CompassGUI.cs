/*
 * Each frame, points a compass arrow by copying the player's yaw into the arrow's z angle, shifted
 * by 180 degrees, while keeping the arrow's other angles.
 */
using System;
using UnityEngine;



[Serializable]
public class CompassGUI : MonoBehaviour
{

	
	//The compas
	public Transform compasArrowTransform;
	
	//The player...
	public Transform player;
	
	public virtual void  Update ()
	{
		// For example, a player yaw of 90 gives -90, which Unity stores as a z angle of 270.
		var northWards = player.transform.eulerAngles.y - 180;
		var arrowAngles = compasArrowTransform.transform.eulerAngles;
		arrowAngles.z = northWards;
		compasArrowTransform.transform.eulerAngles = arrowAngles;
	}
}
