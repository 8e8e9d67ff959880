using Blocksters.Terrain;
using UnityEngine;

/// <summary>
/// Same flow as TeleportTool, but it lists worlds and loads the chosen world through the world
/// version of the teleport effect.
/// </summary>
public class WorldTeleportTool : TeleportTool
{
    protected override void ShowList()
    {
        inventory.ShowWorldList();
    }

    /// <summary>
    /// Applies the same mana check and costs as TeleportToBed.
    /// </summary>
    public void TeleportTo(string world)
    {
        inventory.GameMode();
        if (mana.value >= needMana)
        {
            teleport.Activate(world);
            mana.value -= needMana;
            inventoryCollector.Consume();
			Debug.Log("Teleporting to world " + world);
        }
        else
        {
            Notify.Notification(T.UI("Not enough Mana..."), Color.red, 2);
        }
    }
}
