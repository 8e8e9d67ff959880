/*
 * Whenever equipment changes, builds a Block from the weapon-slot item's name and data and
 * broadcasts it to the hand tool as the selected block.
 */
using Blocksters.Terrain.chunk;

using UnityEngine;

public class BlockPlacer : Placer
{
    protected override void ItemEquipped(ItemSlot obj)
    {
        var item = equipment.GetItem(InvBaseItem.Slot.Weapon);
        if (item != null && handTool != null)
        {
            var selectedBlock = new Block(BlockTypes.GetByName(item.baseItem.name), item.data);
            handTool.BroadcastMessage("SelectBlock", selectedBlock, SendMessageOptions.DontRequireReceiver);
        }
    }
}
