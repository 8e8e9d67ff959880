/*
 * Simulates a particle's motion. Start adds a random offset to each speed and force, and Update
 * applies the forces, a damping factor and an accumulating gravity velocity. Speeds below
 * speedTreshold are first set to zero. Each speed then gains force times frame time, is blended
 * toward speed times dampening, and moves the object in local space. Gravity separately builds a
 * vertical velocity that moves it in world space.
 */
using System;
using UnityEngine;

[Serializable]
public class moveThisAdvanced : MonoBehaviour
{
	public float translationSpeedX;
	public float translationSpeedY = 1;
	public float translationSpeedZ;	
	public float translationSpeedXRnd;
	public float translationSpeedYRnd;
	public float translationSpeedZRnd;		
	public float forceX;
	public float forceY;
	public float forceZ;
	public float forceXRnd;
	public float forceYRnd;
	public float forceZRnd;
	public float gravity = -10;
	public float dampening = 1;
	/// <summary>
	/// Scratch value holding the damped target for each axis in turn.
	/// </summary>
	private float dampeningTargetAtNextSecond;
	/// <summary>
	/// Grows without limit. Lerp clamps it to 1, so from one second onward each frame multiplies
	/// the speed fully by dampening.
	/// </summary>
	private float dampeningTime;
	public float speedTreshold = 0.001f;
	/// <summary>
	/// Accumulated vertical world velocity. With a gravity of -10, it reaches -10 after one second
	/// and keeps growing.
	/// </summary>
	private float gravityAdd;

	public virtual void  Start (){ 
		// This adds an offset between -forceXRnd/2 and +forceXRnd/2; for example, a forceXRnd of 4
		// gives an offset between -2 and 2.
		forceX += UnityEngine.Random.value * forceXRnd - forceXRnd/2;
		forceY += UnityEngine.Random.value * forceYRnd - forceYRnd/2;
		forceZ += UnityEngine.Random.value * forceZRnd - forceZRnd/2;		
		translationSpeedX += translationSpeedXRnd * UnityEngine.Random.value -translationSpeedXRnd/2;
		translationSpeedY += translationSpeedYRnd * UnityEngine.Random.value -translationSpeedYRnd/2;
		translationSpeedZ += translationSpeedZRnd * UnityEngine.Random.value -translationSpeedZRnd/2;
	}

	public virtual void  Update (){
	// Snaps tiny speeds to zero so that damping does not leave endless small drift.
	if (Mathf.Abs(translationSpeedX) < speedTreshold) {
	translationSpeedX = 0;
	}

	if (Mathf.Abs(translationSpeedY) < speedTreshold) {
	translationSpeedY = 0;
	}

	if (Mathf.Abs(translationSpeedZ) < speedTreshold) {
	translationSpeedZ = 0;
	}

	//Add force
	translationSpeedX += Time.deltaTime * forceX;
	translationSpeedY += Time.deltaTime * forceY;
	translationSpeedZ += Time.deltaTime * forceZ;
		dampeningTime += Time.deltaTime;

		//Dampen
 		dampeningTargetAtNextSecond = translationSpeedX * dampening;
		// At a dampeningTime of 0.5, a speed of 10 and a dampening of 0.9, the target is 9 and the
		// result is 9.5.
		translationSpeedX = Mathf.Lerp (translationSpeedX,
		                              dampeningTargetAtNextSecond, dampeningTime);
		                              
	 	dampeningTargetAtNextSecond = translationSpeedY * dampening;
		translationSpeedY = Mathf.Lerp (translationSpeedY,
		                              dampeningTargetAtNextSecond, dampeningTime);
		                              
		dampeningTargetAtNextSecond = translationSpeedZ * dampening;
		translationSpeedZ = Mathf.Lerp (translationSpeedZ,
		                              dampeningTargetAtNextSecond, dampeningTime);

	transform.Translate(new Vector3(translationSpeedX, translationSpeedY,translationSpeedZ) * Time.deltaTime);

	//Gravity
	gravityAdd += gravity * Time.deltaTime;	
	// Space.World keeps gravity pointing straight down whatever the object's rotation.
	transform.Translate(new Vector3(0, gravityAdd, 0)*Time.deltaTime,Space.World);	
	}
}
