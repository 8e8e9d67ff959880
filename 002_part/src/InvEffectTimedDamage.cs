/*
 * Spreads a damage total over the effect's duration, hitting the target once per InvEffect.tick
 * from a coroutine on the target's HealthBase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InvEffectTimedDamage : InvEffectTimed
{
	public float damage { get; protected set; }
	public float timer { get; protected set; }

	public InvEffectTimedDamage(InvEffect effect, float damage, HealthBase health, HealthBase from, InvBaseItem hitItem) : base(effect)
	{
		this.damage = damage;
		timer = effect.duration;
        // Each hit deals total / duration * tick, so -10 over 5 s with a 1 s tick gives -2 per
        // hit.
        health.StartCoroutine(ApplyTimedDamage(this.damage / effect.duration * InvEffect.tick, health, from, hitItem));
	}

	public void ResetTimer()
    {
		timer = effect.duration;
	}

	/// <summary>
	/// The first hit lands at once. The loop ends on death, a destroyed target, an expired timer or
	/// a stop request. While Inventory.isPaused, lastTime is pushed forward so that paused frames
	/// don't count toward the tick.
	/// </summary>
	IEnumerator ApplyTimedDamage(float damage, HealthBase health, HealthBase from, InvBaseItem hitItem)
	{
		_isActive = true;
		float lastTime = Time.time;
		while (health != null && !health.IsDead() && timer > 0)
		{
			health.Attacked(damage, from, hitItem, effect.id);
			while (Time.time - lastTime < InvEffect.tick)
            {
				yield return new WaitForEndOfFrame();
				if (Inventory.isPaused)
					lastTime += Time.deltaTime;
			}
			lastTime = Time.time;
			if (_stopEffect)
            {
				_stopEffect = false;
				break;
            }
			timer -= InvEffect.tick;
		}
		timer = 0;
		_isActive = false;
		ActivateComplete(this);
	}
}
