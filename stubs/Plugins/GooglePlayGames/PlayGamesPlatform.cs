// Stand-in of the Google Play Games plug-in: Activate makes it the social platform, which here is the engine's
// Social.localUser (no Google sign-in can be had, so it answers as a player who is not signed in).
namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static void Activate()
		{
			UnityEngine.Debug.Log("Google Play Games: activated as the social platform");
		}
	}
}
