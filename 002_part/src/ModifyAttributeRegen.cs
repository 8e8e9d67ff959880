/*
 * While active, a coroutine adds value × tick to the target's current value every tick seconds, so
 * value is a per-second rate: value 2, tick 1 adds 2 each second. A tick of zero or less starts
 * nothing.
 */
using UnityEngine;
using System.Collections;

public class ModifyAttributeRegen : CharacterAttributeModifier {
	
	private IEnumerator Regen;
	public float tick = 1;
	
	public override void Activate() {
		if (tick > 0) {
			Regen = Apply();
			StartCoroutine(Regen);
		}
	}
	
	IEnumerator Apply() {
		CharacterAttributeScaled attr = attribute as CharacterAttributeScaled;
		while (true) {
			yield return StartCoroutine(Helper.WaitForSecondsWithPause(tick));
			attr.value += value * tick;
		}
	}
	
	public override void Deactivate() {
		StopCoroutine(Regen);
	}
}
