/*
 * Moves the object every frame at a constant speed set per axis, in units per second.
 */
using System;
using UnityEngine;

[Serializable]
public class moveThis : MonoBehaviour                                 // script  namn
{
	public float translationSpeedX;			//Def för ett element som anger hastighet i X-axeln
	public float translationSpeedY = 1;			//Def för ett element som anger hastighet i Y-axeln							
	public float translationSpeedZ;			//Def för ett element som anger hastighet i Z-axeln

	public virtual void  Update (){			//Körs varje update
	
	// Translate uses the object's local axes by default, and deltaTime keeps the speed independent
	// of frame rate.
	transform.Translate(new Vector3(translationSpeedX, translationSpeedY, translationSpeedZ) * Time.deltaTime);
				//plottar ut ovanstående rörelse- och tidsdefinition
	}
}
