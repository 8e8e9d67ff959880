using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The environment as a person meets it: the day and night, the music, the texture packs.</summary>
public partial class HostTests
{
	[Fact]
	public void TheDayTurnsToNightSleepBringsTheMorningAndTheTimeComesBackAfterLoading()
	{
		Play();
		DayTimeManager time = UnityEngine.Object.FindObjectOfType<DayTimeManager>();
		// A quiet night: no creatures come (they would hunt the player, and the die panel stops the clock).
		UnityEngine.Object.FindObjectOfType<MOBManagement>().spawnMobs = false;
		Assert.Contains("day 0 06:", Where());
		Color dayFog = RenderSettings.fogColor;

		// The evening, as the settings' time of day sets it (GameSettings.SetTimeOfDay); a minute is two hours.
		time.dayStart = 0.875f;
		Do("wait 60");
		Assert.Contains("day 0 23:", Where());
		Assert.Contains(", night", Where());
		Assert.True(RenderSettings.fogColor.g < dayFog.g);
		Assert.Equal(RenderSettings.fogColor, time.skyMaterial.GetColor("_FogColor"));

		// A bed at night: PlayerHealth.Sleep's own call (beds are placed by another job).
		time.Sleep(0.33f);
		Do("wait 1");
		Assert.Contains("day 1 07:", Where());
		Assert.DoesNotContain("night", Where());

		Do("click GUI/hud/Settings", "click GUI/Settings/Menu", "wait 8");
		Do("click Menu/Main/Play", "click Menu/Worlds/List/Hill/Play", "click Menu/Profiles/List/Ann/Play", "wait 6");
		Assert.Contains("day 1 07:", Where());
	}

	[Fact]
	public void TheMenuHasItsMusicAndEachBiomeItsOwn()
	{
		Host.Start(dataFolder);
		Assert.Contains("playing: Menu Music", Where());
		// Seed 9: desert where the player starts, rain forest a step ahead.
		Do("click Menu/Main/Play", "click Menu/Worlds/List/New World/Button", "type Menu/NewWorld/Name Dunes", "type Menu/NewWorld/Seed 9",
			"click Menu/NewWorld/Create", "click Menu/Profiles/List/New Character/Play", "type Menu/ProfileName/Name Ann", "click Menu/ProfileName/Create", "wait 6");
		Assert.Contains("desert Music", Where());
		Assert.DoesNotContain("Menu Music", Where());

		Do("key W 1", "wait 6");
		Assert.Contains("rainForest Music", Where());
		Assert.DoesNotContain("desert Music", Where());
	}

	[Fact]
	public void ATexturePackChosenInTheSettingsLoadsIntoTheBlockAtlasAndTheDefaultIsBackAfterARestart()
	{
		string pack = Path.Combine(TextureManager.ThemesPath(), "Night");
		Directory.CreateDirectory(pack);
		// A blank 16×16 image; the default atlas is 8×8.
		File.WriteAllBytes(Path.Combine(pack, "terrain.png"), Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAEklEQVR42mNgGAWjYBSMAggAAAQQAAGvRYgsAAAAAElFTkSuQmCC"));
		Host.Start(dataFolder);
		Do("click Menu/Main/Settings", "click Menu/Settings/Textures", "wait 0.1");
		Assert.Contains("/Name: Default", Labels());
		Do("click Menu/Settings/Texture Packs/List/Night", "wait 0.2");
		Assert.Contains("Menu/Question/Message: Restart the game for the changes to take effect.", Labels());

		Do("click Menu/Question/No", "click Menu/Settings/Back");
		CreateWorld("Hill");
		Do("click Menu/Profiles/List/New Character/Play", "type Menu/ProfileName/Name Ann", "click Menu/ProfileName/Create", "wait 6");
		Assert.Equal(16, UnityEngine.Object.FindObjectOfType<AtlasLoader>().material.mainTexture.width);

		Do("click GUI/hud/Settings", "click GUI/Settings/Menu", "wait 8");
		Do("click Menu/Main/Settings", "click Menu/Settings/Textures", "wait 0.1", "click Menu/Settings/Texture Packs/List/Default", "wait 0.2", "click Menu/Question/Yes");
		Assert.True(Application.quitRequested);
		Host.Start(dataFolder);
		Assert.Equal(8, UnityEngine.Object.FindObjectOfType<MenuBackground>().renderer.material.mainTexture.width);
	}
}
