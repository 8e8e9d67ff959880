/*
 * Plays the scene and presses the HUD photo button. The picture is saved as a PNG in the data
 * folder's Gallery and shown in the picture window with a file link, and Backspace closes the
 * window and frees its texture. Too large a width saves nothing.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Pictures: the photo button on the screen, the gallery and the picture window.</summary>
public class MediaTests : PlayTest
{
	HiResScreenShots Photo()
	{
		Play();
		return Hub.screenShot;
	}

	[Fact]
	public void ThePhotoButtonSavesAPictureAndTheWindowShowsItWithWhereItWasSaved()
	{
		PictureWindow window = Photo().pictureWindow;
		Do("click GUI/hud/Photo");
		EngineLoop.Run(0.2f);
		string saved = Assert.Single(Directory.GetFiles(Path.Combine(dataFolder, "Gallery"), "*.png"));
		Assert.True(window.gameObject.activeInHierarchy);
		Assert.Equal("file://" + saved, window.link.url);
		Assert.NotNull(window.uiTexture.mainTexture);
		// Only the one MainCamera may remain, so any camera copied for the shot is gone.
		Assert.Single(GameObject.FindGameObjectsWithTag("MainCamera"));

		Do("key Backspace");
		Assert.False(window.gameObject.activeInHierarchy);
		Assert.Null(window.uiTexture.mainTexture);
	}

	[Fact]
	public void APictureWiderThanTheLimitIsNotTakenAndLeavesNoCameraCopy()
	{
		// At 2048 wide the shot is refused, so even the Gallery folder is never created.
		Photo().resWidth = 2048;
		Do("click GUI/hud/Photo");
		EngineLoop.Run(0.2f);
		Assert.False(Directory.Exists(Path.Combine(dataFolder, "Gallery")));
		Assert.Single(GameObject.FindGameObjectsWithTag("MainCamera"));
	}
}
