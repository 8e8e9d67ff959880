/*
 * Show plays every position tween in reverse and Hide plays them forward.
 */
using UnityEngine;

public class HUDController : MonoBehaviour {

	public TweenPosition [] tweens; 
	
	public void Show()
	{
		foreach (TweenPosition tw in tweens) 
        {
			tw.Play(false);
		}
	}
	
	public void Hide()
	{
		foreach (TweenPosition tw in tweens) 
        {

            tw.Play(true);
		}
	}
}
