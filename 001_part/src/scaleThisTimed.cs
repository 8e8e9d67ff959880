/*
 * Exposes a target scale and four timings, for the delay, scaling up, holding and scaling down, to
 * set in the Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class scaleThisTimed : MonoBehaviour                         //  namn på scriptet
{
	//object will scale at indicted time.

	public float scale;
	public float delayBeforeBegin;	
	public float scaleUpTime;
	public float remainScaled;
	public float scaleDownTime;
		
	public virtual void  Update (){				//Körs varje update

}
}
