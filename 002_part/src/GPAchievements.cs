/*
 * Links achievements to the platform Social API once Google Play services report that they are
 * initialized. Load requests achievements asynchronously and raises the success or failed event
 * from the callback. Save always reports success, while unlock and unlocked queries always report
 * false.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
public class GPAchievements : IAchievementHandler
{
	public event System.Action OnLoadSuccessful;
	public event System.Action OnLoadFailed;
	public event System.Action OnSaveSuccessful;
	public event System.Action OnSaveFailed;

	public bool Init()
	{
		Debug.Log("GP ACHIEVE: Init "+GooglePlayServicesManager.initialized);
		if (!GooglePlayServicesManager.initialized)
		{
			return false;
		}

		return true;
	}

	public bool Load()
	{
		Debug.Log("GP ACHIEVE: Load");
		// The callback runs later, so the true returned below only means that the request was
		// made.
		Social.LoadAchievements( (IAchievement[] achievements) =>
		{
			string list = string.Empty;
			// A null or empty result raises OnLoadFailed, and the loaded list is logged either
			// way.
			if (achievements != null && achievements.Length > 0)
			{
				if (OnLoadSuccessful != null)
				{
					OnLoadSuccessful();
				}
				
				foreach (IAchievement i in achievements)
				{
					list += i.id +" "+ i.percentCompleted +" "+ i.completed +" "+ i.lastReportedDate+"\n";
				}
			}
			else if (OnLoadFailed != null)
			{
				OnLoadFailed();
			}

			Debug.Log("GP ACHIEVE: Achievements\n"+list);
		});

		return true;
	}

	public bool Save()
	{
		return true;
	}

	public bool UnlockAchievement( Achievement achievement )
	{
		Debug.LogWarning("GP ACHIEVE: Unlock "+achievement.title);
		return false;
	}

	public bool IsAchievementUnlocked( Achievement achievement )
	{
		return false;
	}
}
