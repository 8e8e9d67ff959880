/*
 * Backs up saved worlds and character profiles against a cloud folder through the Boxit client,
 * once an OAuth link succeeds. UpdateAndSync pages through the remote change list, applies
 * deletions and folder creations locally, and queues changed files. A fixed number of coroutines
 * then drain that queue, downloading or uploading whichever copy is newer. The names they touch
 * are recorded, so a second phase uploads only local worlds and profiles the change list did not
 * mention. All coroutines share the queues, the sets and count on Unity's main thread, and the
 * fill bar moves from 0.1 to 0.5 to 1 across the phases.
 */
using UnityEngine;
using Boxit;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

public class SynchronizeZip : MonoBehaviour {
	public BoxitClient client;
	public UIFilledSprite fillLevel;
	public GameObject indicator; 
	

	/// <summary>
	/// Number of coroutines started for each phase; they all pull from the same queue.
	/// </summary>
	public int concurrency = 10;
	/// <summary>
	/// Total items in the current phase, used as the denominator for the progress bar.
	/// </summary>
	private int count;
	/// <summary>
	/// World and character names waiting for upload in the second phase.
	/// </summary>
	Queue<string> dq = new Queue<string>();
	Queue<string> cq = new Queue<string>();
	
	/// <summary>
	/// Names seen in the change list, so the second phase skips them.
	/// </summary>
	HashSet<string> synchedWorlds = new HashSet<string>();
	HashSet<string> synchedChars = new HashSet<string>();

	Queue<MetaData> deltaQ = new Queue<MetaData>();

	public GameObject[] target;
	public string targetMethod;
	public MenuActions actions;

	// Use this for initialization
	void Start () {
		fillLevel.fillAmount = 0;
	
	}
	
	private void Sync()
	{
		// The full version signs in, and the sync starts once the link succeeds.
		if (IfPremium.Enabled())
		{
			indicator.SetActiveRecursively(true);
			StartCoroutine(client.Link(LinkSuccess, LinkFailure));
			return;
		}
		actions.Confirm(T.UI( "If you purchase the full version you will be able to save your worlds and profiles in the cloud and synchronize with other devices" ),()=>{});
	}
	/// <summary>
	/// Linking succeeded, so the full synchronization starts as a coroutine on this component.
	/// </summary>
	private void LinkSuccess(oAuthToken token)
	{
			StartCoroutine( UpdateAndSync() );
	}
	private void LinkFailure( string error )
	{
		// StopAllCoroutines also stops the sync coroutines started on this component, and the bar
		// and indicator are reset.
		actions.Confirm(error,()=>{});
		this.StopAllCoroutines();
		fillLevel.fillAmount = 0;
		indicator.SetActiveRecursively(false);
	}

	IEnumerator UpdateAndSync()
	{
		Debug.Log("Starting to synchronize");
		
		Delta delta = null;
		
		//set this up once
		synchedWorlds.Clear();
		synchedChars.Clear();
		deltaQ.Clear();
		//queque up the synchronizations
		string cursor = string.Empty;
		bool success;
		// Pages through the change list, passing the previous page's cursor, until the server
		// reports no more entries. An empty cursor requests the first page.
		while(delta == null || delta.Has_More)
		{
			success = true;
			IEnumerator deltaYield = client.GetDelta(cursor, (Delta d)=>{delta = d;success = true;}, (string error)=>{
				LinkFailure(error);
				success = false;
			});
			while(deltaYield.MoveNext())
				yield return deltaYield.Current;
			// The error callback cleared success, so the sync stops.
			if(!success) yield break;
			foreach(MetaData md in SuccessGetDelta(delta))
			{
				deltaQ.Enqueue(md);		
			}
			cursor = delta.Cursor;
		}
		fillLevel.fillAmount = 0.1f;
			//launch several coroutines to empty the queue
		count = deltaQ.Count;
			// Yielding a Coroutine waits for it to finish, so each phase ends only when all its
			// workers have drained the shared queue.
			Coroutine[] corout = new Coroutine[concurrency];
			for(int i = 0; i < corout.Length; i++)
			{
				corout[i] = StartCoroutine(SyncDeltas());
			}
			

			
			foreach(Coroutine cor in corout)
				yield return cor;
	
	//queue up the rest
		fillLevel.fillAmount = 0.5f;
		List<string> characters = CharPrefs.GetCharacters().ToList();
		
			dq.Clear();
			cq.Clear();

			// Only items not already handled from the change list are queued for upload.
			foreach( string worldName in GetWorldList())
			{
				if(!synchedWorlds.Contains(worldName))
					dq.Enqueue(worldName);
			}
			foreach( string charName in characters)
			{
				if(!synchedChars.Contains(charName))
					cq.Enqueue(charName);
			}
			count = dq.Count + cq.Count;

			//launch several coroutines to empty the queue
			for(int i = 0; i < corout.Length; i++)
			{
				corout[i] = StartCoroutine(SyncWorld());
			}
			
			// All world uploads finish before the character uploads start, and the same array is
			// reused.
			foreach(Coroutine cor in corout)
				yield return cor;

			//launch several coroutines to empty the queue
			for(int i = 0; i < corout.Length; i++)
			{
				corout[i] = StartCoroutine(SyncChar());
			}
			
			foreach(Coroutine cor in corout)
				yield return cor;

			

		fillLevel.fillAmount = 1f;
		// Every listener receives the method named by targetMethod once the bar reaches full.
		if(target != null)
			foreach(var t in target) 
				t.SendMessage(targetMethod);
		indicator.SetActiveRecursively(false);
	}
	
	string GetWorldPath(string worldName)
	{
		string worldsPath = Path.Combine(Application.persistentDataPath,"worlds");
		
		return Path.Combine( worldsPath, worldName);
	}
	string GetCharPath(string worldName)
	{
		string worldsPath = Path.Combine(Application.persistentDataPath,"characters");
		
		return Path.Combine( worldsPath, worldName + ".chr");
	}
	
	string GetRemoteWorldPath(string worldPath)
	{
		return "/worlds/" + worldPath + ".zip";
	}

	string GetRemoteCharPath(string worldPath)
	{
		return "/characters/" + worldPath + ".chr";
	}

	/// <summary>
	/// The directory's own write time stands in for the world's modification time, which is why
	/// DownloadWorld stamps the directory with the server's date after unzipping.
	/// </summary>
	DateTime GetWorldModifiedDate( string worldName)
	{
		string directoryPath = GetWorldPath(worldName);
		
		DirectoryInfo dInfo = new DirectoryInfo( directoryPath );
		return dInfo.LastWriteTimeUtc;
	}

	DateTime GetCharModifiedDate( string worldName)
	{
		string filePath = GetCharPath(worldName);
		
		return File.GetLastWriteTimeUtc( filePath );
	}

	IEnumerator DownloadWorld( string worldName, DateTime modifiedTime)
	{
		Debug.Log("Downloading world " + worldName);
		string worldPath = GetWorldPath(worldName);
		string remoteWorldPath = GetRemoteWorldPath(worldName);
		
		// The archive is downloaded to a temp folder, unpacked over the world directory, then
		// deleted.
		string tmpPath = Path.Combine(Application.persistentDataPath,"tmp");
		Directory.CreateDirectory(tmpPath);
		
		string zipPath = Path.Combine(tmpPath,worldName + ".zip");
		bool downloadFailed = false;
		IEnumerator syncYield = client.DownloadFile( ROOT.AppRoot, remoteWorldPath, zipPath, (m)=>{}, (error)=>{Debug.Log(error); downloadFailed = true;});

		while(syncYield.MoveNext())
			yield return syncYield.Current;
		
		if(downloadFailed)
			yield break;
		Zipper.UnzipFolder(zipPath,worldPath);
		
		// Stamps the directory with the server's modified date passed in by the caller.
		Directory.SetLastWriteTime(worldPath, modifiedTime);
		
		File.Delete(zipPath);
	}
	
	IEnumerator DownloadChar( string charName, DateTime modifiedTime)
	{
		Debug.Log("Downloading char " + charName);
		string charPath = GetCharPath(charName);
		string remoteCharPath = GetRemoteCharPath(charName);
		
		// Ensures the characters folder exists, since the profile is downloaded straight to its
		// final path.
		string tmpPath = Path.Combine(Application.persistentDataPath,"characters");
		Directory.CreateDirectory(tmpPath);
		
		bool downloadFailed = false;
		IEnumerator syncYield = client.DownloadFile( ROOT.AppRoot, remoteCharPath, charPath, (m)=>{}, (error)=>{Debug.Log(error); downloadFailed = true;});
		
		while(syncYield.MoveNext())
			yield return syncYield.Current;
		
	
		if(downloadFailed)
			yield break;
		// Stamps the file with the server's modified date passed in by the caller.
		File.SetLastWriteTime(charPath, modifiedTime);
	}
	IEnumerator UploadWorld(string worldName)
	{

		Debug.Log("Uploading world " + worldName);
		string worldPath = GetWorldPath(worldName);

		string remoteWorldPath = GetRemoteWorldPath(worldName);

		string tmpPath = Path.Combine(Application.persistentDataPath,"tmp");
		Directory.CreateDirectory(tmpPath);
		
		string zipPath = Path.Combine(tmpPath,worldName + ".zip");
		Debug.Log("Compressing directory " + zipPath, this );
		// These methods do not use yield, so the zip is built as soon as UploadWorld is called,
		// not on the first MoveNext.
		try{
			Zipper.ZipFolder( zipPath,  worldPath);
		}catch(System.NotSupportedException ex)
		{
			Debug.LogError(ex, this);
			// An empty enumerator lets the caller's MoveNext loop end at once, so a failed zip
			// skips the upload.
			return new ArrayList().GetEnumerator();
		}
		
		return client.UploadFile( ROOT.AppRoot, zipPath, remoteWorldPath, (m)=>{ 
			// After upload the local directory gets the server's modified date and the temp
			// archive is removed.
			Directory.SetLastWriteTime( worldPath, m.ModifiedDate);
			File.Delete(zipPath);
		}, (error)=>{Debug.Log(error);});
	}

	IEnumerator UploadChar(string charName)
	{
		
		Debug.Log("Uploading world " + charName);
		string charPath = GetCharPath(charName);
		
		string remoteCharPath = GetRemoteCharPath(charName);

		return client.UploadFile( ROOT.AppRoot, charPath, remoteCharPath, (m)=>{ 
			File.SetLastWriteTime( charPath, m.ModifiedDate);

		 }, (error)=>{Debug.Log(error);});
	}

IEnumerator SyncWorld (MetaData metadata)
	{

		// Not an iterator, so the name is recorded in synchedWorlds at call time. A missing local
		// world is downloaded; otherwise the later UTC date wins, e.g. local 12:05 vs remote 12:00
		// uploads, and equal dates do nothing.
		string worldName = Path.GetFileNameWithoutExtension( metadata.Path);
		string worldPath = GetWorldPath(worldName);
		this.synchedWorlds.Add(worldName);
		if(!Directory.Exists(worldPath))
		{
			return DownloadWorld( worldName, metadata.ModifiedDate );
		}
		
		DateTime localDate = GetWorldModifiedDate( worldName);
		if(localDate > metadata.UTCDateModified)
			return UploadWorld(worldName);
		else if(localDate < metadata.UTCDateModified)
			return DownloadWorld( worldName, metadata.ModifiedDate);
		else
			return new ArrayList().GetEnumerator();
	}
	IEnumerator SyncChar (MetaData metadata)
	{
		
		string charName = Path.GetFileNameWithoutExtension( metadata.Path);
		string charPath = GetCharPath(charName);
		// Same rule as SyncWorld, keyed on the .chr file's write time.
		this.synchedChars.Add(charName);
		if(!File.Exists(charPath))
		{
			return DownloadChar( charName, metadata.ModifiedDate );
		}
		
		DateTime localDate = GetCharModifiedDate( charName);
		if(localDate > metadata.UTCDateModified)
			return UploadChar(charName);
		else if(localDate < metadata.UTCDateModified)
			return DownloadChar( charName, metadata.ModifiedDate);
		else
			return new ArrayList().GetEnumerator();
	}
	IEnumerator SyncDeltas()
	{
		// Count check and Dequeue happen with no yield between them, so the coroutines never take
		// the same entry.
		while(deltaQ.Count > 0)
		{
			MetaData metadata = deltaQ.Dequeue();
			IEnumerator syncYield = null;

			if (Path.GetExtension(metadata.Path) == ".zip")
			{
				syncYield = SyncWorld(metadata);
			}
			else if (Path.GetExtension(metadata.Path) == ".chr")
			{
				syncYield = SyncChar(metadata);
			}
			else
			{
				// Entries that are neither world archives nor profiles are dropped without a
				// transfer.
				continue;
			}

			

				while( syncYield.MoveNext() )
					yield return syncYield.Current;
				// Maps progress to 0.1–0.5; e.g. count 10 with 5 left gives 5*0.4/10+0.1 = 0.3.
				fillLevel.fillAmount = (count - deltaQ.Count) * 0.4f / count + 0.1f;
		}
	}
			
	private List<MetaData> SuccessGetDelta( Delta delta)
	{
		List<MetaData> modifiedDirectories = new List<MetaData>();
		foreach(DeltaEntry entry in delta.Entries)
		{
			// Removing the leading separator keeps Path.Combine from treating the server path as
			// rooted, so "/worlds/a.zip" lands under persistentDataPath.
			string localPath = Path.Combine( Application.persistentDataPath, entry.Path.Remove(0,1));
			if(entry.MetaData == null || entry.MetaData.Is_Deleted)
			{
				//entry was deleted
				if(!IsInsideDataPath(localPath))
					continue;
				if(Directory.Exists( localPath ))
				{
					Directory.Delete(localPath, true);
				}
				if(File.Exists(localPath))
					File.Delete(localPath);
			}
			
			else if (entry.MetaData.Is_Dir )
			{
				if(IsInsideDataPath(localPath))
					Directory.CreateDirectory(localPath);
			}else
			{
				// Only file entries are returned for download or upload.
				modifiedDirectories.Add(entry.MetaData);
			}
		}
		return modifiedDirectories;
	}

	private bool IsInsideDataPath(string path)
	{
		string basePath = Path.GetFullPath(Application.persistentDataPath);
		// The trailing separator stops a sibling such as a folder whose name merely begins with
		// the base name from matching the prefix.
		if(!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
			basePath += Path.DirectorySeparatorChar;
		// GetFullPath resolves ".." first, so "base/../other" resolves outside base and returns
		// false.
		return Path.GetFullPath(path).StartsWith(basePath, StringComparison.Ordinal);
	}

	
	/// <summary>
	/// Returns the names of the subdirectories of the worlds folder, or an empty sequence if that
	/// folder does not exist.
	/// </summary>
	IEnumerable<string> GetWorldList()
	{		
		string worldsPath = Path.Combine(Application.persistentDataPath,"worlds");
		if( !Directory.Exists(worldsPath))
			return new string[0];
		
		string[] worldsList = Directory.GetDirectories(worldsPath);
		return worldsList.Select<string, string>((string dir)=>{return Path.GetFileName(dir);});

	}

	IEnumerator SyncWorld()
	{
		while(dq.Count > 0)
		{
			string worldName = dq.Dequeue();
			IEnumerator yieldUpload = UploadWorld( worldName );
			while(yieldUpload.MoveNext())
			{
				// Maps upload progress to 0.5–1; e.g. count 8 with 7 still queued gives
				// 1*0.5/8+0.5 = 0.5625.
				fillLevel.fillAmount = (count - dq.Count - cq.Count) * 0.5f / count + 0.5f;
				yield return yieldUpload.Current;
			}
		}
	}
	IEnumerator SyncChar()
	{
		while(cq.Count > 0)
		{
			string charName = cq.Dequeue();
			IEnumerator yieldUpload = UploadChar( charName );
			while(yieldUpload.MoveNext())
			{
				// World and character uploads share one count, so the bar keeps rising across both
				// loops.
				fillLevel.fillAmount = (count - dq.Count - cq.Count) * 0.5f / count + 0.5f;
				yield return yieldUpload.Current;
			}
		}
	}
	
	
}
