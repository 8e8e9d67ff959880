/*
 * Plays ambient music that follows the biome around this object, and switches to boss music while
 * a boss is near. A coroutine started once polls every two seconds. When sound is enabled and no
 * boss is near, it reads the terrain environment at the object's floored position and picks a
 * random clip from that biome's SoundSet, but only if the biome has changed. BossNear and NoBoss,
 * sent by BossSoundCheck, flip the boss state. The fade coroutines all share the single
 * backgroundSoundsSource and its volume.
 */
using System.Collections;
using JetBrains.Annotations;
using UnityEngine;
using Blocksters.MathLib;
using Blocksters.Terrain;

public class BackgroundSoundController : MonoBehaviour
{
	/// <summary>
	/// Upper volume the fade-in ramps to. fadeSpeed is the volume change per second, applied each
	/// frame while fading in.
	/// </summary>
	public float maxBackgroundVolume = 0.2f;
	public float fadeSpeed = 0.1f;
	public TerrainLoader terrain;

    public AudioSource backgroundSoundsSource;
    public AudioClip[] bossSounds;
	
    bool bossNear;
    bool bossMusicPlaying;
    
    void Start()
    {
        StartCoroutine(SoundUpdate());
    }

    IEnumerator SoundUpdate()
    {
        while (true)
        {
            // The check runs once every two seconds, so a change of biome is noticed up to two
            // seconds late.
            yield return new WaitForSeconds(2);
            if (!NGUITools.mute && !GameSettings.backSoundsMute) {
            	if (!bossNear) {
				    Vector3i you = Vector3i.Floor(gameObject.transform.position);
				    int yadj;
				    SurfaceProperties area = terrain.world.GetEnvironment(you, out yadj);
				    Blocksters.Terrain.chunk.Block block = terrain.world[you];
				    Biome biome = area.biome;
				    int floor = area.height;
				    // Y is shifted by yadj before comparing. Anything more than 10 below the
				    // surface height but above area.depth counts as underground. For example,
				    // height 64 and depth 20 make adjusted Y 21 to 53 underground.
				    if ((you.Y-yadj) < (floor - 10) && (you.Y-yadj) > area.depth) {
						biome = Biome.UNDERGROUND;
				    }
            		// Only a change of biome starts a new clip, so the current track keeps playing
            		// while the player stays in one biome.
            		if (previousBiome != biome) {
	                
		                // biomes is indexed by the enum's integer value, so its array order must
		                // follow Biome.
		                SoundSet currentSounds = biomes[(int)biome];
		                previousBiome = biome;

		                if (currentSounds.backgroundSounds.Length > 0) {
		                    StartCoroutine(StartPlayer(currentSounds.backgroundSounds[Random.Range(0,
		                                                                   currentSounds.backgroundSounds.Length)]));
		                }
		                else {
		                    Debug.Log("No sound for this biome");
		                }
		                
		            }
	            }
	            else {
	            	// bossMusicPlaying keeps a new boss clip from starting on every two-second
	            	// tick.
	            	if (bossSounds.Length > 0 && !bossMusicPlaying) {
	            		StartCoroutine(StartPlayer(bossSounds[Random.Range(0, bossSounds.Length)]));
	                	bossMusicPlaying = true;
	            	}
	            }
            }
            else {
            	// Clearing previousBiome makes biome music start again on the first tick after
            	// sound is re-enabled.
            	StartCoroutine(StopPlayer());
            	previousBiome = null;
            	bossMusicPlaying = false;
            }

            

        }
    }

    /// <summary>
    /// Fades the current clip down until volume is at most 0.01, stops it, then swaps in the new
    /// clip and fades up to maxBackgroundVolume. The last step can overshoot the maximum by one
    /// frame's increment.
    /// </summary>
    IEnumerator StartPlayer(AudioClip clip)
    {
        
        while (backgroundSoundsSource.volume > 0.01f)
        {
            backgroundSoundsSource.volume -= Time.deltaTime * fadeSpeed;
            yield return new WaitForEndOfFrame();
        }
        backgroundSoundsSource.Stop();
        yield return new WaitForEndOfFrame();
        
        backgroundSoundsSource.clip = clip;
        backgroundSoundsSource.Play();
        while (backgroundSoundsSource.volume < maxBackgroundVolume)
        {
            backgroundSoundsSource.volume += Time.deltaTime * fadeSpeed;
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
    }

    IEnumerator StopPlayer()
    {

        
        // Fades out at a fixed 0.1 per second, independent of fadeSpeed.
        while (backgroundSoundsSource.volume > 0.01f)
        {
            backgroundSoundsSource.volume -= Time.deltaTime * 0.1f;
            yield return new WaitForEndOfFrame();
        }
        backgroundSoundsSource.Stop();
        yield return new WaitForEndOfFrame();
    }

    public void BossNear()
    {
        bossNear = true;
    }

    /// <summary>
    /// The source is stopped only when boss music was the one playing. Resetting previousBiome lets
    /// the next tick restart biome music.
    /// </summary>
    public void NoBoss()
    {
    	if (bossMusicPlaying) {
    		StartCoroutine(StopPlayer());
    		previousBiome = null;
    	}
        bossNear = false;
        bossMusicPlaying = false;
    }
    
    // None while no biome music plays, so the next update starts the biome's music.
    Biome? previousBiome;

	[System.Serializable]
    public class SoundSet
    {
    	public AudioClip[] backgroundSounds;
    }

    public SoundSet[] biomes;
}
