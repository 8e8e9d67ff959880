/*
 * Ramps the global Time.timeScale down to 0.5, holds it there for the effect's duration, then
 * ramps it back to 1, running as a coroutine on the given HealthBase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InvEffectSlowTime : InvEffectTimed
{
	public InvEffectSlowTime(InvEffect effect, HealthBase health) : base(effect)
	{
		health.StartCoroutine(SlowTime());
    }

    /// <summary>
    /// With amount 0.1 the scale steps 1, 0.9, …, 0.5. WaitForSeconds runs in scaled time, so the
    /// waits stretch while the game is slowed. A stop request is seen only after the current wait
    /// ends.
    /// </summary>
    IEnumerator SlowTime()
	{
		while (Time.timeScale > 0.5f)
		{
			Time.timeScale = Mathf.Max(Time.timeScale - effect.amount, 0.5f);
			yield return new WaitForSeconds(effect.amount);
			if (_stopEffect) { StopEffect(); yield break; }
		}
		yield return new WaitForSeconds(effect.duration);
		if (_stopEffect) { StopEffect(); yield break; }
		while (Time.timeScale < 1f)
		{
			Time.timeScale = Mathf.Min(Time.timeScale + effect.amount, 1f);
			yield return new WaitForSeconds(effect.amount);
			if (_stopEffect) { StopEffect(); yield break; }
		}
		Time.timeScale = 1f;
		ActivateComplete(this);
	}

	void StopEffect()
    {
		_stopEffect = false;
		Time.timeScale = 1f;
		ActivateComplete(this);
    }
}
