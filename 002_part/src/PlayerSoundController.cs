/*
 * Plays player audio: surface-dependent footsteps, climbing steps, an occasional jump sound, and
 * water splash and dive sounds. Footsteps come from the camera effect's bob callback, which Update
 * reassigns every frame. That callback reads the block one voxel below the player, picks a random
 * clip from the array matching the block's dig sound, and plays it as a one-shot. The water
 * methods start and stop the AudioSource on two GameObjects. Every playback path checks
 * NGUITools.mute first, but the stop calls don't.
 */
using UnityEngine;
using Blocksters.Terrain.chunk;

public class PlayerSoundController : MonoBehaviour {

	public TerrainLoader terrain;
	public CharacterMotor motor;
	public CameraEffect cameraEffect;
	public WalkSounds walkSounds;
	public AudioClip jumpSound;
	public AudioSource walkSoundsSource;
	public float audioStepLength =0.3f;
	public GameObject waterSoundsSource;
	public GameObject waterSplashSoundSource;
	/// <summary>
	/// Set in Awake to this component's own GameObject; the step callback reads its position.
	/// </summary>
	GameObject player;

	[System.Serializable]
	public class WalkSounds {
		public AudioClip[] grassStep;
		public AudioClip[] dirtStep;
		public AudioClip[] stoneStep;
		public AudioClip[] sandStep;
		public AudioClip[] woodStep;
		public AudioClip[] snowStep;
		public AudioClip[] glassStep;
		public AudioClip[] iceStep;
		public AudioClip[] ironStep;
		public AudioClip[] climbStep;
	}

	void Awake() {
		player = this.gameObject;
	}
	
	void Update () {
		// Reassigned each frame, replacing any earlier delegate. The lambda reads world and motor
		// state when the camera effect calls it, not when it is assigned.
		cameraEffect.BobStepCallback = () => {
			IWorld world = terrain.world;
			Vector3 pos = player.transform.position;			
			// Flooring gives the voxel holding the transform position, and wy - 1 is the one below
			// it. For example, y = 5.2 floors to 5, so voxel 4 is read.
			int wx = Mathf.FloorToInt(pos.x);
			int wy = Mathf.FloorToInt(pos.y);
			int wz = Mathf.FloorToInt(pos.z);
			BlockType bt = world[wx, wy - 1, wz].type;
			
			// Steps sound only when grounded on a solid or diggable block. The first matching dig
			// sound with a non-empty array wins, and other dig sounds stay silent. The integer
			// Random.Range excludes its upper bound, so the index stays within [0, Length).
			if (!NGUITools.mute && motor.grounded && (bt.solid || bt.diggable)) {
				if (bt.digSound == BlockType.DigSound.DigSoundGrass && walkSounds.grassStep.Length > 0) {
					walkSoundsSource.PlayOneShot(walkSounds.grassStep[Random.Range(0, walkSounds.grassStep.Length)]);
				}
				else if (bt.digSound == BlockType.DigSound.DigSoundDirt && walkSounds.dirtStep.Length > 0) {
					walkSoundsSource.PlayOneShot(walkSounds.dirtStep[Random.Range(0, walkSounds.dirtStep.Length)]);
				}
				else if (bt.digSound == BlockType.DigSound.DigSoundStone  && walkSounds.stoneStep.Length > 0) {
					walkSoundsSource.PlayOneShot(walkSounds.stoneStep[Random.Range(0, walkSounds.stoneStep.Length)]);
				}
				else if (bt.digSound == BlockType.DigSound.DigSoundSand  && walkSounds.sandStep.Length > 0) {
					walkSoundsSource.PlayOneShot(walkSounds.sandStep[Random.Range(0, walkSounds.sandStep.Length)]);
				}
				else if (bt.digSound == BlockType.DigSound.DigSoundWood  && walkSounds.woodStep.Length > 0) {
					walkSoundsSource.PlayOneShot(walkSounds.woodStep[Random.Range(0, walkSounds.woodStep.Length)]);
				}
				else if (bt.digSound == BlockType.DigSound.DigSoundSnow  && walkSounds.snowStep.Length > 0) {
					walkSoundsSource.PlayOneShot(walkSounds.snowStep[Random.Range(0, walkSounds.snowStep.Length)]);
				}
				else if (bt.digSound == BlockType.DigSound.DigSoundGlas  && walkSounds.glassStep.Length > 0) {
					walkSoundsSource.PlayOneShot(walkSounds.glassStep[Random.Range(0, walkSounds.glassStep.Length)]);
				}
				else if (bt.digSound == BlockType.DigSound.DigSoundIce  && walkSounds.iceStep.Length > 0) {
					walkSoundsSource.PlayOneShot(walkSounds.iceStep[Random.Range(0, walkSounds.iceStep.Length)]);																				
				}
				else if (bt.digSound == BlockType.DigSound.DigSoundIron  && walkSounds.ironStep.Length > 0) {
					walkSoundsSource.PlayOneShot(walkSounds.ironStep[Random.Range(0, walkSounds.ironStep.Length)]);																				
				}
			}  else if (!NGUITools.mute && !motor.grounded && motor.climb.climb && walkSounds.climbStep.Length > 0) {
				walkSoundsSource.PlayOneShot(walkSounds.climbStep[Random.Range(0, walkSounds.climbStep.Length)]);
			} 																							
		};
	}

	/// <summary>
	/// The splash is skipped while the underwater loop is already playing.
	/// </summary>
	void OnEnterWater() {
		if (!NGUITools.mute && !waterSoundsSource.audio.isPlaying) {
			waterSplashSoundSource.audio.Play();
		}
	}

	void OnLeaveWater() {
		waterSoundsSource.audio.Stop();
		waterSplashSoundSource.audio.Stop();
	}

	/// <summary>
	/// Surfacing stops only the underwater loop and lets a running splash finish.
	/// </summary>
	void OnWaterSurface() {
		waterSoundsSource.audio.Stop();
	}

	void OnWaterDive() {
		if (!NGUITools.mute) {
			waterSoundsSource.audio.Play(); 
		}
	}

	void OnJumped() {
		// Integer Random.Range(0, 5) yields 0 through 4, so the jump sound plays on about one call
		// in five. It also plays only when neither the walk source nor the water source is busy.
		int rand = Random.Range(0, 5);
		if (!NGUITools.mute && !walkSoundsSource.audio.isPlaying && !waterSoundsSource.audio.isPlaying && rand == 0) {
			walkSoundsSource.audio.clip = jumpSound;
			walkSoundsSource.audio.Play();
		}
	}
}
