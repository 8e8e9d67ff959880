/*
 * Base for effects that outlast one Apply call. Deactivate sets a stop flag that subclass
 * coroutines poll, and the subclasses fire OnComplete when they end.
 */
using System;
using UnityEngine;

public class InvEffectTimed
{
	public InvEffect effect;

	protected bool _isActive;
	protected bool _stopEffect;

	public event Action<InvEffectTimed> OnComplete;

	public float duration { get { return effect.duration; } }
	public bool isActive { get { return _isActive; } }

	public InvEffectTimed(InvEffect effect)
    {
		this.effect = effect;
	}

	public void Deactivate()
    {
		_stopEffect = true;
    }
	
	public void ActivateComplete(InvEffectTimed effect)
	{
		if (OnComplete != null)
		{
			OnComplete(effect);
		}
	}
}
