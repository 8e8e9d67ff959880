/*
 * Repeatedly plays a random clip from sounds on this object's AudioSource, skipping it while NGUI
 * sound is muted. Each cycle waits five seconds first, then a random 20 to 50 seconds by default.
 */
using UnityEngine;
using System.Collections;

public class MobsSoundController : MonoBehaviour
{
  public AudioClip[] sounds;
  public float soundsLengthFrom = 20;
  public float soundsLengthTo = 50;

  void Start()
  {
    StartCoroutine(Play());
  }

  IEnumerator Play()
  {
    while(true)
    {      
      yield return new WaitForSeconds(5);
      if (!NGUITools.mute)
      {
        audio.clip = sounds[Random.Range(0, sounds.Length)];
        audio.Play();
      }
      yield return new WaitForSeconds(Random.Range(soundsLengthFrom, soundsLengthTo));
    }
  }
}
