/*
 * Lists the world archives stored remotely and installs a clicked one as a local world folder.
 * Enabling lists right away and ties the list to login and logout events, which OnDisable removes
 * again; isRefreshing stops overlapping metadata requests until Success or Failure answers. A
 * download lands as a zip in the tmp folder. It then replaces any existing world folder of that
 * name with the unpacked archive, and the zip is deleted.
 */
using UnityEngine;
using Boxit;
using System.Collections;

public class ListAvailableWorlds : MonoBehaviour
{
	public GameObject myWindow;
	public BoxitClient client;
	public MenuActions menuActions;
	public DropboxLogin dropboxLogin;
	public GameObject template;
	public UITable table;

	/// <summary>
	/// Guards the metadata request in the same way as in the character list: set on start, cleared
	/// on any answer or on enable and disable.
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
			StartCoroutine(client.GetMetaData(ROOT.Dropbox, "worlds", Success, Failure));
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
		Debug.Log("Retrieved worlds metadata");
		foreach(MetaData md in metadata.Contents)
		{
			GameObject newItem = Instantiate(template) as GameObject;
			newItem.transform.parent = table.transform;
			newItem.transform.localScale = Vector3.one;
			newItem.transform.localPosition = Vector3.zero;
			UILabel label = newItem.GetComponentInChildren<UILabel>();
			// A remote "/worlds/Castle.zip" shows as "Castle", the world name DownloadWorld uses
			// to build both the local folder and the remote path.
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
		StartCoroutine(DownloadWorld(go.GetComponentInChildren<UILabel>().text));
	}

	IEnumerator DownloadWorld(string worldName)
	{
		Debug.Log("Downloading world " + worldName);

		string worldPath = GetWorldPath(worldName);
		string remoteWorldPath = GetRemoteWorldPath(worldName);

		// need to ensure that tmp directory exists
		string tmpPath = System.IO.Path.Combine(Application.persistentDataPath, "tmp");
		System.IO.Directory.CreateDirectory(tmpPath);

		// download to tmp folder
		string zipPath = System.IO.Path.Combine(tmpPath, worldName + ".zip");
		bool succeed = false;
		IEnumerator syncYield = client.DownloadFile(ROOT.Dropbox, remoteWorldPath, zipPath, delegate(string m) {
			succeed = true;
		}, delegate(string error) {
			// Reports the failure with the error text and this class name before telling the
			// player.
			Analytics.LogError("downloadfail", error, GetType().Name);
			menuActions.Confirm(T.UI("Failed to download {0}, {1}", worldName, error), delegate {});
			Debug.Log(error);
		});
		// Stepping the download inside this coroutine makes it wait for completion before succeed
		// is checked.
		while(syncYield.MoveNext())
			yield return syncYield.Current;

		// Only the success delegate sets succeed, so on failure nothing local is touched.
		// Otherwise the old folder for this name is deleted recursively before unzipping, so no
		// stale files from the earlier world survive.
		if(!succeed)
			yield break;

		// remove worldPath if exists
		if(System.IO.Directory.Exists(worldPath))
			System.IO.Directory.Delete(worldPath, true);

		// unzip
		Zipper.UnzipFolder(zipPath, worldPath);

		// Clean up
		System.IO.File.Delete(zipPath);
		
		menuActions.Confirm(T.UI("Successfully downloaded world {0}", worldName), delegate {});
	}

	string GetWorldPath(string worldName)
	{
		string worldsDir = System.IO.Path.Combine(Application.persistentDataPath, "worlds");
		string worldPath = System.IO.Path.Combine(worldsDir, worldName);
		Debug.Log("World path: " + worldPath);
		return worldPath;
	}

	string GetRemoteWorldPath(string worldPath)
	{
		return "/worlds/" + worldPath + ".zip";
	}
}
