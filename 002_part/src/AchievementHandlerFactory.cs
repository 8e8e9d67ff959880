/*
 * Instantiate returns null, so this factory creates no handler.
 */
using UnityEngine;

#region Achievement Handler
public static class AchievementHandlerFactory
{
	public static IAchievementHandler Instantiate()
	{
		return null;
	}
}
#endregion
