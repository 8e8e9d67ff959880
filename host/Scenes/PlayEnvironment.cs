// The PlayingMobile scene's environment: the sky that turns with the day and night, the weather (rain, snow,
// sand and leaves with their sound, thunder and lightning), the biome's music on the player, and the block atlas
// that the texture packs load into; materials, clips and particles are blank.
using System.Collections.Generic;
using System.Linq;
using Blocksters.Terrain;
using UnityEngine;

public static partial class PlayScene
{
	static partial void BuildEnvironment(GameObject camera)
	{
		var state = player.GetComponent<PlayerStateSave>();
		DayTimeManager time = state.time;
		TerrainLoader terrain = state.terrain;

		// The block atlas: the default texture, which the chosen texture pack replaces; the chunks show it close
		// and a plainer material far away; the water's waves scroll.
		var atlas = new Material(Shader.Find("Terrain")) { mainTexture = Resources.Load("Theme/terrain") as Texture2D };
		var themes = new GameObject("ThemeManager");
		var theme = themes.AddComponent<ThemeManagerRW>();
		theme.filename = "terrain.png";
		theme.materials = new List<ThemeManagerRW.TextureMaterial> { new ThemeManagerRW.TextureMaterial("_MainTex", atlas) };
		var atlasLoader = themes.AddComponent<AtlasLoader>();
		atlasLoader.material = atlas;
		atlasLoader.HorizontalTextures = atlasLoader.VerticalTextures = 8;
		var mipMaps = themes.AddComponent<MipMapTextureSelector>();
		mipMaps.materials = new[] { atlas };
		mipMaps.sampleTexture = (Texture2D)atlas.mainTexture;
		GameObject chunk = terrain.chunkPrefab.gameObject;
		chunk.AddComponent<MeshRenderer>().material = atlas;
		// The player's light (a torch, a candle) lights it.
		player.GetComponent<PlayerLight>().materials = new[] { atlas };
		var lod = chunk.AddComponent<ShaderLOD>();
		lod.close = new[] { atlas };
		lod.far = new[] { new Material(Shader.Find("Terrain Far")) };
		var waves = themes.AddComponent<TextureScroll>();
		waves.material = new Material(Shader.Find("Water"));
		waves.waveSpeed = 0.1f;
		// The trident's glow, on its model in hand while a Trident is held.
		Tool("Trident", out GameObject trident);
		trident.AddComponent<MeshRenderer>();
		trident.AddComponent<TridentGlow>();

		// The sky: a sphere around the player, lit by the time of day, with the stars at night.
		var skyMaterial = new Material(Shader.Find("Sky"));
		var sky = new GameObject("Sky");
		sky.AddComponent<MeshRenderer>().material = skyMaterial;
		sky.AddComponent<SphereSky>().player = player.transform;
		time.skyMaterial = skyMaterial;
		time.groundMaterials = new[] { atlas };
		time.nightEffect = MenuScene.Child(sky, "Stars");
		time.sunColors.NightAmbientLight = new Color(0.15f, 0.15f, 0.3f);
		time.sunColors.MorningAmbientLight = new Color(0.8f, 0.7f, 0.6f);
		time.sunColors.MiddayAmbientLight = Color.white;
		time.sunColors.DuskAmbientLight = new Color(0.7f, 0.45f, 0.35f);
		time.fogColor = new Color(0.7f, 0.8f, 1f);
		time.morningSoundsSource = time.gameObject.AddComponent<AudioSource>();
		time.morningSounds = new[] { new AudioClip { name = "Morning Birds", length = 5f } };

		// The weather: its particles and sound around the player, the thunder that lights the sky and the ground.
		var thunder = time.gameObject.AddComponent<Thunder>();
		thunder.enabled = false;
		thunder.skyMaterial = skyMaterial;
		thunder.enableGroundThunder = true;
		thunder.groundMaterials = new[] { atlas };
		thunder.thunderColor = Color.white;
		thunder.lightningSound = new[] { new AudioClip { name = "Thunder", length = 3f } };
		thunder.thunderSound = MenuScene.Child(camera, "Thunder Sound");
		thunder.thunderSound.AddComponent<AudioSource>();
		thunder.lightningBolts = new[] { EngineLoop.Asset(LightningPrefab) };
		WeatherController weather = time.weather;
		weather.player = player.transform;
		weather.motor = player.GetComponent<CharacterMotor>();
		weather.terrainLoader = terrain;
		weather.skyMaterial = skyMaterial;
		weather.rain = Precipitation(camera, "Rain");
		weather.snow = Precipitation(camera, "Snow");
		weather.sand = Precipitation(camera, "Sand");
		weather.leafs = new WeatherController.Leafs { leafsEffect = new[] { Particles(camera, "Leaves") } };
		weather.weatherSoundSource = MenuScene.Child(camera, "Weather Sound");
		weather.weatherSoundSource.AddComponent<AudioSource>();

		// The settings switch the sound, the music and the weather (GameSettings on the hub).
		GameObject gui = GameObject.FindWithTag("Settings");
		GameObject general = gui.GetComponent<Inventory>().settingsCamera.transform.Find("General").gameObject;
		MenuScene.CheckSetting(general, "Sound", "Sound", "Sound", true, gui, "Mute");
		MenuScene.CheckSetting(general, "Music", "Music", "Music", true, gui, "BackSounds");
		MenuScene.CheckSetting(general, "Weather", "Weather", "Weather", true, gui, "Weather");

		// The biome's music, or a boss's while one is near (BossSoundCheck tells the player).
		var music = MenuScene.Child(player, "Music").AddComponent<AudioSource>();
		music.volume = 0f;
		var sounds = player.AddComponent<BackgroundSoundController>();
		sounds.terrain = terrain;
		sounds.backgroundSoundsSource = music;
		sounds.bossSounds = new[] { new AudioClip { name = "Boss Music" } };
		sounds.biomes = System.Enum.GetNames(typeof(Biome)).Select(biome => new BackgroundSoundController.SoundSet { backgroundSounds = new[] { new AudioClip { name = biome + " Music" } } }).ToArray();
	}

	/// <summary>Rain, snow or sand: its particles and its sound.</summary>
	static WeatherController.WeatherEffect Precipitation(GameObject camera, string name)
	{
		return new WeatherController.WeatherEffect { effect = Particles(camera, name), sound = new AudioClip { name = name } };
	}

	/// <summary>Particles that fall around the player, off until the weather starts them; they stop while a window pauses the game.</summary>
	static GameObject Particles(GameObject camera, string name)
	{
		GameObject particles = MenuScene.Child(camera, name);
		particles.AddComponent<EllipsoidParticleEmitter>();
		particles.AddComponent<ParticleEmitterController>();
		particles.SetActive(false);
		return particles;
	}

	/// <summary>A lightning bolt: its strip scrolls through the frames of its texture, and it goes after a second.</summary>
	static GameObject LightningPrefab()
	{
		var bolt = new GameObject("Lightning");
		bolt.AddComponent<MeshRenderer>();
		bolt.AddComponent<ThunderScroll>().material = new Material(Shader.Find("Lightning"));
		bolt.AddComponent<destroyThisTimed>().destroyTime = 1f;
		return bolt;
	}
}
