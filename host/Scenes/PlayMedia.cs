// The PlayingMobile scene's pictures: the photo button on the screen takes a picture with a copy of the main camera,
// which goes into the gallery, and the hub's picture window shows it with a link to where it was saved and a share button.
using UnityEngine;

public static partial class PlayScene
{
	static partial void BuildMedia(GameObject camera)
	{
		Inventory hub = GameObject.FindWithTag("Settings").GetComponent<Inventory>();
		var shots = MenuScene.Child(hub.gameObject, "ScreenShots").AddComponent<HiResScreenShots>();
		shots.mainCamera = camera;
		shots.takePictureSoundSourse = shots.gameObject;
		shots.gameObject.AddComponent<AudioSource>();
		hub.screenShot = shots;
		MenuScene.Button(hub.hud, "Photo", "Photo", shots.gameObject, "MakeScreenshot");

		// The picture window (closed with Exit, as the hub's other windows).
		GameObject window = hub.pictureWindow;
		var picture = window.AddComponent<PictureWindow>();
		shots.pictureWindow = picture;
		picture.uiTexture = MenuScene.Child(window, "Picture").AddComponent<UITexture>();
		picture.caption = MenuScene.Label(window, "Caption", "");
		picture.buttonBar = MenuScene.Child(window, "Buttons");
		MenuScene.Button(picture.buttonBar, "Share", "Share", window, "ShareButton");
		picture.link = MenuScene.Button(picture.buttonBar, "Open", "Open", null, null).AddComponent<UIButtonLink>();
		picture.messageBar = MenuScene.Child(window, "Message");
		picture.messageBar.SetActive(false);
		picture.messageLabel = MenuScene.Label(picture.messageBar, "Label", "");
		picture.messageOk = MenuScene.Button(picture.messageBar, "OK", "OK", null, null);
	}
}
