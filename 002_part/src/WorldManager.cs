using UnityEngine;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Blocksters.Terrain.chunk;

public class WorldManager : MonoBehaviour
{
    public static string loadedWorldName;

    private const string ValidCharacters =
	        @"абвгдеёжзийклмнопрстуфхцчшщъыьэюяАБВГДЕЁЖЗИЙКЛМНОПРСТУФХЦЧШЩЪЫЬЭЮЯ" +
            @"abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ" +
	        @"0123456789_. ";

    /// <summary>
    /// Strips any invalid characters from world name.
    /// </summary>
    /// <param name="text">Name containing possibly invalid chars</param>
    /// <returns>Sanitized name</returns>
    private string SanitizeName(string text)
    {
        var sb = new System.Text.StringBuilder();
        foreach (var c in text)
        {
            if (ValidCharacters.Contains(string.Empty + c))
                sb.Append(c);
            else sb.Append(" ");
        }

        var name = sb.ToString().Trim();

        if (name == string.Empty)
            throw new System.Exception(T.UI("Invalid world name: [00FF00]{0}[-], use only letters, numbers or space.", text));

        return name;
    }

	/// <summary>
	/// Creates a new world
	/// </summary>
	/// <param name="name">Name of world to create.</param>
	public IWorldPersistence Create(string name, string seed, WorldMode mode)
	{
        loadedWorldName = name;

        var path = Path.Combine(Application.persistentDataPath, "worlds");

        // Lets check obvious problems with the world name
        name = SanitizeName(name);

        // an make the full path out of it
		path = Path.Combine(path, name);

		// Encapsulate in new directory info object
		var dir = new DirectoryInfo(path);

		if (dir.Exists) throw new System.Exception(T.UI("World: [00FF00]{0}[-], already exists. Pick a different name.", name));

		Debug.Log("Storing world in directory " + path);

		var persistence = new FSWorldPersistence(dir, seed);
        persistence.Mode = mode;

        PlayerPrefs.SetString("DefaultWorld", name);
        Debug.Log("Saved default world with name: " + PlayerPrefs.GetString("DefaultWorld"));

        return persistence;
	}

	/// <summary>
	/// Load an existing world
	/// </summary>
	/// <param name="name">Name of world to load.</param>
	public IWorldPersistence Load(string name)
	{
        loadedWorldName = name;

        var path = Path.Combine(Application.persistentDataPath, "worlds");

        // Lets check obvious problems with the world name
        name = SanitizeName(name);

        // an make the full path out of it
        path = Path.Combine(path, name);

		// Encapsulate in new directory info object
		var dir = new DirectoryInfo(path);

		if (!dir.Exists) throw new System.Exception(T.UI("World: [00FF00]{0}[-], not found.", name));

		Debug.Log("Storing world in directory " + path);

		var persistence = new FSWorldPersistence(dir);

        PlayerPrefs.SetString("DefaultWorld", name);
        Debug.Log("Saved default world with name: " + PlayerPrefs.GetString("DefaultWorld"));
	    return persistence;
	}

	string getSeed(DirectoryInfo d)
	{
		try
		{
			var p = new FSWorldPersistence(d);
			return p.seed;
		}
		catch
		{
			return null;
		}
	}

	public WorldMode GetMode(DirectoryInfo d)
	{
		var p = new FSWorldPersistence(d);
		return p.Mode;
	}

	public class WorldDescription
	{
		public string name;
		public string path;
		public System.DateTime lastAccessTime;
		public string seed;
		public WorldMode mode;
	}


	public List<WorldDescription> List()
	{
		var path = Path.Combine(Application.persistentDataPath, "worlds");
		Debug.Log("Searching for worlds in directory " + path);

		var dir = new DirectoryInfo(path);

		// And return a newly build list of available worlds.
		var ret = new List<WorldDescription>();

		if (!dir.Exists) return ret;

		var wior = dir.GetDirectories()
			.Where((d) => { return getSeed(d) != null; })
			.Select((d) => { return new WorldDescription() { name = d.Name, path=d.FullName, lastAccessTime=d.LastAccessTime, seed=getSeed(d), mode=GetMode(d) }; });

        List<WorldDescription> list = wior.ToList();

        Debug.Log("Found " + list.Count + " worlds");

        foreach (var item in list)
            Debug.Log("Found world " + item.name);
        
        return list;
	}

	public void Delete(string name)
	{
        var path = Path.Combine(Application.persistentDataPath, "worlds");

        // Lets check obvious problems with the world name
        name = SanitizeName(name);

        // an make the full path out of it
        path = Path.Combine(path, name);

		// Encapsulate in new directory info object
		var dir = new DirectoryInfo(path);

		if (!dir.Exists) throw new System.Exception(T.UI("World: [00FF00]{0}[-], not found.", name));

        var defaultWorldName = PlayerPrefs.GetString("DefaultWorld");
        if (defaultWorldName == name)
        {
            Debug.Log("Deleted default world with name: " + PlayerPrefs.GetString("DefaultWorld"));
            // remove default world
            PlayerPrefs.DeleteKey("DefaultWorld");
        }
        dir.Delete(true);
	}
}
