/*
 * At start, finds UIWorldStorage two parents up and points this object's first UIButtonTween at
 * tweenReverse and its second at tweenForward. When any tweens exist, at least two are needed.
 */
using UnityEngine;

public class NewWorld : MonoBehaviour {
	private UIButtonTween[] tweens;
	
	void Start () {
		UIWorldStorage t = base.transform.parent.parent.GetComponent<UIWorldStorage>();
		GameObject profileTween = t.tweenForward;
		GameObject myTween = t.tweenReverse;
		tweens = base.gameObject.GetComponents<UIButtonTween>();
		if(tweens.Length>0){
			tweens[0].tweenTarget = myTween;
			tweens[1].tweenTarget = profileTween;
		}
	}
}
