/*
 * When the named input button is released, sends functionName to target, or to this object if
 * target is empty.
 */
using UnityEngine;

public class InputAction : MonoBehaviour {

	public GameObject target;
	public string functionName;
	public string key;
	
	void Update() {
		if (Input.GetButtonUp(key)) {
			if (target == null) {
				target = gameObject;
			}
			target.SendMessage(functionName);
		}
	}
}
