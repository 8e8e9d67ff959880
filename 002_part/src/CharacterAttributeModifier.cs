/*
 * Abstract shapes for stat changes with paired Activate and Deactivate: one carries a target and
 * an amount, another a target plus a basis attribute. The scaled form derives straight from
 * MonoBehaviour, so it cannot be stored where CharacterAttributeModifierBase is expected.
 */
using UnityEngine;

public abstract class CharacterAttributeModifierBase : MonoBehaviour {
	
	public abstract void Activate();
	public abstract void Deactivate();
	
}

public abstract class CharacterAttributeModifier : CharacterAttributeModifierBase {
	
	public CharacterAttribute attribute;
	public float value;
	
}

public abstract class CharacterAttributeModifierBasis : CharacterAttributeModifierBase {
	
	public CharacterAttribute attribute;
	public CharacterAttribute basis;
	
}

public abstract class CharacterAttributeModifierScaled : MonoBehaviour {
	
	public CharacterAttributeScaled attribute;
	public float value;
	
	public abstract void Activate();
	public abstract void Deactivate();
}
