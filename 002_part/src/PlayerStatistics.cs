/*
 * Shows the player's level, experience progress and days passed. The display refreshes when
 * enabled and on each LvlUpAction until disabled.
 */
using UnityEngine;

public class PlayerStatistics : MonoBehaviour
{
    public Experience experience;
    public DayTimeManager time;

    public UILabel currentLevel;
    public UILabel experienceStats;
    public UILabel daysPassed;

    public void OnEnable()
    {
        experience.LvlUpAction += CollectStats;
        CollectStats();
    }

    public void OnDisable()
    {
        experience.LvlUpAction -= CollectStats;
    }

    public void CollectStats()
    {
        // The level is shown one-based.
        currentLevel.text = (experience.curLvl + 1).ToString();
        experienceStats.text = experience.curExp + " / " + experience.maxExp;
        daysPassed.text = time.daysPassed.ToString();
    }
}
