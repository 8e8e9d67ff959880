/*
 * Starts the menu through Host.Start and advances the simulated engine loop. It then finds named
 * children under Menu/Main to check timed title effects: the title's alpha fade, rotating and
 * drifting pieces, sparkles switched on later, and the fish's clips responding to input and
 * blending calls.
 */
using UnityEngine;
using Xunit;

/// <summary>The menu's title screen, as the menu builder holds it.</summary>
public class TitleTests : EngineTest
{
	static Transform Part(string path) { return GameObject.Find("Menu").transform.Find("Main/" + path); }

	[Fact]
	public void TitleIsHiddenThroughItsDelayThenFadesBackIn()
	{
		Host.Start(dataFolder);
		GUITexture text = Part("Logo/Title").GetComponent<GUITexture>();
		EngineLoop.Run(0.85f);
		Assert.Equal(0f, text.color.a);
		EngineLoop.Run(1.1f);
		// Partway through the fade, alpha sits between 0.2 and 0.3, and it settles at 0.5.
		Assert.InRange(text.color.a, 0.2f, 0.3f);
		EngineLoop.Run(1.2f);
		Assert.Equal(0.5f, text.color.a, 3);
	}

	[Fact]
	public void ThePiecesSpinDriftAndTiltAndTheSparklesComeAfterTwoSeconds()
	{
		Host.Start(dataFolder);
		Transform block = Part("Block"), sparkles = Part("Sparkles");
		EngineLoop.Run(1f);
		Assert.True(block.localEulerAngles.magnitude > 10f);
		Assert.Equal(0.5f, Part("Clouds").localPosition.x, 1);
		Assert.InRange(Part("Logo/Glow").localEulerAngles.z, 19f, 22f);
		float tilt = Part("News").localEulerAngles.z;
		// localEulerAngles wraps into 0 to 360, so a tilt within 10 degrees either side of zero
		// reads as at most 10 or at least 350.
		Assert.True(tilt <= 10f || tilt >= 350f);
		Assert.False(sparkles.gameObject.activeSelf);

		EngineLoop.Run(1.5f);
		Assert.True(sparkles.gameObject.activeSelf);
		Assert.Equal(0.2f, sparkles.GetComponent<ParticleEmitter>().minSize, 3);
		Assert.True(sparkles.localPosition.y > 0.5f);
	}

	[Fact]
	public void TheFishSwimsEatsOnFire1AndBlendsEachOfItsThreeClips()
	{
		Host.Start(dataFolder);
		Animation fish = Part("Fish").GetComponent<Animation>();
		Assert.True(fish.IsPlaying("swim"));
		Assert.Equal(1.5f, fish["swim"].speed);
		// Left Control drives the Fire1 input named in the test.
		EngineLoop.SetKey(KeyCode.LeftControl, true);
		EngineLoop.Frame(Host.Step);
		Assert.True(fish.IsPlaying("eat"));
		EngineLoop.SetKey(KeyCode.LeftControl, false);
		EngineLoop.Frame(Host.Step);
		Assert.True(fish.IsPlaying("swim"));

		var blending = fish.GetComponent<AnimationBlending>();
		blending.Switch3toPlay();
		Assert.True(fish.IsPlaying("turn"));
		blending.Switch3toStop();
		// Stopping clips 3 and 1 leaves no clip playing.
		blending.Switch1toStop();
		Assert.False(fish.isPlaying);
	}
}
