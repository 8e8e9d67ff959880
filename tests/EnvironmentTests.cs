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

		var boss = new GameObject("Boss");
		boss.transform.position = player.transform.position;
		boss.AddComponent<BossSoundCheck>();
		EngineLoop.Run(8f);
		Assert.Equal("Boss Music", music.clip.name);
		Object.Destroy(boss);
		EngineLoop.Run(6f);
		Assert.Equal("borialForest Music", music.clip.name);
		Assert.True(music.isPlaying);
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
