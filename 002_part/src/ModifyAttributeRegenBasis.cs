/*
 * Every tick seconds adds the basis attribute's maximum times tick to the target's current value,
 * capped at its maximum: basis 0.5, value 99.8, max 100 gives 100.
 */
using UnityEngine;
using System.Collections;

public class ModifyAttributeRegenBasis : CharacterAttributeModifierBasis {
	
	private IEnumerator Regen;
	/// <summary>
	/// Static, so one tick length is shared by every instance.
	/// </summary>
	public static float tick = 1;
	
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
			float value = attr.value + basis.maxValue * tick;
			if (value < attr.maxValue)
				attr.value = value;
			else
				attr.value = attr.maxValue;
		}
	}
	
	public override void Deactivate() {
		StopCoroutine(Regen);
	}
}
