/*
 * Lists the world folders under the local worlds directory and uploads a clicked one as a zip
 * archive to the remote worlds folder. Each enable rebuilds one row per subfolder, labelled with
 * the folder name. Uploading first compresses the folder into the tmp directory, then hands the
 * archive to client.UploadFile, whose success callback removes it.
 */
using UnityEngine;
using Boxit;
using System.Collections;

public class ListMyWorlds : MonoBehaviour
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
		Debug.Log("Listing local worlds");
		Clear();

		// get local world dirs
		string worldsDir = System.IO.Path.Combine(Application.persistentDataPath, "worlds");
		string[] worldDirs = System.IO.Directory.GetDirectories(worldsDir);

		foreach(string dir in worldDirs)
		{
			GameObject newItem = Instantiate(template) as GameObject;
			newItem.transform.parent = table.transform;
			newItem.transform.localScale = Vector3.one;
			newItem.transform.localPosition = Vector3.zero;
			UILabel label = newItem.GetComponentInChildren<UILabel>();
			// The folder ".../worlds/Castle" shows as "Castle", which GetWorldPath and
			// GetRemoteWorldPath turn back into the local folder and "/worlds/Castle.zip".
			label.text = System.IO.Path.GetFileName(dir);
		}

		table.repositionNow = true;
	}

	public void OnClickItem(GameObject go)
	{
		StartCoroutine(UploadWorld(go.GetComponentInChildren<UILabel>().text));
	}

	/// <summary>
	/// Returns an enumerator rather than yielding, so zipping runs synchronously inside OnClickItem
	/// before StartCoroutine receives the upload.
	/// </summary>
	private System.Collections.IEnumerator UploadWorld(string worldName)
	{
		Debug.Log("Uploading world " + worldName);

		string worldPath = GetWorldPath(worldName);
		string remoteWorldPath = GetRemoteWorldPath(worldName);

		// need to ensure that tmp directory exists
		string tmpPath = System.IO.Path.Combine(Application.persistentDataPath, "tmp");
		System.IO.Directory.CreateDirectory(tmpPath);

		// zip to tmp folder
		string zipPath = System.IO.Path.Combine(tmpPath, worldName + ".zip");
		Debug.Log("Compressing directory " + zipPath, this);

		try
		{
			Zipper.ZipFolder(zipPath, worldPath);
		}
		catch(System.NotSupportedException enfe)
		{
			Debug.LogError(enfe, this);
			// An empty enumerator gives StartCoroutine something that ends at once, so nothing is
			// uploaded.
			return new System.Collections.ArrayList().GetEnumerator();
		}

		// The temporary zip is deleted only on the success path, once the upload has reported
		// metadata.
		return client.UploadFile(ROOT.Dropbox, zipPath, remoteWorldPath, delegate(MetaData m) {
			myWindow.SetActive(false);
			menuActions.Confirm(T.UI("Successfully uploaded world {0}", worldName), delegate {
				myWindow.SetActive(true);
			});
			// Clean up
			System.IO.File.Delete(zipPath);
		}, delegate(string error) {
			myWindow.SetActive(false);
			menuActions.Confirm(T.UI("Failed to upload {0}, {1}", worldName, error), delegate {
				myWindow.SetActive(true);
			});
			Debug.Log(error);
		});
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
