/*
 * After loading its maximum, starts the linked regen coroutine.
 */
using UnityEngine;

public class CharacterAttributeRegen : CharacterAttribute {
	
	public ModifyAttributeRegenBasis regen;
	
	public override void Load() {
		base.Load();
		regen.Activate();
	}
}
