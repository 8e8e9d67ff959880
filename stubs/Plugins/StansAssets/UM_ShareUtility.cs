// Stand-in of Stan's Assets' UM_ShareUtility (Ultimate Mobile): there is no share sheet here, so a share goes to the log.
using UnityEngine;

public static class UM_ShareUtility
{
	public static void ShareMedia(string caption, string message, Texture2D texture)
	{
		Debug.Log("UM_ShareUtility: share \"" + caption + "\": " + message + (texture != null ? " with a " + texture.width + "x" + texture.height + " image" : ""));
	}
}
