/*
 * Builds the player-based achievement option: a level goal when one is set. Anything else logs a
 * warning and returns null.
 */
using UnityEngine;
public class AchievePlayer
{
	public static AchieveOption Create( AchieveXml.Player playerXml, Achievement achieve )
	{
		if (playerXml.level > 0)
		{
			return new AchieveLevel( playerXml, achieve );
		}

		Debug.LogWarning("ACHIEVE PLAYER: Invalid player type");
		return null;
	}
}
