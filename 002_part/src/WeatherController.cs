/*
 * Runs a weather loop every updateFrequency seconds. In local play it drifts humidity and wind
 * between random targets. It hides weather when the player is in a cave or underwater, and
 * otherwise shows rain, snow or sand according to the biome under the player. Emission scales with
 * how far humidity is above weatherThreshold. Effects fade out through repeated UpdateEffect calls
 * with zero particles rather than stopping at once, and EndWeather stops everything immediately
 * when the component is disabled.
 */
using System.Collections;
using System;
using UnityEngine;
using Blocksters.MathLib;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;

public class WeatherController : MonoBehaviour {
	/// <summary>
	/// The random targets change once every 120 seconds of game time.
	/// </summary>
	private const float timeFreq = 1f / 120f;

	[System.Serializable]
	public class WeatherLOD {
		public float maxParticles;
	}

	[System.Serializable]
	public class WeatherEffect {
		public GameObject effect;
		public AudioClip sound;
		public float maxParticles = 500;
		public float maxVolume = 1;
		public float windStrength = 8.0f;

		[SerializeField]
		private WeatherLOD[] weatherLOD = new WeatherLOD[MAX_LOD];

		public void Stop() {
			if (effect != null) {
				effect.SetActive(false);
			}
		}

		public void SetLOD(int lod) {
			// The lod must index the serialized weatherLOD array. The controller's SetLOD filters
			// out only negative values.
			WeatherLOD l = weatherLOD[lod];
			maxParticles = l.maxParticles;
		}

		public void Update(WeatherController weather, float maxParticles) {
			weather.UpdateEffect(this, sound, maxVolume, maxParticles, windStrength);
		}

		public void Update(WeatherController weather) {
			Update(weather, maxParticles);
		}

		public void Pause(bool value) {
			ParticleEmitter emiter = effect.GetComponent("EllipsoidParticleEmitter").particleEmitter;
			emiter.enabled = !value;
		}

		/// <summary>
		/// With zero particles, emission drops to zero, and the effect is switched off on a later
		/// pass once its last particle is gone.
		/// </summary>
		public void FadeOut(WeatherController weather) {
			Update(weather, 0);
		}
	}

	[System.Serializable]
	public class Leafs {
		public GameObject[] leafsEffect;
		public float maxLeafsParticles = 20;

		public void Stop() {
			if (leafsEffect.Length > 0) {
				foreach (GameObject go in leafsEffect)
					go.SetActive(false);
			}
		}

		public void Pause(bool value) {
			if (leafsEffect.Length > 0) {
				foreach (GameObject go in leafsEffect) {
					go.GetComponent<ParticleEmitter>().enabled = !value;
				}
			}
		}
	};

	public float  humidity;
	public WeatherEffect rain;
	public WeatherEffect snow;
	public WeatherEffect sand;
	public Leafs leafs;

	public GameObject weatherSoundSource;
	public Transform player;
	public CharacterMotor motor;

	public Material skyMaterial;

	public bool dynamicWeather = true;

	// A weather update Frequency
	public float updateFrequency = 2f;

	// A weather threshold
	public float weatherThreshold = 0.65f;

	float prevValue = 0;
	float nextValue = 0;
	// A terrain Loader
	public TerrainLoader terrainLoader;

	DayTimeManager manager;

	Thunder thunder;
	public float thunderThreshold = 0.8f;

	float prevTime = -100000;

	float particlesPercent = 0f;
	public static bool isWeather = false;

	int caveHeight = 20;
	int maxDepth = -20;

	static int MAX_LOD = 3;

	// Weather wind
	Vector3 wind = new Vector3();
	Vector3 prevWind = new Vector3();
	Vector3 nextWind = new Vector3();

	public void SetLOD(int lod) {
		if (lod >= 0) {
			rain.SetLOD(lod);
			snow.SetLOD(lod);
			sand.SetLOD(lod);
		}
	}

	void Awake() {
		if (player == null) {
			player = GameObject.FindGameObjectWithTag("Player").transform;
		}

		manager = gameObject.GetComponent<DayTimeManager>();
		thunder = gameObject.GetComponent<Thunder>();
	}

	void OnEnable() {
		StartCoroutine("_StartWeather");
	}

	void OnDisable() {
		EndWeather();
	}

	IEnumerator _StartWeather() {
		// It's a basic weather update loop, may be very interesting to make external global weather manager
		while (true) {
			// Wait:
			// 1) To not update all weathers loops at once
			// 2) To not do it every frame
			yield return StartCoroutine(Helper.WaitForSecondsWithPause(updateFrequency));

			// In network mode, and when dynamicWeather is off, humidity is not recalculated here
			// and keeps its current value.
			if (TerrainLoader.Mode != WorldMode.network && dynamicWeather) {
				CalculateWeather();
			}
			// Update weather

			Vector3i voxel = Vector3i.Floor(player.transform.position);
			skyMaterial.SetFloat("_CloudMin", 1f - humidity);
			// Calculating Climat and Bioms
			int yadj;
			SurfaceProperties area = terrainLoader.world.GetEnvironment(voxel, out yadj);

			if (humidity >= weatherThreshold && !InCave() && !IsSubmerged() && !IsUnderwaterlevel()) {
				isWeather = true;
				// Calculating the current precipitation
				particlesPercent = Mathf.InverseLerp(weatherThreshold, 1f, humidity);

				// Squaring makes light weather lighter, e.g. humidity 0.825 with threshold 0.65
				// gives 0.5, then 0.25.
				particlesPercent *= particlesPercent;
				// Each biome runs its own effect and fades the others out. Any biome not listed
				// gets rain.
				switch (area.biome) {
					default:
						sand.FadeOut(this);
						snow.FadeOut(this);
						StopLeafs();
						rain.Update(this);
						break;
					case Biome.tundra:
					case Biome.taiga:
					case Biome.borialForest:
						rain.FadeOut(this);
						sand.FadeOut(this);
						StopLeafs();
						snow.Update(this);
						break;
					case Biome.elvenForest:
					case Biome.elvenSpace:
					case Biome.rainForest:
						rain.Update(this);
						snow.FadeOut(this);
						sand.FadeOut(this);
						UpdateLeafs(leafs.maxLeafsParticles);
						break;
					case Biome.desert:
					case Biome.mesa:
						snow.FadeOut(this);
						rain.FadeOut(this);
						StopLeafs();
						sand.Update(this);
						break;

				}

				if (thunder != null) {
					// Thunder runs only while humidity is at or above thunderThreshold.
					if (humidity >= thunderThreshold) {
						thunder.enabled = true;
					}
					else {
						thunder.enabled = false;
					}
				}
			}
			else {
				isWeather = false;
				StopWeather();
			}

			// Stopping the sound on each pass keeps it silent while muted, because UpdateEffect
			// only starts it when not muted.
			if (NGUITools.mute) {
				weatherSoundSource.audio.Stop();
			}
		}
	}

	bool IsUnderwaterlevel() {
		if (player.transform.position.y < maxDepth) {
			return true;
		}
		return false;
	}

	bool IsSubmerged() {
		if (motor != null) {
			return motor.swimming.headUnderwater;
		}
		return false;
	}

	public bool InCave() {
		if (terrainLoader == null) {
			return false;
		}
		IWorld world = terrainLoader.getWorld();
		if (world == null) {
			return false;
		}
		int x = Mathf.FloorToInt(player.position.x);
		int y = Mathf.FloorToInt(player.position.y);
		int z = Mathf.FloorToInt(player.position.z);
		// Any solid or liquid block in the 19 blocks above the player's head counts as a cave, so
		// a roof or a lake above does too.
		for (int i = 1; i < caveHeight; i++) {
			BlockType blockType = world[x, y + i, z].type;
			if (blockType.solid || blockType.liquid) {
				return true;
			}
		}
		if (manager.PlayerAltitude() < maxDepth) {
			return true;
		}
		return false;
	}

	void UpdateEffect(WeatherEffect weather, AudioClip sound, float volume, float maxParticles, float strength) {
		GameObject effect = weather.effect;
		if (effect != null) {
			ParticleEmitter emitter = effect.particleEmitter;

			// Check that weather effect isn't running and active weather is 0
			if (effect.activeInHierarchy) {
				// hack
				if (maxParticles == 0 && emitter.particleCount == 0) {
					weather.Stop();
				}
				else {
					UpdateEmitter(emitter, maxParticles * particlesPercent, strength);

				}
			}
			else {
				// Sound is only set up and started when an inactive effect is starting. The volume
				// is set even inside a cave, but the clip is not changed there.
				if (maxParticles > 0) {
					if (!InCave()) {
						UpdateEmitter(emitter, maxParticles * particlesPercent, strength);
						effect.SetActive(true);
					}

					weatherSoundSource.audio.volume = volume * particlesPercent;

					if (sound != null && !InCave()) {
						weatherSoundSource.audio.clip = sound;
					}	

					if (!NGUITools.mute && !weatherSoundSource.audio.isPlaying && !InCave()) {
						weatherSoundSource.audio.Play();
					}
				}
			}
		}
	}

	void UpdateEmitter(ParticleEmitter emitter, float emission, float strength) {
		// Setting the minimum and maximum to the same value gives a steady rate. The wind replaces
		// only the horizontal velocity, scaled by strength.
		emitter.maxEmission = emission;
		emitter.minEmission = emission;
		emitter.worldVelocity = new Vector3(strength * wind.x, emitter.worldVelocity.y, strength * wind.z);
	}

	public void UpdateLeafs(float maxParticles) {
		GameObject[] leafsEffect = leafs.leafsEffect;
		if (leafsEffect != null && leafsEffect.Length > 0 && !InCave()) {
			float emission = maxParticles * particlesPercent;
			foreach (GameObject t in leafsEffect) {
				t.particleEmitter.maxEmission = emission;
				t.particleEmitter.minEmission = emission;
				// Leaves take the wind unscaled.
				t.particleEmitter.worldVelocity = wind;
				t.SetActive(true);
			}
		}
	}

	public void StopLeafs() {
		GameObject[] leafsEffect = leafs.leafsEffect;
		if (leafsEffect != null && leafsEffect.Length > 0) {
			foreach (GameObject t in leafsEffect) {
				if (t != null) {
					t.SetActive(false);
				}
			}
		}
	}

	// Stop active weather
	void StopWeather() {
		rain.FadeOut(this);
		snow.FadeOut(this);
		sand.FadeOut(this);

		StopLeafs();

		if (weatherSoundSource != null) {
			weatherSoundSource.audio.Stop();
		}

		if (thunder != null) {
			thunder.enabled = false;
		}
	}

	// End all existing weather
	void EndWeather() {
		// The coroutine is stopped by the same name string it was started with.
		StopCoroutine("_StartWeather");

		rain.Stop();
		snow.Stop();
		sand.Stop();

		StopLeafs();

		if (weatherSoundSource != null) {
			weatherSoundSource.audio.Stop();
		}

		if (thunder != null) {
			thunder.enabled = false;
		}
	}

	float GetRandomValue(float clamp = 0.1f) {
		var value = 2f * UnityEngine.Random.value - 1f;
		// This gives a value in [-1, 1] whose size is at least clamp, e.g. 0.03 becomes 0.1 and
		// -0.05 becomes -0.1, so the wind never drops near zero.
		return Mathf.Abs(value) >= clamp ? value : Mathf.Sign(value) * clamp;
	}

	void CalculateWeather() {
		var time = UnityEngine.Time.time;
		int timeDetail = (int)(time * timeFreq);
		int prevTimeDetail = (int)(prevTime * timeFreq);

		// On the first call, prevTime is still negative, so a target is seeded. The bucket test
		// below then differs too, which moves that target to prev and draws a new one.
		if (prevTime < 0) {
			nextValue = UnityEngine.Random.value;	
			nextWind = new Vector3(GetRandomValue(), 0, GetRandomValue());
		}
		
		if (timeDetail != prevTimeDetail) {
			prevValue = nextValue;
			nextValue = UnityEngine.Random.value;

			prevWind = nextWind;
			nextWind = new Vector3(GetRandomValue(), 0, GetRandomValue());
		}

		prevTime = time;

		// This is the fraction of the current 120-second span. At time 300, the span is 2 and the
		// fraction is 0.5, so humidity and wind sit halfway between prev and next.
		float inverseValue = time * timeFreq - (int)(time * timeFreq);
		humidity = Mathf.SmoothStep(prevValue, nextValue, inverseValue);
		wind = new Vector3(Mathf.SmoothStep(prevWind.x, nextWind.x, inverseValue), 0, Mathf.SmoothStep(prevWind.z, nextWind.z, inverseValue));
	}
}
