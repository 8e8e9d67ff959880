using UnityEngine;
using Xunit;

public class EnvironmentTests : PlayTest
{
	WeatherController Weather(float humidity)
	{
		var weather = Object.FindObjectOfType<WeatherController>();
		weather.dynamicWeather = false;
		weather.humidity = humidity;
		return weather;
	}

	[Fact]
	public void WeatherFallsWhileTheAirIsHumidPausesWithTheHubAndStopsWhenDry()
	{
		Play();
		WeatherController weather = Weather(0.7f);
		EngineLoop.Run(2.1f);
		Assert.True(weather.snow.effect.activeSelf);
		Assert.False(weather.sand.effect.activeSelf);
		Assert.Equal("Snow", weather.weatherSoundSource.audio.clip.name);
		Assert.True(weather.weatherSoundSource.audio.isPlaying);

		Host.Command("key I", System.IO.TextWriter.Null);
		EngineLoop.Run(0.1f);
		Assert.False(weather.snow.effect.particleEmitter.enabled);
		Host.Command("key Backspace", System.IO.TextWriter.Null);
		EngineLoop.Run(0.1f);
		Assert.True(weather.snow.effect.particleEmitter.enabled);

		weather.humidity = 0.3f;
		EngineLoop.Run(2.1f);
		Assert.False(weather.snow.effect.activeSelf);
		Assert.False(weather.weatherSoundSource.audio.isPlaying);
	}

	[Fact]
	public void SandBlowsInTheDesert()
	{
		// Seed 9: the player starts in a desert.
		Play(seed: "9");
		WeatherController weather = Weather(0.7f);
		EngineLoop.Run(2.1f);
		Assert.True(weather.sand.effect.activeSelf);
		Assert.False(weather.snow.effect.activeSelf);
	}

	[Fact]
	public void LightningStrikesUprightAndLightsTheSky()
	{
		Play();
		WeatherController weather = Weather(0.9f);
		// The first strike comes as the thunder starts, before it knows the player; the next one brings a bolt.
		ThunderScroll bolt = null;
		for (int i = 0; i < 35 * 30 && bolt == null; i++)
		{
			EngineLoop.Frame(1f / 30f);
			bolt = Object.FindObjectOfType<ThunderScroll>();
		}
		Assert.Equal(Quaternion.identity, bolt.transform.rotation);
		Assert.True(weather.skyMaterial.GetColor("_ThunderColor").a > 0f);
	}

	[Fact]
	public void TheBiomeMusicComesBackAfterMutingAndAfterABoss()
	{
		// Each change waits out the fades (2 s) of the one before.
		Play();
		AudioSource music = player.GetComponent<BackgroundSoundController>().backgroundSoundsSource;
		EngineLoop.Run(2f);
		Assert.True(music.isPlaying);
		SwitchSound();
		EngineLoop.Run(5f);
		Assert.False(music.isPlaying);
		SwitchSound();
		EngineLoop.Run(6f);
		Assert.True(music.isPlaying);

		// A dragon, the boss of the creature kinds, 40 m off: its music while it is near, the biome's once it is gone.
		var dragon = (GameObject)Object.Instantiate(Resources.Load("MobsPrefabs/Dragon"), player.transform.position + new Vector3(40f, 0f, 0f), Quaternion.identity);
		EngineLoop.Run(8f);
		Assert.Contains("Boss Music", Where());
		Assert.DoesNotContain("borialForest Music", Where());
		Object.Destroy(dragon);
		EngineLoop.Run(6f);
		Assert.Contains("borialForest Music", Where());
		Assert.DoesNotContain("Boss Music", Where());
	}

	/// <summary>The settings window's sound switch.</summary>
	static void SwitchSound()
	{
		foreach (string line in new[] { "click GUI/hud/Settings", "click GUI/Settings/General/Sound", "click GUI/Settings/Resume" })
			Host.Command(line, System.IO.TextWriter.Null);
	}

	public override void Dispose()
	{
		NGUITools.mute = false;
		base.Dispose();
	}
}
