/*
 * A platform service that keeps achievements (AchievementHandlerFactory chooses one).
 */
public interface IAchievementHandler
{
	event System.Action OnLoadSuccessful;
	event System.Action OnLoadFailed;
	event System.Action OnSaveSuccessful;
	event System.Action OnSaveFailed;

	bool Init();
	bool Load();
	bool Save();
	bool UnlockAchievement(Achievement achievement);
	bool IsAchievementUnlocked(Achievement achievement);
}
