/*
 * Each time the object is enabled, it plays its audio unless muted and deactivates itself one
 * second later.
 */
using UnityEngine;
using System.Collections;

public class DragonBreath : MonoBehaviour {

	void OnEnable() {
		StartCoroutine(Fire());
	}
	
	IEnumerator Fire() {
		if(!NGUITools.mute) {
			audio.Play();
		}
		yield return new WaitForSeconds(1);
		gameObject.SetActive(false);
	}
}
