/*
 * Lists the characters known locally and uploads a clicked one to the remote characters folder.
 * Refresh rebuilds the rows on each enable from CharPrefs.GetCharacters. A row's label text is the
 * name that is later passed to the upload.
 */
using UnityEngine;
using Boxit;
using System.Collections;
using System.Collections.Generic;

public class ListMyChars : MonoBehaviour
{
	public GameObject myWindow;
	public BoxitClient client;
	public MenuActions menuActions;
	public GameObject template;
	public UITable table;

	void OnEnable()
	{
		Refresh();
	}

	void Clear()
	{
		Helper.DestroyChildren(table.gameObject, false);
	}

	void Refresh()
	{
		Debug.Log("Listing local characters");
		Clear();

		IEnumerable<string> charNames = CharPrefs.GetCharacters();

		foreach(string name in charNames)
		{
			GameObject newItem = Instantiate(template) as GameObject;
			newItem.transform.parent = table.transform;
			newItem.transform.localScale = Vector3.one;
			newItem.transform.localPosition = Vector3.zero;
			UILabel label = newItem.GetComponentInChildren<UILabel>();
			label.text = name;
		}

		table.repositionNow = true;
	}

	public void OnClickItem(GameObject go)
	{
		StartCoroutine(UploadChar(go.GetComponentInChildren<UILabel>().text));
	}

	/// <summary>
	/// Not an iterator: the paths are built and logged as soon as OnClickItem calls it, and the
	/// enumerator returned by client.UploadFile is what StartCoroutine runs. For "Bob" it sends
	/// persistentDataPath/characters/Bob.chr to "/characters/Bob.chr".
	/// </summary>
	System.Collections.IEnumerator UploadChar(string charName)
	{
		Debug.Log("Uploading char " + charName);
		
		string charPath = GetCharPath(charName);
		string remoteCharPath = GetRemoteCharPath(charName);
		
		return client.UploadFile(ROOT.Dropbox, charPath, remoteCharPath, delegate(MetaData m) {
			// The window is hidden while the confirmation is up and shown again only from its
			// callback; the failure path does the same.
			myWindow.SetActive(false);
			menuActions.Confirm(T.UI("Successfully uploaded character {0}", charName), delegate {
				myWindow.SetActive(true);
			});
		}, delegate(string error) {
			myWindow.SetActive(false);
			menuActions.Confirm(T.UI("Failed to upload {0}, {1}", charName, error), delegate {
				myWindow.SetActive(true);
			});
			Debug.Log(error);
		});
	}

	string GetCharPath(string worldName)
	{
		string charDir = System.IO.Path.Combine(Application.persistentDataPath, "characters");
		string worldPath = System.IO.Path.Combine(charDir, worldName + ".chr");
		Debug.Log("Char path: " + worldPath);
		return worldPath;
	}
	
	string GetRemoteCharPath(string worldPath)
	{
		return "/characters/" + worldPath + ".chr";
	}
}
