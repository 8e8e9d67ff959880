/*
 * Same pause handling as its base, using the mesh particle emitter.
 */
using UnityEngine;

public class MeshEmitterController : ParticleEmitterController 
{
	protected override void Awake () 
	{
		emitter = GetComponent("MeshParticleEmitter").particleEmitter;
	}
}
