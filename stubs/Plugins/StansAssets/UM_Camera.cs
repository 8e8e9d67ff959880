// Stand-in of Stan's Assets' UM_Camera (Ultimate Mobile): saves pictures into a Gallery folder under the data folder.
using System;
using System.IO;
using UnityEngine;

public class UM_Camera : SA_Singleton<UM_Camera>
{
	/// <summary>Writes the image as a PNG file named by the time into the gallery folder; returns where.</summary>
	public string SaveImageToGalalry(Texture2D image)
	{
		string gallery = Path.Combine(Application.persistentDataPath, "Gallery");
		Directory.CreateDirectory(gallery);
		string path = Path.Combine(gallery, "Screenshot_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".png");
		File.WriteAllBytes(path, image.EncodeToPNG());
		Debug.Log("UM_Camera: image saved to " + path);
		return path;
	}
}
