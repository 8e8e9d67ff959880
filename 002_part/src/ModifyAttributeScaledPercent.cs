/*
 * Shifts the current value by a fraction of its maximum, e.g. max 200, value 0.25 adds 50; the
 * target must be a CharacterAttributeScaled.
 */
using UnityEngine;

public class ModifyAttributeScaledPercent : CharacterAttributeModifier {
	
	public override void Activate() {
		CharacterAttributeScaled _attribute = attribute as CharacterAttributeScaled;
		_attribute.value += _attribute.maxValue * value;
	}
	
	public override void Deactivate() {
		CharacterAttributeScaled _attribute = attribute as CharacterAttributeScaled;
		_attribute.value -= _attribute.maxValue * value;
	}
}
