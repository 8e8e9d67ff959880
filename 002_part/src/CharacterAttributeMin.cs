/*
 * value is maxValue floored at absoluteMin: -2 with floor 0 gives 0.
 */
using UnityEngine;

public class CharacterAttributeMin : CharacterAttribute {
	public float value {
		get { return Mathf.Max(absoluteMin, maxValue); }
	}
	
	public float absoluteMin = 0;
}
