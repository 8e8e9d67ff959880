/*
 * Exposes the live maximum as a read-only value alongside an absoluteMax field.
 */
using UnityEngine;

public class CharacterAttributeMax : CharacterAttribute {
	public float value {
		get { return maxValue; }
	}
	
	public float absoluteMax = 0;
}
