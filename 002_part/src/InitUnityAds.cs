/*
 * Holds two per-platform app id strings; Start does nothing with them.
 */
using UnityEngine;

public class InitUnityAds : MonoBehaviour
{
	public string androidAppId = "ANDROID_APP_ID";
	public string iosAppId = "IOS_APP_ID";

	void Start()
	{
	}
}
