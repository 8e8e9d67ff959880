// Stand-in of the Flurry analytics plug-in: the session and its events go to the log.
using UnityEngine;

public class FlurryAnalytics
{
	static FlurryAnalytics instance;

	/// <summary>The one analytics session, started on first use.</summary>
	public static FlurryAnalytics Instance()
	{
		if (instance == null)
		{
			instance = new FlurryAnalytics();
			Debug.Log("Flurry: session started");
		}
		return instance;
	}
}
