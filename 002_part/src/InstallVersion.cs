using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public class InstallVersion : MonoBehaviour {
	public TextAsset version;
	public WorldManager worldManager;
	private static string versionText;
	private static WorldManager _worldManager;

	public InstallVersion() { }

	public void Awake() {
		versionText = version.text;
		_worldManager = worldManager;
	}

	static float parse(string version) {
		string pattern = @"(\d+\.\d*).*";
		var match = System.Text.RegularExpressions.Regex.Match (version, pattern);
		if (match.Success) {
			return float.Parse (match.Groups [1].Value, CultureInfo.InvariantCulture);
		}
		return 8.0f;
	}
	
	public static float Get() {
		// once install version is calculated, store for future use
		if(PlayerPrefs.HasKey("Inst Version")) {
			return PlayerPrefs.GetFloat("Inst Version");
		}

		float result;
		string[] characters = CharPrefs.GetCharacters().ToArray();
		if(PlayerPrefs.HasKey("Install Version")) {		// option 1: there's an explicit current version in the OS
			string version = PlayerPrefs.GetString("Install Version");
			result = parse(version);
		} else if (characters.Count() > 0) {		// option 2: there's existing NPC data
			result = 8.0f;
		} else if (_worldManager.List() != null && _worldManager.List().Count > 0) {		// option 3: the user has played (account exists) and never quit
			result = 8.0f;
		} else {								// option 4: it's a new install
										// (or an old install with a broken client)
			result = parse(versionText);
		}
		Debug.Log("Install version is "+result);
		PlayerPrefs.SetFloat("Inst Version", result);
		PlayerPrefs.Save();
		return result;
	}
}
