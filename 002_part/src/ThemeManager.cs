/*
 * Loads a default texture from Resources. When the saved Theme preference names another theme, it
 * replaces that texture's pixels from a file under TextureManager.ThemesPath(). currentTheme is
 * static and shared by all instances. SetTheme only records and saves the choice; ChangeTexture
 * does the reloading.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ThemeManager : MonoBehaviour {
	protected static string currentTheme = null;
	
	public string filename;
	protected Texture2D texture;
	
	protected virtual void Start() {
		string defaultTheme = "Default";
		string theme =  PlayerPrefs.GetString("Theme", defaultTheme);
		
		texture = LoadDefault();
		
		if(theme != defaultTheme) {
			ChangeTexture(theme);
		}
	}
	
	public Texture2D LoadDefault() {
		// Drops the last four characters as the extension, so grass.png loads Theme/grass; names
		// shorter than four characters throw.
		string path = "Theme/" + filename.Remove(filename.Length - 4);
		
		return Resources.Load(path) as Texture2D;
	}
	
	public static void SetTheme(string theme) {
		Debug.Log("setting theme to " + theme);
		currentTheme = theme;
		PlayerPrefs.SetString("Theme", theme);
		PlayerPrefs.Save();
	}
	
	public virtual void ChangeTexture(string theme) {
		// Skipped when the requested theme already equals the shared currentTheme.
		if (currentTheme != theme) {
			StartCoroutine(_ChangeTexture(theme));
		}
	}
	
	protected IEnumerator _ChangeTexture(string theme) {
		string path = TextureManager.ThemesPath() + "/" + theme + "/" + filename;
		if (File.Exists(path)) {
			Debug.Log("changing '" + filename + "' to theme " + theme);
			
			WWW loader = new WWW("file://" + path);
			yield return loader;
			
			if(!string.IsNullOrEmpty(loader.error)) {
				Debug.LogError(loader.error);
			}
			
			// Pixels go into the existing texture object, so anything already using it shows the
			// themed image; an empty download leaves the default in place.
			if(loader.size > 0) {
				loader.LoadImageIntoTexture(texture);
			}
		}
	}
}
