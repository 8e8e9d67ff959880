using UnityEngine;

public class RecipeItemDescription : MonoBehaviour
{
	public InventoryCollector collector;
	public GameObject panel;
	public UISlicedSprite itemIcon;
    public UILabel itemName;
    public UILabel itemDescription;
    public UILabel itemCost;
    public GameObject purchaseButton;
    
    InvGameItem item;
	NumberExperiment number;
    int cost;

    public void Initialize(string name, string description)
    {
        this.panel.SetActive(true);
        this.itemIcon.atlas = null;
        this.itemIcon.spriteName = null;
        this.itemName.text = name;
        this.itemDescription.text = description;
        this.itemIcon.color = Color.white;
        this.purchaseButton.SetActive(false);
    }

    public void Initialize(InvGameItem item, Color itemColor, NumberExperiment number = null)
    {
        if (item.name == "Diamond") return;
        this.panel.SetActive(true);
        this.itemIcon.atlas = item.iconAtlas;
        this.itemIcon.spriteName = item.iconName;
        this.itemName.text = item.itemName;
        this.itemDescription.text = item.itemDesc;
        this.itemIcon.color = itemColor;
		
		this.item = item;
		this.number = number;
		
        this.cost = (number != null ? (int)number.Value : item.price) * item.stackCount;
        if (this.cost > 0)
        {
            this.itemCost.text = cost.ToString();
            this.purchaseButton.SetActive (true);
        }
        else
        {
            this.purchaseButton.SetActive (false);
        }
    }

    public void Close()
    {
        this.panel.SetActive(false);
    }

    void Purchase ()
    {
        Purchase(this.item, this.collector, this.cost, this.number);
    }
    
    public static void Purchase (InvGameItem item, InventoryCollector collector, int cost, NumberExperiment number)
    {
        if (DiamondManager.value >= cost)
        {
			if (collector.Collect(item.name, item.data, item.count))
			{
				DiamondManager.Spend(cost);
				#if !UNITY_ANDROID
				if (!NGUITools.mute)
					NGUITools.PlaySound(GameObject.FindWithTag ("PurchaseSounds").GetComponent<AudioSource>().clip);
				#endif
				Notify.Notification (T.UI("Purchase successful!"), Color.green);
				if (number != null && number.Variant != null)
					number.Variant.TrackGoal ("Purchased", cost);
			}
			else
			{
				Notify.Notification (T.UI("Not enough room in inventory."), Color.red);
			}
        }
        else
        {
            GameObject.FindWithTag ("Settings").SendMessage ("ShowMoreDiamond");
        }
    }
} 
