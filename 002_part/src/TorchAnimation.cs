/*
 * Keeps a flame clip running on a higher layer while the base layer crossfades between two clips.
 * Walk plays while the motor has direction and is grounded, and idle plays otherwise.
 */
using UnityEngine;

public class TorchAnimation : MonoBehaviour
{
	public string walkAnimationName;
	public string idleAnimationName;
	public string flameAnimationName;
	
	public CharacterMotor motor;

	private void Start()
	{
		animation.wrapMode = WrapMode.Loop;
		// Idle clamps on its last frame, while the other clips loop.
		animation[idleAnimationName].wrapMode = WrapMode.ClampForever;
		animation[walkAnimationName].layer = -1;
		animation[idleAnimationName].layer = -1;
		
		animation[flameAnimationName].layer = 1;
		
		animation.Stop();
		animation.Play(flameAnimationName);
	}
	
	private void Update()
	{
		if (motor.GetDirection().sqrMagnitude > 0.1 && motor.grounded)
		{
			animation.CrossFade(walkAnimationName, 0.3f);
		}
		else
		{
			animation.CrossFade(idleAnimationName, 0.3f);
		}
	}
}
