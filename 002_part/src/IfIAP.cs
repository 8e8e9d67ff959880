using UnityEngine;

public class IfIAP : MonoBehaviour {
	public IfIAP() {
	}

	void OnEnable() {
	}

	void Awake() { }

	void Start () {
		OnEnable();		// just in case one object is enabled but not activated
	}
}
