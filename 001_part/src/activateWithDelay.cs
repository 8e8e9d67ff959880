/*
 * Counts elapsed frame time and, once it exceeds delay, activates activateThis along with all its
 * children.
 */
using System;
using UnityEngine;

[Serializable]
public class activateWithDelay : MonoBehaviour                         //  namn på scriptet
{
	public GameObject activateThis;
	public float delay = 2;					//Tid innan nytt script sätts på
	private float delayTime;				//lokal variabel för nytt element
	
		public virtual void  Update (){			//körs varje update
		delayTime += Time.deltaTime;		//Skapar en timer för det lokala elementet
		// There is no stop after the first activation, so SetActiveRecursively(true) is called on
		// every later frame as well.
		if(delayTime>delay){
			activateThis.SetActiveRecursively(true);  //nu sätts nya scriptet på
		}		
	}
}
