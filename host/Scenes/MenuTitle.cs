// The Menu scene's title screen, with blank art: the title fading in with its glow, a spinning block, the news
// tilted at random, clouds drifting, sparkles that come after a delay, and a fish that swims and eats on Fire1.
using UnityEngine;

public static partial class MenuScene
{
	static partial void BuildTitle(GameObject menu)
	{
		SplashScreen splash = menu.GetComponentInChildren<SplashScreen>();
		GameObject title = splash.titleScreen;

		var logo = Child(title, "Logo").AddComponent<Logo>();
		logo.titleText = Child(logo.gameObject, "Title");
		logo.titleText.AddComponent<GUITexture>();
		logo.titleTextGlow = Child(logo.gameObject, "Glow");
		logo.titleTextGlow.AddComponent<GUITexture>();
		var glowTurn = logo.titleTextGlow.AddComponent<rotateThis>();
		glowTurn.rotationSpeedX = 0f;
		glowTurn.rotationSpeedZ = 20f;

		GameObject block = Child(title, "Block");
		block.AddComponent<BallRotate>();
		block.AddComponent<scaleThisTimed>();
		splash.news.AddComponent<RandomRotation>();
		var clouds = Child(title, "Clouds").AddComponent<moveThis>();
		clouds.translationSpeedX = 0.5f;
		clouds.translationSpeedY = 0f;

		// The sparkles: an emitter at twice its size, whose pieces rise and fall, shown two seconds in.
		GameObject sparkles = Child(title, "Sparkles");
		sparkles.AddComponent<ParticleEmitter>();
		sparkles.AddComponent<ParticleScale>().particleScale = 2f;
		var rise = sparkles.AddComponent<moveThisAdvanced>();
		rise.translationSpeedY = 3f;
		rise.gravity = -1f;
		sparkles.SetActive(false);
		title.AddComponent<activateWithDelay>().activateThis = sparkles;

		// The fish: its clips swim, eat and turn; it swims a little faster than the clip.
		GameObject fish = Child(title, "Fish");
		var animation = fish.AddComponent<Animation>();
		var clips = new[] { new AnimationClip { name = "swim" }, new AnimationClip { name = "eat" }, new AnimationClip { name = "turn" } };
		foreach (AnimationClip clip in clips)
			animation.AddClip(clip, clip.name);
		fish.AddComponent<AnimationBlending>().Anims = clips;
		var speed = fish.AddComponent<AnimationSpeed>();
		speed.animation = animation;
		speed.walkAnimationName = "swim";
		speed.animationSpeed = 1.5f;
	}
}
