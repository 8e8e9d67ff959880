/*
 * On each click, plays the audio of the object tagged DoorSound unless NGUI sound is muted.
 */
using JetBrains.Annotations;
using UnityEngine;

public class DoorsSound : MonoBehaviour
{
	private GameSettings settings;
	private GameObject sound;
	private void Start()
	{
		sound = GameObject.FindGameObjectWithTag("DoorSound");
	}

	void OnClick()
	{
		if (!NGUITools.mute)
			sound.audio.Play();
	}
}
