/*
 * Scales a legacy particle emitter's sizes and velocities once at Start by particleScale. This
 * needs a particleEmitter on the same object.
 */
using System;
using UnityEngine;

[Serializable]
public class ParticleScale : MonoBehaviour
{
	public float particleScale = 1;

	public virtual void  Start (){
		// Each property is multiplied once, so a scale of 2 doubles both size and speed. Update
		// leaves them untouched afterwards.
		particleEmitter.minSize= particleEmitter.minSize*particleScale;
		particleEmitter.maxSize = particleEmitter.maxSize*particleScale;
		particleEmitter.worldVelocity = particleEmitter.worldVelocity*particleScale;
		particleEmitter.localVelocity = particleEmitter.localVelocity*particleScale;
		particleEmitter.rndVelocity = particleEmitter.rndVelocity*particleScale;
		particleEmitter.angularVelocity = particleEmitter.angularVelocity*particleScale;
		particleEmitter.rndAngularVelocity = particleEmitter.rndAngularVelocity*particleScale;
	}
	
	public virtual void  Update (){	
	}
	    
	    
		

}
