/*
 * Each frame, restarts the background source when it has stopped, unless NGUI is muted, in which
 * case it stops the source.
 */
using UnityEngine;

public class MenuSoundController : MonoBehaviour
{
	public AudioSource backgroundSoundsSource;
	void Update ()
	{
		if(!NGUITools.mute){
			if(!backgroundSoundsSource.isPlaying){
				backgroundSoundsSource.Play();
			}
		}else{
			backgroundSoundsSource.Stop();
		}
	}
}
