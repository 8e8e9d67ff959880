/*
 * Shifts the current value; clamping can keep removal from restoring it.
 */
using UnityEngine;

public class ModifyAttributeScaledAdd : CharacterAttributeModifierScaled {
	
	public override void Activate() {
		attribute.value += value;
	}
	
	public override void Deactivate() {
		attribute.value -= value;
	}
}
