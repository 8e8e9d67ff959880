/*
 * Spreads value over seconds instead of adding it at once: each tick adds value / seconds × tick,
 * so value 10, seconds 5, tick 1 adds 2 five times.
 */
using UnityEngine;
using System.Collections;

public class ModifyAttributeTimedAdd : ModifyAttributeScaledAdd {

	public float seconds;
	private IEnumerator Regen;
	public float tick = 1;
	
	public override void Activate() {
		if (tick > 0) {
			Regen = Apply();
			StartCoroutine(Regen);
		}
	}
	
	IEnumerator Apply() {
		CharacterAttributeScaled attr = attribute;
		float timer = 0;
		while (timer < seconds) {
			yield return StartCoroutine(Helper.WaitForSecondsWithPause(tick));
			attr.value += value / seconds * tick;
			timer += tick;
		}
	}
	
	public override void Deactivate() {
		StopCoroutine(Regen);
	}
}
