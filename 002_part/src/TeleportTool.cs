using Blocksters.Terrain;

using UnityEngine;

/// <summary>
/// Teleport staff that, when used, lists the player's beds and teleports to the chosen one if there
/// is enough mana. A successful teleport deducts needMana and consumes one unit of the item. The
/// use button and staff model are shown or hidden with this component's enabled state.
/// </summary>
public class TeleportTool : MonoBehaviour
{
    public TeleportEffect teleport;
    public float needMana;
    public InventoryCollector inventoryCollector;
    public InvEquipment equipment;
    public CharacterAttributeScaled mana;
    public GameObject useButton;
    public Inventory inventory;

    public GameObject staffObj;

    public void UseButton()
    {
        // Ignored while a teleport sequence is still running.
        if (!teleport.isActive)
        {
            ShowList();
        }
    }

    /// <summary>
    /// WorldTeleportTool overrides this to list worlds instead.
    /// </summary>
    protected virtual void ShowList()
    {
        inventory.ShowBedList();
    }

    public void TeleportToBed(Bed bed)
    {
        // Returns the inventory to game mode before the mana check, so the list closes on either
        // outcome.
        inventory.GameMode();
        if (mana.value >= needMana)
        {
            teleport.Activate(bed);
            mana.value -= needMana;
            inventoryCollector.Consume();
            Debug.Log("Teleporting to bed " + bed.name);
        }
        else
        {
            Notify.Notification(T.UI("Not enough Mana..."), Color.red, 2);
        }
    }

    private void OnEnable()
    {
        if (useButton != null)
        {
            useButton.SetActive(true);
        }
        if (staffObj != null)
        {
            staffObj.SetActiveRecursively(true);
            staffObj.SendMessage("Enable", SendMessageOptions.DontRequireReceiver);
        }
    }

    private void OnDisable()
    {
        if (useButton != null)
        {
            useButton.SetActive(false);
        }

        if (staffObj != null)
        {
            staffObj.SendMessage("Disable", SendMessageOptions.DontRequireReceiver);
        }
    }
}
