/*
 * Applies or removes all listed modifiers together in array order, so one talent level can hold
 * several changes.
 */
using UnityEngine;

public class CharacterAttributeModifierList : CharacterAttributeModifierBase {

	public CharacterAttributeModifier[] modifiers;
	
	public override void Activate() {
		foreach(CharacterAttributeModifier cam in modifiers)
			cam.Activate();
	}
	
	public override void Deactivate() {
		foreach(CharacterAttributeModifier cam in modifiers)
			cam.Deactivate();	
	}
}
