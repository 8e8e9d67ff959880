/*
 * Leaving the app (OnApplicationPause true) makes DeviceNotificationManager schedule a notice for
 * each crafting time in PlayerPrefs that is still ahead. It also deletes the key of one already
 * passed. Coming back (false) empties the schedule.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class NotificationTests : EngineTest
{
	[Fact]
	public void LeavingSchedulesPendingCraftingAndComingBackCancelsThem()
	{
		Directory.CreateDirectory(Path.Combine(dataFolder, "worlds", "Castle"));
		PlayerPrefs.SetString("CastleFurnace", DateTime.Now.AddMinutes(10).ToString());
		PlayerPrefs.SetString("CastleCauldron", DateTime.Now.AddMinutes(-10).ToString());

		GameObject manager = new GameObject("Notifications");
		manager.AddComponent<DeviceNotificationManager>();
		manager.SendMessage("OnApplicationPause", true);

		var scheduled = SA_Singleton<UM_NotificationController>.instance.scheduled;
		Assert.Single(scheduled);
		Assert.Equal("Furnace crafting complete in Castle!", scheduled[0].message);
		// The window of 9.9 to 10 minutes allows for the time spent since the key was written.
		Assert.InRange((scheduled[0].due - DateTime.Now).TotalMinutes, 9.9, 10.0);
		Assert.False(PlayerPrefs.HasKey("CastleCauldron"));

		manager.SendMessage("OnApplicationPause", false);
		Assert.Empty(scheduled);
	}
}
