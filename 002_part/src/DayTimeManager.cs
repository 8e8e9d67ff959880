/*
 * Runs a day/night cycle each frame. A clock counted in days is advanced from game time and turned
 * into a sun direction and a brightness. These tint the sun, the fog, the sky material and the
 * ground materials. A block lookup at the player's position switches the fog to a liquid colour
 * and density. Pausing freezes the clock by pushing its reference time forward. Crossing hour 5
 * plays a morning clip, and the cloud texture offset drifts between random targets.
 */
using UnityEngine;
using System.Collections;

using Blocksters.Terrain.chunk;

public class DayTimeManager : MonoBehaviour {
	
	[System.Serializable]
	public class SunColors{
		public Color NightAmbientLight;
		public Color DuskAmbientLight;
		public Color MorningAmbientLight;
		public Color MiddayAmbientLight;
	}
	
	const float SECOND      = 1;
	const float MINUTE      = 60f * SECOND;
	const float HOUR        = 60f * MINUTE;
	const float DAY         = 24f * HOUR;

	public Material skyMaterial;
	public TerrainLoader worldLoader;
	public WeatherController weather;
	public float dayStart = 0.25f;
	public float time;

	public bool isDay;
	public Transform player;

	public GameObject nightEffect;

	public float dayCycleInMinutes = 12;
	public float sunNightHeight = -0.1f;
	public float sunDayHeight   =  0.1f;
	public float minlight       = 0.4f;
	public float maxlight       = 1.0f;
	public float dark 			= 0.3f;
	public float inLiquidOfsetY = 0.5f;

	public float mudFogDensity   = 0.4f;
	public float waterFogDensity   = 0.1f;
	public float lavaFogDensity  = 0.4f;
	public float acidFogDensity  = 0.4f;
	public float fogDensity      = 0.2f;

	public Color fogColor;
	public Color underMudFogColor;
	public Color underWaterFogColor;
	public Color underLavaFogColor;
	public Color underAcidFogColor;

	public Color depthHueColor;
	Color realFog;

	public SunColors sunColors        = new SunColors();
    public Color realSun;

	public Material[] groundMaterials;
	
	float dayCycleFreq;
	float sunhAdj;
	float dateAdj;
	float dirAdj;
	
	public AudioClip[]  morningSounds;
	public AudioSource  morningSoundsSource;

	public float AproximateHeight() {
		if (worldLoader == null)
			return 0;
		var g = worldLoader.generator;
		int x = Mathf.FloorToInt(player.position.x);
		int z = Mathf.FloorToInt(player.position.z);
		return g.GetTerrainHeight(x, z);
	}
	
	public float PlayerAltitude() {
		return player.position.y - AproximateHeight();
	}	
	
	public float PlayerUnderwaterAltitude() {
		return player.position.y;
	}		

	void Start () {
		// With the default 12 minutes, dayCycleFreq is 1/720, so time grows by one day every 720
		// seconds of unpaused play.
		dayCycleFreq = 1f / (dayCycleInMinutes * MINUTE);
		// Scales sun height to a 0..1 light value; with the default heights of -0.1 and 0.1 this
		// is 5.
		sunhAdj		 = 1.0f / (sunDayHeight - sunNightHeight);
		// Starting dateAdj at Time.time makes the first computed time equal dayStart.
		dateAdj		 = Time.time;
		dirAdj		 = Time.time;
	}

	public int daysPassed {
		get {
			return Mathf.FloorToInt(time);
		}
	}

	/// <summary>
	/// Fraction of the current day in hours; time 3.5 gives daysPassed 3, timeInHours 12 and
	/// timeOfDay 5.
	/// </summary>
	public float timeInHours {
		get {
			return (time - Mathf.FloorToInt(time)) * 24;
		}
	}
	/// <summary>
	/// The same fraction on a 0..10 scale, which Update splits into five 2-unit segments for the
	/// sun colours.
	/// </summary>
	public float timeOfDay{
		get{
			return (time - Mathf.FloorToInt(time)) *10;
		}
	}

	/// <summary>
	/// The argument is in days and shifts the clock directly, so Sleep(0.25) moves it six hours
	/// ahead.
	/// </summary>
	public void Sleep(float time) {
		dayStart = dayStart + time;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Inventory.isPaused) {
			// Advancing the reference by the frame time keeps Time.time - dateAdj constant, so the
			// clock resumes where it stopped.
			dateAdj += Time.deltaTime;
			return;
		} 
		float td    = Time.deltaTime;
		// dirAdj counts only unpaused seconds and drives the cloud drift in GetDir.
		dirAdj  += td;

		bool isUnderWater = false;
		bool isUnderLava = false;
		bool isUnderMud = false;
		bool isUnderAcid = false;
		if (worldLoader != null && player != null) {
			// Samples the block inLiquidOfsetY above the player's feet, so a liquid counts only
			// once it reaches that height.
			Block underPlayer = worldLoader.world[Mathf.FloorToInt(player.position.x),
										          Mathf.FloorToInt(player.position.y + inLiquidOfsetY),
									              Mathf.FloorToInt(player.position.z)];
			isUnderWater = underPlayer.type == BlockTypes.Water;
			isUnderLava = underPlayer.type == BlockTypes.Lava;
			isUnderMud = underPlayer.type == BlockTypes.Swamp;
			isUnderAcid = underPlayer.type == BlockTypes.Acid;
		}

		float prevTime = time;
		if (TerrainLoader.Mode == WorldMode.Blockleons) {
			// In this world mode the clock stays at dayStart, and only Sleep moves it.
			time = dayStart;
		} else {
			time = (Time.time - dateAdj) * dayCycleFreq + dayStart;
		}
		// Rotating up about X by time*360 degrees gives (0, cos, sin) of that angle.
		Quaternion rotation = Quaternion.Euler (time * 360f, 0, 0);
		Vector3 light = rotation * Vector3.up;
		
		// -light.y is -cos of the angle. At time 0.5 it is 1, giving (1+0.1)*5 = 5.5, which is
		// clamped to 1. At time 0.25 it is 0, giving 0.5.
		float lightValue = (-light.y - sunNightHeight) * sunhAdj;
		lightValue = Mathf.Clamp01(lightValue);
		
		float intensity = Mathf.Lerp(minlight, maxlight, lightValue);
		// Humidity darkens the tint, but the next line keeps it from going below dark.
		intensity -= weather.humidity * 0.3f;
        intensity = Mathf.Max(intensity, dark);
        Color sunTintColor = new Color(intensity, intensity, intensity, 1f);

		// An altitude of -30 or lower gives 0, -25 gives 0.5, and -20 or higher gives 1. blend2
		// uses raw height rather than height above the terrain.
		float blend  = Mathf.Clamp01((PlayerAltitude()            + 30) * 0.1f);
		float blend2 = Mathf.Clamp01((PlayerUnderwaterAltitude()  + 30) * 0.1f);

		// Morning colors
		if(timeOfDay > 0 && timeOfDay <2){
            realSun = sunTintColor * Color.Lerp (sunColors.NightAmbientLight, sunColors.MorningAmbientLight, timeOfDay/2);
		}
        else if(timeOfDay > 2 && timeOfDay <4){
            realSun = sunTintColor * Color.Lerp (sunColors.MorningAmbientLight, sunColors.MiddayAmbientLight, timeOfDay/2-1);
		}
        else if(timeOfDay > 4 && timeOfDay <6){
            realSun = sunTintColor * Color.Lerp (sunColors.MiddayAmbientLight, sunColors.MiddayAmbientLight, timeOfDay/2-2);
		}
        else if(timeOfDay > 6 && timeOfDay <8){
            realSun = sunTintColor * Color.Lerp (sunColors.MiddayAmbientLight, sunColors.DuskAmbientLight, timeOfDay/2-3);
		}
        else if(timeOfDay > 8 && timeOfDay <10){
            realSun = sunTintColor * Color.Lerp (sunColors.DuskAmbientLight, sunColors.NightAmbientLight, timeOfDay/2-4);
		}
		// Above liquid, the fog follows the sun colour and fades with depth; inside a liquid it
		// uses that liquid's colour, tinted only by brightness.
		if(!isUnderWater && !isUnderLava && !isUnderAcid && !isUnderMud) {
			realFog		 = realSun * fogColor * new Color(blend, blend, blend);
		} else if(isUnderMud) {
			realFog		 = sunTintColor * underMudFogColor;
		} else if(isUnderWater) {
			realFog		 = sunTintColor * underWaterFogColor;
		} else if(isUnderLava) {
			realFog		 = sunTintColor * underLavaFogColor;
		} else if(isUnderAcid) {
			realFog 	 = sunTintColor * underAcidFogColor;
		}
		// Each liquid's density is added on top of the base fogDensity.
		if (isUnderLava) {
			RenderSettings.fogDensity = lavaFogDensity + fogDensity;
		} else if(isUnderMud) {
			RenderSettings.fogDensity = mudFogDensity + fogDensity;
		} else if(isUnderWater) {
			RenderSettings.fogDensity = waterFogDensity + fogDensity;
		} else if(isUnderAcid) {
			RenderSettings.fogDensity = acidFogDensity + fogDensity;
		} else {
			RenderSettings.fogDensity = fogDensity;
		}
		RenderSettings.fogColor   = realFog;
		
		if (skyMaterial != null) {
			
			skyMaterial.SetVector("_SunDir", light);
			Color sunSet  = new Color(0,0,0,lightValue);
			skyMaterial.SetColor("_LOD1Color", sunSet);
			
			skyMaterial.SetColor("_FogColor", realFog);
			
			// Inverting both blends makes the sky's depth and water hue alphas grow as the player
			// goes lower.
			blend  = Mathf.Lerp(1,0, blend);
			blend2 = Mathf.Lerp(1,0, blend2);
			
			depthHueColor.a = blend;
			skyMaterial.SetColor("_DepthHue", depthHueColor);
			
			realFog.a = blend2;
			skyMaterial.SetColor("_WaterHue", realFog);
			
			skyMaterial.SetTextureOffset("_CloudTex", GetDir());
		}
		if (groundMaterials != null) {
			foreach(var m in groundMaterials) {
                m.SetColor("_SunLight", realSun);
			}
		}

		// prevTime here holds the previous frame's clock, so the sounds start only on the frame
		// where hour 5 is crossed.
		float dayTime   = (prevTime - Mathf.FloorToInt(prevTime)) * 24;
		if (dayTime < 5 && timeInHours >= 5) {
			StartCoroutine(MorningSounds());
		}

		float h = PlayerAltitude();
 
		var isNight = timeInHours >= 4 && timeInHours < 22 && h > -20f && h < 40f;

		if (nightEffect != null && nightEffect.active != !isNight) {
			nightEffect.SetActiveRecursively(!isNight);
		}
	}	  

	/// <summary>
	/// Picks a new random point in the unit circle every 1/timeFreq seconds of dirAdj (60 by
	/// default). It smooth-steps from the previous point toward that point, scaled by scrollSpeed.
	/// </summary>
	Vector2 GetDir() {
		int step1 = (int)(dirAdj * timeFreq);
		int step0 = (int)(prevTime * timeFreq);
		if (prevTime < 0) {
			nextValue = Random.insideUnitCircle;
		}
		if (step1 != step0) {
			prevValue = nextValue;
			nextValue = Random.insideUnitCircle;
		}
		prevTime = dirAdj;
		float phase = (dirAdj * timeFreq) - step1; 
		return new Vector2(
			Mathf.SmoothStep(prevValue.x, nextValue.x, phase),
			Mathf.SmoothStep(prevValue.y, nextValue.y, phase)) * scrollSpeed;
	}

	Vector2 prevValue = Vector2.zero;
	Vector2 nextValue = Vector2.zero;
	/// <summary>
	/// The large negative start makes the first GetDir call see a step change and seed both points.
	/// </summary>
	float prevTime = -100000f;
	public float timeFreq    = 1 / 60f;
	public float scrollSpeed = 0.01f;

	IEnumerator MorningSounds() {
		// Delays the clip by one second; it then plays on the shared source, replacing any clip
		// that source holds.
		yield return new WaitForSeconds(1.0f);
		if (!NGUITools.mute) {
			// The upper bound of this Random.Range is exclusive, so any clip may be picked;
			// morningSounds must not be empty.
			morningSoundsSource.clip = morningSounds[UnityEngine.Random.Range(0, morningSounds.Length)];
			morningSoundsSource.Play();
		}
	}
}
