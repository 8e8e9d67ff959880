/*
 * Records whether a UI press on this object is currently held down.
 */
using UnityEngine;

public class CrossController : MonoBehaviour {
	public bool pressed = false;
	void OnPress(bool pressed){
		this.pressed = pressed;
	}
}
