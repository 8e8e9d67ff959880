/*
 * Lets a sent message switch one assigned component on or off.
 */
using UnityEngine;

public class ComponentToggle : MonoBehaviour {

	public MonoBehaviour component;

	void Start () {
	}
	
	public void EnableComponent(bool v){
		component.enabled = v;
	}
}
