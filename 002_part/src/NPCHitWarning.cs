/*
 * Shows a warning the first time the player targets an NPC and stores that in character prefs. It
 * returns false only on that first NPC attempt and true in every other case.
 */
using UnityEngine;

public class NPCHitWarning : MonoBehaviour {

    static bool playerWarned = false;

    public static bool WarnPlayer(GameObject go) {
        playerWarned = CharPrefs.Current().GetInt("NPCAttacked", 0) == 0 ? false : true;
        if (!playerWarned && go.CompareTag("NPC")) {
            playerWarned = true;
            Notify.Notification(T.UI("You are trying to attack an NPC!!!"), Color.red, 2);
            CharPrefs.Current().SetInt("NPCAttacked", playerWarned ? 1 : 0);
            return false;
        } else
            return true;
    }
}
