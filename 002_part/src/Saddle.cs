/*
 * An item use that mounts creatures. On activation it checks the target's tag. Vehicles are
 * refused outright. Pets, enemies and animals must carry a Mount component, and pets and enemies
 * also face a level or health condition. Any other tag is passed to the base Use behaviour. When
 * the checks pass and nothing is ridden yet, the saddle item is consumed and the target gets an
 * OnMount message. The warning messages are static, so all saddles share them; the first OnEnable
 * creates them.
 */
using UnityEngine;

public class Saddle : Use {
    public InventoryCollector collector;
    public GameObject handTool;
    static Notify.TimedMessage vehicleWarning;
    static Notify.TimedMessage petWarning;
    static Notify.TimedMessage mobWarning;
    static Notify.TimedMessage enemyWarning;

    /// <summary>
    /// Shows the hand tool and lets it react to being enabled. Each warning is built only if it
    /// does not exist yet.
    /// </summary>
    void OnEnable() {
        handTool.SetActiveRecursively(true);
        handTool.SendMessage("Enable", SendMessageOptions.DontRequireReceiver);
        vehicleWarning = vehicleWarning ?? new Notify.TimedMessage(T.UI("Can't mount a vehicle with the Saddle!"), Color.red, 2);
        petWarning = petWarning ?? new Notify.TimedMessage(T.UI("Can't mount this pet until it reaches lvl 30!"), Color.red, 2);
        mobWarning = mobWarning ?? new Notify.TimedMessage(T.UI("Can't mount this creature!"), Color.red, 2);
        enemyWarning = enemyWarning ?? new Notify.TimedMessage(T.UI("Can't mount enemy creature with less than 50% health!"), Color.red, 2);
    }

    void OnDisable() {
        if(handTool != null)
            handTool.SendMessage("Disable", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Falling out of the tag branches without returning means the target passed every check.
    /// </summary>
    protected override void ActivateObject(GameObject go) {
        if(go.CompareTag("Vehicle")) {
            vehicleWarning.Send();
            return;
        } else if(go.CompareTag("Pet")) {
            if(!VerifyMount(go)) {
                return;
            }

            PetExperience exp = go.GetComponent<PetExperience>();
            // Refuses pets whose curLvl is below 29.
            if(exp.curLvl < 29) {
                petWarning.Send();
                return;
            }
        } else if(go.CompareTag("Enemy")) {
            if(!VerifyMount(go)) {
                return;
            }

            Health health = go.GetComponent<Health>();
            if(health == null) {
                return;
            }

            // Remaining health as a percentage. An enemy can be mounted only at 50 or below.
            float pct = 100.0f * (health.curHealth / health.maxHealth);
            if(pct > 50.0f) {
                enemyWarning.Send();
                return;
            }
        } else if(go.CompareTag("Animal")) {
            if(!VerifyMount(go)) {
                return;
            }
        } else {
            base.ActivateObject(go);
            return;
        }
        // If something is already ridden, the saddle is not consumed and no mount is attempted.
        if(!PlayerMounted.isMounted) {
            if(collector != null) {
                collector.Consume(); // Consume this item.
            }
            Notify.Notification(T.UI("Сreature mounted"), Color.green, 2);
            go.SendMessage("OnMount", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Sends the generic warning and refuses when the object has no Mount component.
    /// </summary>
    private bool VerifyMount(GameObject go) {
        if(go.GetComponent<Mount>() == null) {
            mobWarning.Send();
            return false;
        }
        return true;
    }
}
