/*
 * Plays swim on start, crossfades to eat over one second while Fire1 is held, and lets callers
 * fade the first three Anims clips to full or zero weight.
 */
using UnityEngine;

[System.Serializable]
public class AnimationBlending : MonoBehaviour {

	public AnimationClip[] Anims;

	public float fadeTime = 0.0f;
	
	
	// Use this for initialization
	public void Start () {
		animation.Play("swim");
	}
	
	// Update is called once per frame
	public void Update () {
		if (Input.GetButtonDown("Fire1")) {
	    	animation.CrossFade("eat",1);
		}
		if (Input.GetButtonUp("Fire1")) {
	    	animation.CrossFade("swim",1);
		}
		
	}
	
	/// <summary>
	/// Blend finds clips by name, so these need at least three Anims entries whose clips also exist
	/// on the Animation component.
	/// </summary>
	public void Switch1toStop () {
		animation.Blend(Anims[0].name,0,fadeTime);
	}
	public void Switch2toStop() {
        animation.Blend(Anims[1].name,0,fadeTime);
	}
	public void Switch3toStop () {
		animation.Blend(Anims[2].name,0,fadeTime);
	}
	
	public void Switch1toPlay () {
		animation.Blend(Anims[0].name,1,fadeTime);
	}
	public void Switch2toPlay() {
		animation.Blend(Anims[1].name,1,fadeTime);
	}
	public void Switch3toPlay () {
		animation.Blend(Anims[2].name,1,fadeTime);
	}
}
