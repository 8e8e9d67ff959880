// Stand-in of Stan's Assets' UM_NotificationController (Ultimate Mobile): keeps the scheduled local notifications; the device shows none.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UM_NotificationController : SA_Singleton<UM_NotificationController>
{
	/// <summary>A notification due at a time.</summary>
	public class Notification
	{
		public int id;
		public string title, message;
		public DateTime due;
	}

	int lastId;
	/// <summary>The notifications scheduled and not cancelled.</summary>
	public readonly List<Notification> scheduled = new List<Notification>();

	/// <summary>Schedules a notification seconds from now and returns its id.</summary>
	public int ScheduleLocalNotification(string title, string message, int seconds)
	{
		Notification n = new Notification { id = ++lastId, title = title, message = message, due = DateTime.Now.AddSeconds(seconds) };
		scheduled.Add(n);
		Debug.Log("UM_NotificationController: notification " + n.id + " \"" + title + "\": " + message + " at " + n.due);
		return n.id;
	}

	public void CancelAllLocalNotifications()
	{
		scheduled.Clear();
	}
}
