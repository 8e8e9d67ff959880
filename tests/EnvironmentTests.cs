using System.Linq;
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
		SwitchSound();
		EngineLoop.Run(5f);
		SwitchSound();
		EngineLoop.Run(6f);
		Assert.Contains("Boss Music", Where());
		Object.Destroy(dragon);
		EngineLoop.Run(6f);
		Assert.Contains("borialForest Music", Where());
		Assert.DoesNotContain("Boss Music", Where());
	}

	[Fact]
	public void StepsAHitAndThunderAreHeardAsTheyPlay()
	{
		Play(Quiet);
		// The player can be hurt from 10 s after the start.
		EngineLoop.Run(7.5f);
		Assert.Contains("Grass Step", Heard(0f, "key W 0.5", "key W 0.5", "key W 0.5", "key W 0.5"));
		Assert.DoesNotContain("Grass Step", Heard(0f, "wait 1"));
		// A fall from 18 blocks hurts.
		Assert.Contains("Hit", Heard(3f, "key F", "key Space 4", "key F"));
		// The thunder starts with its first clap when a weather update (2 s) finds the air humid after dry air;
		// the start's own weather may have started it already, with its next clap up to 30 s away.
		Weather(0.3f);
		EngineLoop.Run(2.1f);
		Weather(0.9f);
		Assert.Contains("Thunder", Heard(5f));
	}

	/// <summary>What `where` says is playing after each line, then every 0.1 s over the seconds after.</summary>
	string Heard(float seconds, params string[] lines)
	{
		var heard = new System.Text.StringBuilder();
		foreach (string line in lines.Concat(Enumerable.Repeat("wait 0.1", (int)(seconds * 10f))))
		{
			Do(line);
			heard.AppendLine(Where().Split('\n').First(l => l.StartsWith("playing: ")));
		}
		return heard.ToString();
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
