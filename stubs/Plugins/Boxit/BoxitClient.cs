// Stand-in of the Boxit Dropbox client: no Dropbox server can be reached, so the remote side is a local folder under
// the data folder (cloud/dropbox for ROOT.Dropbox, cloud/sandbox for the app folder); upload, listing, delta and
// download move real files there. Linking is a sign-in stand-in that links a local account, kept in PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Boxit
{
	/// <summary>Which remote root a path is in: the whole Dropbox or the app's own folder.</summary>
	public enum ROOT
	{
		Dropbox,
		AppRoot
	}

	/// <summary>The access token that linking hands out.</summary>
	public class oAuthToken
	{
		public string Token { get; internal set; }
	}

	public class AccountInfo
	{
		public string Display_Name { get; internal set; }
	}

	/// <summary>A remote file or folder; a folder's listing has its entries in Contents.</summary>
	public class MetaData
	{
		public string Path { get; internal set; }
		public bool Is_Dir { get; internal set; }
		public bool Is_Deleted { get; internal set; }
		/// <summary>Last change, in local time.</summary>
		public DateTime ModifiedDate { get; internal set; }
		/// <summary>Last change, in UTC.</summary>
		public DateTime UTCDateModified { get { return ModifiedDate.ToUniversalTime(); } }
		public IEnumerable<MetaData> Contents { get; internal set; }
	}

	/// <summary>A changed path; MetaData is null when the path was deleted.</summary>
	public class DeltaEntry
	{
		public string Path { get; internal set; }
		public MetaData MetaData { get; internal set; }
	}

	/// <summary>One page of changes since a cursor, and the cursor to ask from next time.</summary>
	public class Delta
	{
		public IEnumerable<DeltaEntry> Entries { get; internal set; }
		public string Cursor { get; internal set; }
		public bool Has_More { get; internal set; }
	}

	public class BoxitClient : MonoBehaviour
	{
		const string TokenKey = "Boxit.token";

		public bool IsLinked { get { return PlayerPrefs.GetString(TokenKey, "") != ""; } }

		/// <summary>Links the local account: hands out a token and keeps it, so the client stays linked.</summary>
		public IEnumerator Link(Action<oAuthToken> success, Action<string> failure)
		{
			yield return null;
			string token = Guid.NewGuid().ToString("N");
			PlayerPrefs.SetString(TokenKey, token);
			PlayerPrefs.Save();
			success(new oAuthToken { Token = token });
		}

		public void Unlink()
		{
			PlayerPrefs.DeleteKey(TokenKey);
			PlayerPrefs.Save();
		}

		public IEnumerator GetAccountInfo(Action<AccountInfo> success, Action<string> failure)
		{
			yield return null;
			if (!IsLinked)
				failure(NotLinked);
			else
				success(new AccountInfo { Display_Name = Environment.UserName });
		}

		/// <summary>The file or folder at path (a folder with its entries), or failure when there is nothing there.</summary>
		public IEnumerator GetMetaData(ROOT root, string path, Action<MetaData> success, Action<string> failure)
		{
			yield return null;
			if (!IsLinked)
			{
				failure(NotLinked);
				yield break;
			}
			string local = Local(root, path);
			if (!File.Exists(local) && !Directory.Exists(local))
			{
				failure(NotFound(path));
				yield break;
			}
			MetaData metaData = Describe(root, local);
			if (metaData.Is_Dir)
				metaData.Contents = Directory.GetFileSystemEntries(local).OrderBy(p => p, StringComparer.Ordinal).Select(p => Describe(root, p)).ToList();
			success(metaData);
		}

		/// <summary>Copies the remote file to localPath; success gets localPath.</summary>
		public IEnumerator DownloadFile(ROOT root, string remotePath, string localPath, Action<string> success, Action<string> failure)
		{
			yield return null;
			if (!IsLinked)
			{
				failure(NotLinked);
				yield break;
			}
			string remote = Local(root, remotePath);
			if (!File.Exists(remote))
			{
				failure(NotFound(remotePath));
				yield break;
			}
			try
			{
				File.Copy(remote, localPath, true);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
				failure(e.Message);
				yield break;
			}
			success(localPath);
		}

		/// <summary>Copies the local file to remotePath (replacing it), stamped with the upload time; success gets its metadata.</summary>
		public IEnumerator UploadFile(ROOT root, string localPath, string remotePath, Action<MetaData> success, Action<string> failure)
		{
			yield return null;
			if (!IsLinked)
			{
				failure(NotLinked);
				yield break;
			}
			string remote = Local(root, remotePath);
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(remote));
				File.Copy(localPath, remote, true);
				File.SetLastWriteTimeUtc(remote, DateTime.UtcNow);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
				failure(e.Message);
				yield break;
			}
			success(Describe(root, remote));
		}

		/// <summary>The changes in the app folder since cursor (everything for an empty cursor), in one page. The cursor
		/// carries the time and the paths seen then, so paths gone since come back as deleted.</summary>
		public IEnumerator GetDelta(string cursor, Action<Delta> success, Action<string> failure)
		{
			yield return null;
			if (!IsLinked)
			{
				failure(NotLinked);
				yield break;
			}
			DateTime since = DateTime.MinValue;
			HashSet<string> seen = new HashSet<string>();
			if (!string.IsNullOrEmpty(cursor))
			{
				string[] parts;
				try
				{
					parts = Encoding.UTF8.GetString(Convert.FromBase64String(cursor)).Split('\n');
					since = new DateTime(long.Parse(parts[0]), DateTimeKind.Utc);
				}
				catch (FormatException)
				{
					failure("400 Bad Request: invalid cursor");
					yield break;
				}
				seen.UnionWith(parts.Skip(1).Where(p => p != ""));
			}
			DateTime now = DateTime.UtcNow;
			string top = Local(ROOT.AppRoot, "");
			Directory.CreateDirectory(top);
			List<DeltaEntry> entries = new List<DeltaEntry>();
			List<string> present = new List<string>();
			foreach (string local in Directory.GetFileSystemEntries(top, "*", SearchOption.AllDirectories).OrderBy(p => p, StringComparer.Ordinal))
			{
				MetaData metaData = Describe(ROOT.AppRoot, local);
				present.Add(metaData.Path);
				if (!seen.Contains(metaData.Path) || metaData.UTCDateModified > since)
					entries.Add(new DeltaEntry { Path = metaData.Path, MetaData = metaData });
			}
			foreach (string gone in seen.Except(present).OrderBy(p => p, StringComparer.Ordinal))
				entries.Add(new DeltaEntry { Path = gone, MetaData = null });
			string next = Convert.ToBase64String(Encoding.UTF8.GetBytes(now.Ticks + "\n" + string.Join("\n", present)));
			success(new Delta { Entries = entries, Cursor = next, Has_More = false });
		}

		const string NotLinked = "401 Unauthorized: the app is not linked";

		static string NotFound(string path)
		{
			return "404 Not Found: " + path;
		}

		/// <summary>The local folder that stands for a remote root.</summary>
		static string RootFolder(ROOT root)
		{
			return Path.Combine(Application.persistentDataPath, "cloud", root == ROOT.Dropbox ? "dropbox" : "sandbox");
		}

		/// <summary>The local file for a remote path ("/worlds/a.zip" or "worlds"); a path that leaves the root is refused.</summary>
		static string Local(ROOT root, string remotePath)
		{
			string top = Path.GetFullPath(RootFolder(root));
			string full = Path.GetFullPath(Path.Combine(top, remotePath.TrimStart('/').Replace('/', Path.DirectorySeparatorChar)));
			if (full != top && !full.StartsWith(top + Path.DirectorySeparatorChar, StringComparison.Ordinal))
				throw new ArgumentException("Remote path leaves its root: " + remotePath);
			return full;
		}

		static MetaData Describe(ROOT root, string local)
		{
			string top = Path.GetFullPath(RootFolder(root));
			string relative = Path.GetFullPath(local).Substring(top.Length).Replace(Path.DirectorySeparatorChar, '/');
			bool isDir = Directory.Exists(local);
			return new MetaData
			{
				Path = relative == "" ? "/" : relative,
				Is_Dir = isDir,
				ModifiedDate = (isDir ? Directory.GetLastWriteTimeUtc(local) : File.GetLastWriteTimeUtc(local)).ToLocalTime()
			};
		}
	}
}
