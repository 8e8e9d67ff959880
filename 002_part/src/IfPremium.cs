/*
 * Whether the player owns a premium purchase (a diamond pack or the creative unlock). Activate is
 * called once the purchase is verified; the mark is kept in PlayerPrefs.
 */
using UnityEngine;

public static class IfPremium
{
	const string Key = "Premium";

	public static void Activate()
	{
		PlayerPrefs.SetInt(Key, 1);
		PlayerPrefs.Save();
	}

	public static bool Enabled()
	{
		return PlayerPrefs.GetInt(Key, 0) == 1;
	}
}
