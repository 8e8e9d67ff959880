using UnityEngine;
using Xunit;

public class LogoTests : EngineTest
{
	[Fact]
	public void TitleIsHiddenThroughItsDelayThenFadesBackIn()
	{
		GameObject title = new GameObject("Title");
		GUITexture text = title.AddComponent<GUITexture>();
		text.color = new Color(1f, 1f, 1f, 0.8f);
		GameObject glow = new GameObject("Glow");
		glow.AddComponent<GUITexture>();
		Logo logo = new GameObject("Logo").AddComponent<Logo>();
		logo.titleText = title;
		logo.titleTextGlow = glow;

		EngineLoop.Run(0.9f, 0.1f);
		Assert.Equal(0f, text.color.a);
		EngineLoop.Run(1.1f, 0.1f);
		Assert.InRange(text.color.a, 0.35f, 0.45f);
		EngineLoop.Run(1.2f, 0.1f);
		Assert.Equal(0.8f, text.color.a, 3);
	}
}
