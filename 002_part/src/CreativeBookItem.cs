/*
 * An entry of the creative catalogue, CreativeBook's template: ShowItem gives it the item it offers
 * (with no count), shown by its icon and name; a tap puts one of that item in the player's inventory.
 */
using UnityEngine;

public class CreativeBookItem : MonoBehaviour
{
	public UISprite icon;
	public UILabel label;

	InvGameItem item;

	void ShowItem(InvGameItem item)
	{
		this.item = item;
		icon.atlas = item.iconAtlas;
		icon.spriteName = item.iconName;
		icon.color = item.baseItem.isRYB ? Blocksters.Terrain.renderer.RYBUtil.ToColor(item.data) : item.color;
		label.text = item.itemName;
	}

	void OnClick()
	{
		GameObject.FindWithTag("Inventory").GetComponent<InventoryCollector>().Collect(item.name, item.data, item.durability);
	}
}
