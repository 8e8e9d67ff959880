/*
 * Shows an item's icon, tint and count, and passes the item and color to the info panel when
 * clicked.
 */
using UnityEngine;


public class QuestItemDisplay : MonoBehaviour
{
	public RecipeItemDescription info;
	public InvGameItem item;
	public Color color;
	public UISprite icon;
	public UILabel count;

	public void Activate ()
	{
		this.icon.atlas = this.item.iconAtlas;
		this.icon.spriteName = this.item.iconName;
		this.icon.color = this.color;
		// A count of zero or less shows no text, while 3 shows "x 3".
		this.count.text = ((this.item.count <= 0) ? string.Empty : ("x " + this.item.count));
	}

	private void OnItemClick ()
	{
		this.info.Initialize(this.item, this.color, null);
	}
}
