/*
 * Polls Inventory.isPaused every frame and disables the ellipsoid particle emitter while it is
 * set.
 */
using UnityEngine;

public class ParticleEmitterController : MonoBehaviour 
{
	protected ParticleEmitter emitter;
	
	protected bool isPaused;
	
	protected virtual void Awake () 
	{
		emitter = GetComponent("EllipsoidParticleEmitter").particleEmitter;
	}
	
	public void Pause(bool value)
	{
		// Toggles only when the state changes, so the emitter is not re-enabled every frame.
		if (isPaused != value) {
			emitter.enabled = !value;
			isPaused = value;
		}
	}
	
	void Update()
	{
		Pause(Inventory.isPaused);
	}
}
