/*
 * The piracy flag. A purchase whose receipt fails its check marks the install as pirated; the mark
 * is kept in PlayerPrefs and is never cleared, so it stays in force after a restart.
 */
using UnityEngine;

public static class P
{
	const string Key = "Pirate";

	public static void SetPirate()
	{
		PlayerPrefs.SetInt(Key, 1);
		PlayerPrefs.Save();
	}

	public static bool IsPirate()
	{
		return PlayerPrefs.GetInt(Key, 0) == 1;
	}
}
