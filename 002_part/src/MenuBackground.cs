/*
 * Scrolls the main texture offset along a smoothly wandering path. Every 1/timeFreq seconds it
 * picks a new random point in the unit circle and eases toward it, scaled by waveSpeed.
 */
using UnityEngine;

public class MenuBackground : MonoBehaviour {

	Vector2 prevValue = Vector2.zero;
	Vector2 nextValue = Vector2.zero;
	/// <summary>
	/// Starting far below zero forces the first call to seed nextValue and to see a change of
	/// interval.
	/// </summary>
	float prevTime = -100000.0f;
	
	public float timeFreq = 1f/30;
	public float waveSpeed = 3.0f;
	
	void Update(){
		renderer.material.SetTextureOffset ("_MainTex", GetDir ());
	}
	Vector2 GetDir(){
		float t = Time.time;
		
		// With timeFreq 1/30, ind increases every 30 s. At t = 45 s, k = 0.5, which puts the
		// offset midway between the two points after SmoothStep easing.
		int ind = (int)(t * timeFreq);
		int pind = (int)(prevTime * timeFreq);
		
		if(prevTime < 0){
			nextValue = Random.insideUnitCircle;
		}
		
		if(ind != pind){
			prevValue = nextValue;
			nextValue = Random.insideUnitCircle;
		}
		
		prevTime = t;
		
		float k = t*timeFreq - ind;
		
		return new Vector2(Mathf.SmoothStep(prevValue.x, nextValue.x, k), Mathf.SmoothStep(prevValue.y, nextValue.y, k)) * waveSpeed;
	}
}
