/*
 * Rotates the object every frame by per-axis speeds in degrees per second, by default 90 degrees
 * around X.
 */
using System;
using UnityEngine;

[Serializable]
public class rotateThis : MonoBehaviour
{
	public float rotationSpeedX = 90;
	public float rotationSpeedY;
	public float rotationSpeedZ;
	public Vector3 rotationVector;

	public rotateThis (){
		rotationVector = new Vector3(rotationSpeedX, rotationSpeedY,rotationSpeedZ);	}
	
	public virtual void  Update (){			//Körs varje update
			// At 60 frames per second, the default 90 degrees per second turns the object 1.5
			// degrees per frame.
			transform.Rotate(new Vector3(rotationSpeedX, rotationSpeedY,rotationSpeedZ) * Time.deltaTime);		
	}
}
