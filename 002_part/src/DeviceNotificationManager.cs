/*
 * Manages local notifications for furnace and cauldron crafting in saved worlds. On wake or resume
 * it cancels every pending notification. On destroy or pause it reschedules one notification per
 * world and type from due times stored in PlayerPrefs. Both paths do nothing when the worlds save
 * folder does not exist.
 */
using UnityEngine;
using System.IO;

public class DeviceNotificationManager : MonoBehaviour
{
	void Awake()
	{
		string savePath = System.IO.Path.Combine( Application.persistentDataPath, "worlds" );
		if (!System.IO.Directory.Exists( savePath ))
		{
			return;
		}
		SA_Singleton<UM_NotificationController>.instance.CancelAllLocalNotifications();
	}

    void OnDestroy()
    {
		string savePath = System.IO.Path.Combine( Application.persistentDataPath, "worlds" );
		System.DateTime now = System.DateTime.Now;
		if (!System.IO.Directory.Exists( savePath ))
		{
			return;
		}
		
		string[] worlds = System.IO.Directory.GetDirectories( savePath );
		foreach (string world in worlds)
		{
			// The world folder's name is used as the PlayerPrefs key prefix.
			string subdir = Path.GetFileName( world );
            AddNotification(subdir, "Furnace");
            AddNotification(subdir, "Cauldron");
		}
    }

	/// <summary>
	/// Pausing and resuming reuse the destroy and wake logic, so notifications exist only while the
	/// app is in the background.
	/// </summary>
	void OnApplicationPause( bool paused )
	{
		if (paused)
		{
			OnDestroy();
		}
		else
		{
			Awake();
		}
	}

    void AddNotification( string subdir, string type)
    {
        // The key is the world name followed by the type. The stored value is a date-time string
        // giving when crafting finishes.
        string stamp = PlayerPrefs.GetString( subdir+type, string.Empty );
        if (!string.IsNullOrEmpty( stamp ))
        {
            System.DateTime dueTime;
            // A stamp that cannot be parsed becomes MinValue, so it counts as past due and its key
            // is deleted.
            if (!System.DateTime.TryParse( stamp, out dueTime ))
                dueTime = System.DateTime.MinValue;
            if (dueTime > System.DateTime.Now)
            {
                // The delay is given in whole seconds. For example, a due time 90.7 seconds ahead
                // schedules the notification after 90 seconds.
                System.TimeSpan span = dueTime - System.DateTime.Now;
				Debug.Log("NOTIFICATION: Add "+subdir+type);
                int notificationId = SA_Singleton<UM_NotificationController>.instance.ScheduleLocalNotification("Block Story", type+" crafting complete in "+subdir+"!", (int)span.TotalSeconds);
            }
            else
            {
                // Past-due or empty entries are removed so they are not checked again.
                PlayerPrefs.DeleteKey(subdir+type);
            }
        }
        else
        {
            PlayerPrefs.DeleteKey(subdir+type);
        }
    }
}
