/*
 * Shifts the live maximum by base maximum times value: base 100, value 0.1 adds 10.
 */
using UnityEngine;

public class ModifyAttributePercent : CharacterAttributeModifier {

	public override void Activate() {
		attribute.maxValue += attribute.baseMaxValue * value;
	}
	
	public override void Deactivate() {
		attribute.maxValue -= attribute.baseMaxValue * value;
	}
}
