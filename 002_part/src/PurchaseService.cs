using UnityEngine;

public class PurchaseService : PurchaseIAP
{
	public IAPInventory.ManagedType skuType;
    public GameObject creativeButton;

    protected override void OnEnable()
    {
		// find the proper sku for this inventory item (iOS or Android)
		if(IAPInventory.instance != null)
			sku = IAPInventory.instance[skuType];

		base.OnEnable ();
    }

    protected override void Purchase()
    {
        Analytics.LogEvent("Initiate creative purchase", new string[]{"sku:" + sku});
        base.Purchase();
    }

    protected override void OnPurchaseCompleted(PurchaseEvent receipt)
    {
        if(receipt.PurchasedItem.Id != sku)
            return;//Purchaised item is not of type this script is added to

        Analytics.LogEvent("Purchase Creative", new string[]{
            "id:" + receipt.PurchasedItem.Id,
            "price:" + receipt.PurchasedItem.priceInLocalCurrency
        });

        // enable creative button
        creativeButton.SetActive(true);

        // disable all selections
        UICheckbox[] checkboxes = transform.parent.GetComponentsInChildren<UICheckbox>();
        foreach(var checkbox in checkboxes)
            checkbox.isChecked = false;

        // mark creative checkbox 
        creativeButton.GetComponent<UICheckbox>().isChecked = true;

        // hide the purchase button
        gameObject.SetActive(false);
        
        // update the table holding creative buttons
        transform.parent.GetComponent<UITable>().Reposition();

        var showAds = GameObject.FindGameObjectWithTag ("ShowAds");
        int price = (int)(receipt.PurchasedItem.priceInLocalCurrency * 100);
        if (showAds != null)
            showAds.GetComponent<ABTestingVariant>().TrackGoal("Cash", price);

        // show that the user is no longer advertised to
        IfPremium.Activate();
    }
}
