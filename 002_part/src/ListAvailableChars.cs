/*
 * Lists the character files stored remotely and downloads a clicked one into the local characters
 * folder. OnEnable lists at once and subscribes to login and logout, so the list is rebuilt or
 * emptied as the account link changes; OnDisable removes both subscriptions. Listing is a metadata
 * request whose Success callback builds one row per remote entry from template. isRefreshing keeps
 * a second request from starting while one is still pending.
 */
using UnityEngine;
using Boxit;
using System.Collections;

public class ListAvailableChars : MonoBehaviour
{
	public GameObject myWindow;
	public BoxitClient client;
	public MenuActions menuActions;
	public DropboxLogin dropboxLogin;
	public GameObject template;
	public UITable table;

	/// <summary>
	/// Set when a metadata request starts; cleared by Success, Failure, OnEnable and OnDisable so a
	/// new request can begin.
	/// </summary>
	bool isRefreshing;

	void OnEnable()
	{
		isRefreshing = false;
		Refresh();
		dropboxLogin.LoginEvent += Refresh;
		dropboxLogin.LogoutEvent += Clear;
	}

	void OnDisable()
	{
		isRefreshing = false;
		dropboxLogin.LoginEvent -= Refresh;
		dropboxLogin.LogoutEvent -= Clear;
	}

	void Refresh()
	{
		Clear();

		if(client.IsLinked && !isRefreshing)
		{
			isRefreshing = true;
			StartCoroutine(client.GetMetaData(ROOT.Dropbox, "characters", Success, Failure));
		}
		else
		{
			table.repositionNow = true;
		}
	}

	void Clear()
	{
		Helper.DestroyChildren(table.gameObject, true);
	}

	void Success(MetaData metadata)
	{
		Debug.Log("Retrieved characters metadata");
		foreach(MetaData md in metadata.Contents)
		{
			GameObject newItem = Instantiate(template) as GameObject;
			newItem.transform.parent = table.transform;
			newItem.transform.localScale = Vector3.one;
			newItem.transform.localPosition = Vector3.zero;
			UILabel label = newItem.GetComponentInChildren<UILabel>();
			// A remote entry "/characters/Bob.chr" shows as "Bob", the name that OnClickItem
			// passes on and GetRemoteCharPath turns back into the same remote path.
			label.text = System.IO.Path.GetFileNameWithoutExtension(md.Path);
		}
		table.repositionNow = true;
		isRefreshing = false;
	}

	void Failure(string error)
	{
		Clear();
		Debug.LogError(error);
		isRefreshing = false;
	}

	public void OnClickItem(GameObject go)
	{
		StartCoroutine(DownloadChar(go.GetComponentInChildren<UILabel>().text));
	}

	IEnumerator DownloadChar(string charName)
	{
		Debug.Log("Downloading char " + charName);

		// For "Bob" these give persistentDataPath/characters/Bob.chr locally and
		// "/characters/Bob.chr" remotely.
		string charPath = GetCharPath(charName);
		string remoteCharPath = GetRemoteCharPath(charName);

		// need to ensure that characters directory exists
		string tmpPath = System.IO.Path.Combine(Application.persistentDataPath, "characters");
		System.IO.Directory.CreateDirectory(tmpPath);

		// download to characters folder
		bool succeed = false;
		IEnumerator syncYield = client.DownloadFile(ROOT.Dropbox, remoteCharPath, charPath, delegate(string m) {
			succeed = true;
		}, delegate(string error) {
			menuActions.Confirm(T.UI("Failed to download {0}, {1}", charName, error), delegate {});
			Debug.Log(error);
		});
		// The download is stepped by hand and each step re-yielded, so this coroutine waits for it
		// to finish and can then read succeed, which only the success delegate sets.
		while(syncYield.MoveNext())
			yield return syncYield.Current;
		
		// The failure delegate has already shown its own message, so the success message is
		// skipped.
		if(!succeed)
			yield break;

		menuActions.Confirm(T.UI("Successfully downloaded character {0}", charName), delegate {});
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
