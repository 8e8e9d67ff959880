// The Menu scene's services at the start: logging (the engine's log to the console, the block table, a lifecycle
// trace), profiling, the Play Games sign-in, analytics, Steam (none here) and the title screen's QR hint.
using UnityEngine;

public static partial class MenuScene
{
	static partial void BuildServices(GameObject menu)
	{
		GameObject debug = new GameObject("Debug");
		debug.AddComponent<ConfigureLog4net>();
		debug.AddComponent<BlockLogger>();
		debug.AddComponent<DebugGameObject>();
		debug.AddComponent<ProfilerConfigurer>();
		debug.AddComponent<MemoryProfiler>();

		new GameObject("Google Play Services").AddComponent<GooglePlayServicesManager>();
		new GameObject("Flurry").AddComponent<FlurryAnalyticsListener>();
		GameObject steam = new GameObject("Steam");
		// SteamManager is internal to the game's assembly: added by its name, as the scene file holds it.
		steam.AddComponent(typeof(SteamIAP).Assembly.GetType("SteamManager"));
		steam.AddComponent<SteamIAP>();

		// The QR hint of the title screen shows with the MOGA controller's hint, where the device allows it.
		SplashScreen splash = menu.GetComponentInChildren<SplashScreen>();
		var qr = splash.QRBG.AddComponent<ShowQRControl>();
		qr.QRbg = splash.QRBG;
		qr.mMoga = Child(splash.titleScreen, "MOGA");
	}
}
