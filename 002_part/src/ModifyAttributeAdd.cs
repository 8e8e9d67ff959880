/*
 * Adds value to the live maximum; Deactivate subtracts the same amount.
 */
using UnityEngine;

public class ModifyAttributeAdd : CharacterAttributeModifier {

	public override void Activate() {
		attribute.maxValue += value;
	}
	
	public override void Deactivate() {
		attribute.maxValue -= value;
	}
}
