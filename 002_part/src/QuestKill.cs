/*
 * Quest action that counts kills of one mob type. The enemy name is parsed to a MOBTypes value and
 * kept as a byte. Start restores the saved count and listens for kill events only while the goal
 * is unmet. Each matching kill increments the count, saves it and posts progress. Activate
 * unsubscribes and, when reset is set, zeroes the saved count.
 */
using Blocksters.Terrain.chunk;

using UnityEngine;

public class QuestKill : QuestOptionAction {
    private byte mobID;
    private int count;
    private int killed;

    public QuestKill(QuestXml.Kill killXml, Quest quest) : base(killXml, quest) {
        mobID = (byte)Helper.ParseEnum<MOBTypes>(killXml.enemy);
        count = killXml.count;
    }

    public override void Start() {
        killed = CharPrefs.Current().GetInt(PrefsKey(quest.title, quest.StepID, mobID), 0);

        MasterDatabase database = MasterDatabase.instance;
        database.OnKilledEvent -= OnKilled;
        // Once the saved count already meets the goal, no handler is attached.
        if(killed < count) {
            database.OnKilledEvent += OnKilled;
        }
    }

    /// <summary>
    /// Also writes zero back to the prefs, so the next Start begins from nothing.
    /// </summary>
    public override void Restart() {
        killed = 0;
        CharPrefs.Current().SetInt(PrefsKey(quest.title, quest.StepID, mobID), killed);
    }

    public static string PrefsKey(string title, string step, byte mobID) {
        // The key holds the numeric mob id, not its name.
        return "Quest: " + title + " " + step + " kill " + mobID;
    }

    public static string GetDesc(byte mobID, int killed, int count) {
        return T.Quests(killed < count ? "Kill {0}: [FF0000]{1}/{2}[-]" : "Kill {0}: [00FF00]{1}/{2}[-]",
                        T.Mobs(((MOBTypes)mobID).ToString()),
                        killed,
                        count);
    }

    public override bool Verify() {
        return ignore || !(killed < count);
    }

    public override void Activate() {
        MasterDatabase.instance.OnKilledEvent -= OnKilled;
        if(reset) {
            Restart();
        }
    }

    public void OnKilled(byte mob, InvBaseItem hitBy) {
        // Kills past the goal are ignored, so the stored count never exceeds count.
        if(killed < count && mobID == mob) {
            killed++;
            CharPrefs.Current().SetInt(PrefsKey(quest.title, quest.StepID, mobID), killed);
            Notify.Notification(GetDesc(mobID, killed, count), Color.white, 2f);
        }
    }
}
