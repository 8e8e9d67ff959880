/*
 * Keeps per-character preferences in a string-keyed dictionary saved as JSON in a .chr file under
 * the persistent data folder, with one current instance held statically. Current lazily loads
 * "Default", while Load and Create replace the current instance. Every key gets a world-mode
 * suffix first, so survival, creative and hardcore values stay apart. Getters fall back to a
 * matching PlayerPrefs key, move it into the dictionary and save at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BlockStory.MiniJSON;
using UnityEngine;
using Blocksters.Terrain.chunk;
public sealed class CharPrefs
{
    static CharPrefs prefs=null;
    public static CharPrefs Current()
    {
        // Until Load or Create runs, the first call builds the "Default" character, reading its
        // file if one exists.
        if (prefs == null)
            prefs = new CharPrefs("Default");
        return prefs;
    }

    public static void Load(string charName)
    {
        prefs = new CharPrefs(charName);
    }
    public static void Create(string charName)
    {
        // Create refuses an existing file, so it never overwrites a saved character, whereas Load
        // starts with empty values when the file is missing.
        if (File.Exists(GetCharPath(charName)))
        {
            throw new Exception(T.UI("Character: [FF0000]{0}[-], already exists!", charName));
        }
        prefs = new CharPrefs(charName);
        prefs.Save();
    }

    static string GetCharPath(string charName)
    {
        string folderPath = Path.Combine(Application.persistentDataPath, "characters");
        return Path.Combine(folderPath, charName + ".chr");
    }

    public static void DeleteCharacter(string charName)
    {
        File.Delete(GetCharPath(charName));
    }

    public static IEnumerable<string> GetCharacters()
    {
        string folderPath = Path.Combine(Application.persistentDataPath, "characters");
        // With no characters folder yet, an empty list is returned instead of letting
        // Directory.GetFiles throw.
        if (!Directory.Exists(folderPath))
            return new List<string>();
        string[] chars = Directory.GetFiles(folderPath, "*.chr");
        return chars.Select((c) =>
        {
            return Path.GetFileNameWithoutExtension(c);
        });
    }
   
    static Func<string, string> qq = null;

    Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.Ordinal);
    string charName;
    CharPrefs(string charName)
    {
        this.charName = charName;

        var savePath = GetCharPath(charName);
        Debug.Log("Loading profile " + savePath);
        if (File.Exists(savePath))
        {
            var text = File.ReadAllText(savePath);
            values = (Dictionary<string, object>)Json.Deserialize(text);
        }
    }

    public void Save()
    {
        var savePath = GetCharPath(charName);
        var dir = Path.GetDirectoryName(savePath);
        Directory.CreateDirectory(dir);

        var filePath = GetCharPath(charName);
        var tmpPath = filePath + ".tmp";
        try
        {
            // Writing to a .tmp file first leaves the existing .chr untouched if the write fails,
            // and File.Replace keeps the previous copy as .bak.
            File.WriteAllText(tmpPath, Json.Serialize(values));
            if (File.Exists(filePath))
                File.Replace(tmpPath, filePath, filePath + ".bak");
            else
                File.Move(tmpPath, filePath);
        }
        catch (Exception e)
        {
            // Failures are logged and reported but not rethrown, so callers cannot tell that the
            // save failed.
            Debug.LogException(e);
            Analytics.LogError("Failed to save character", e.ToString(), this.GetType().Name);
        }
    }
    /// <summary>
    /// Example: "health" stays "health" in Survival, becomes "health_creative" in Creative and
    /// "health_hardcore" in Hardcore, and any other mode leaves it unchanged.
    /// </summary>
    string KeyMode(string key)
    {
        switch (TerrainLoader.Mode)
        {
            case WorldMode.Survival:
                return key;
            case WorldMode.Creative:
                return key + "_creative";
            case WorldMode.Hardcore:
                return key + "_hardcore";
        }
        return key;
    }
    public void SetInt(string key, int value)
    {
        key = KeyMode(key);
        values[key] = value;
    }

    public int GetInt(string key, int defaultValue)
    {
        key = KeyMode(key);
        object val;
        // A stored long, as the file parser may produce, is narrowed to int, a boxed int from
        // SetInt unboxes directly, and any other stored type throws InvalidCastException.
        if (values.TryGetValue(key, out val))
            if (val.GetType() == typeof(long))
            {
                long longVal = (long)val;
                return (int)longVal;
            }
            else
                return (int)val;
        // A value found only in PlayerPrefs under the suffixed key is copied into this file,
        // deleted from PlayerPrefs and saved immediately.
        if (PlayerPrefs.HasKey(key))
        {
            var retVal = PlayerPrefs.GetInt(key);
            values[key] = retVal;
            PlayerPrefs.DeleteKey(key);
            Save();
            return retVal;
        }
        return defaultValue;
    }
    public int GetInt(string key)
    {
        return GetInt(key, 0);
    }

    // Sets the float value of preference identified by /key/.
    public void SetFloat(string key, float value)
    {
        key = KeyMode(key);
        values[key] = value;
    }

    // Returns the float value corresponding to key in the preference file if it exists.
    public float GetFloat(string key, float defaultValue)
    {
        key = KeyMode(key);
        object val;
        if (values.TryGetValue(key, out val))
        {
            // A stored null is only logged, and the lookup then falls through to PlayerPrefs and
            // the default.
            if (val == null)
            {
                Debug.Log("null for key " + key);
            }
            else
            {
                // Doubles are narrowed directly, and any other stored type, such as a whole
                // number, goes through Convert.ToSingle.
                if (val.GetType() == typeof(double))
                {
                    double dblVal = (double)val;
                    return (float)dblVal;
                }
                return Convert.ToSingle(val);
            }
        }
        if (PlayerPrefs.HasKey(key))
        {
            var retVal = PlayerPrefs.GetFloat(key);
            values[key] = retVal;
            PlayerPrefs.DeleteKey(key);
            Save();
            return retVal;
        }
        return defaultValue;
    }
    public float GetFloat(string key)
    {
        return GetFloat(key, 0.0f);
    }

    // Sets the string value of the preference identified by /key/.
    public void SetString(string key, string value)
    {
        key = KeyMode(key);
        values[key] = value;
    }

    // Returns the string value corresponding to key in the preference file if it exists.
    public string GetString(string key, string defaultValue)
    {
        key = KeyMode(key);
        object val;
        // The cast throws if the stored value is not a string, and a stored null returns null.
        if (values.TryGetValue(key, out val))
            return (string)val;
        if (PlayerPrefs.HasKey(key))
        {
            var retVal = PlayerPrefs.GetString(key);
            values[key] = retVal;
            PlayerPrefs.DeleteKey(key);
            Save();
            return retVal;
        }
        return defaultValue;
    }
    public string GetString(string key)
    {
        string defaultValue = string.Empty;
        return GetString(key, defaultValue);
    }
    

    // Returns true if key exists in the preferences.
    public bool HasKey(string key)
    {
        key = KeyMode(key);
        // Also true for a key held only in PlayerPrefs, which the getters would migrate on read.
        return values.ContainsKey(key) || PlayerPrefs.HasKey(key);
    }

    // Removes key and its corresponding value from the preferences.
    public void DeleteKey(string key)
    {
        // Removes the key from both stores but does not save, so the file keeps it until the next
        // Save.
        key = KeyMode(key);
        values.Remove(key);
        PlayerPrefs.DeleteKey(key);
    }

    // Removes all keys and values of the current world mode from the preferences.
    public void Reset()
    {
        // The loop runs over a copy because removing from the dictionary while enumerating it
        // would throw.
        var current=new Dictionary<string, object>(values);
        var mode = TerrainLoader.Mode;
        foreach (var key in current)
        {
            if (mode == WorldMode.Creative && key.Key.EndsWith("_creative"))
                values.Remove(key.Key);
            if (mode == WorldMode.Hardcore && key.Key.EndsWith("_hardcore"))
                values.Remove(key.Key);
            // Survival owns every key without a creative or hardcore suffix, so it clears exactly
            // those.
            if (mode == WorldMode.Survival 
                && !key.Key.EndsWith("_hardcore")
                && !key.Key.EndsWith("_creative"))
                values.Remove(key.Key);
        }
        Save();
    }
}
