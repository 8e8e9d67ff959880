/*
 * Takes a screenshot by cloning the main camera and rendering it into an offscreen texture of
 * resWidth by resHeight. The pixels are read back into a Texture2D and saved through the gallery
 * call. The texture is then shown in pictureWindow or destroyed, depending on the PreviewPictures
 * preference.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Runtime.InteropServices;

public class HiResScreenShots : MonoBehaviour {
	public UnityEngine.GameObject mainCamera;
	public UnityEngine.GameObject takePictureSoundSourse;
	public int resWidth = 1024; 
	public int resHeight = 1200;
	private GameObject photoCameraObj;
	private Camera photoCamera;

	public bool useHeight = false;

	public PictureWindow pictureWindow;

	public string ScreenShotName(int width, int height) {
		return string.Format("B_S_{0}x{1}_{2}.png", 
		                     width, height, 
		                     System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
	}

	public void MakeScreenshot(){

		// Widths above 1980 skip the capture entirely, but the shutter sound still plays.
		if (resWidth <= 1980) {
			photoCameraObj = (GameObject)Instantiate (mainCamera, mainCamera.transform.position, mainCamera.transform.rotation);
			photoCamera = photoCameraObj.GetComponent<Camera> ();
			StartCoroutine(ScreenshotEncode());
		}

		if (!NGUITools.mute) {
			takePictureSoundSourse.audio.Play ();
		}
	}
	
	IEnumerator ScreenshotEncode()
	{
		yield return new WaitForEndOfFrame ();
		if (!useHeight) {
			// Unless useHeight is set, height follows the camera's aspect. For example, width 1024
			// at aspect 1.6 gives 640.
			resHeight = Mathf.RoundToInt (resWidth / photoCamera.aspect);
		}
		RenderTexture rt = new RenderTexture (resWidth, resHeight, 24);
		photoCamera.targetTexture = rt;
		Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
		photoCamera.Render();
		// ReadPixels reads from the active render texture, so rt is made active just before
		// reading and cleared afterwards.
		RenderTexture.active = rt;
		screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
		screenShot.Apply();
		photoCamera.targetTexture = null;
		RenderTexture.active = null;
		GameObject.Destroy (rt);
		GameObject.Destroy (photoCameraObj);
		string savedAt = SA_Singleton<UM_Camera>.instance.SaveImageToGalalry(screenShot);
		
		if (PlayerPrefs.GetInt("PreviewPictures", 1) != 0) {
			pictureWindow.Show(screenShot, savedAt);
		}
		else {
			Destroy(screenShot);
		}
	}
}
