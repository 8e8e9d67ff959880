/*
 * Keeps a candle's flame and sound in step with the player's head. After enabling, it polls every
 * updateEvery seconds, showing the fire above water and hiding and silencing it underwater.
 */
using UnityEngine;
using System.Collections;

public class CandleTool : MonoBehaviour {
	CharacterMotor motor;
	public GameObject fire;
	public AudioSource fireSound;
	public float updateEvery=1;

	void OnEnable () {
		motor =  GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterMotor>();
		StartCoroutine(CustomUpdate());
		
		if(fireSound != null && !NGUITools.mute)
		if (!fireSound.isPlaying)
			fireSound.Play();
		
	}
	
	IEnumerator CustomUpdate(){
		while(true){
		
			// Relights only a hidden fire while the head is above water. Sound starts only when it
			// is unmuted and not already playing.
			if (fire!=null && !fire.active && !motor.swimming.headUnderwater) {	
				fire.SetActiveRecursively(true);
				if(fireSound != null && !NGUITools.mute)
				if (!fireSound.isPlaying)
					fireSound.Play();
			} else if(motor.swimming.headUnderwater){
				if(fire != null)
				fire.SetActiveRecursively(false);
				if(fireSound != null)
				if (fireSound.isPlaying)
					fireSound.Stop();
			}
			yield return new WaitForSeconds(updateEvery);
		}
	}
}
