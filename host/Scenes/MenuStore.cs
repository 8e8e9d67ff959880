// The Menu scene's store: billing with its product list, and beside the new world's modes the button that buys
// Creative mode through it (billing answers unpaid, so the purchase never completes).
using System.Collections.Generic;
using UnityEngine;

public static partial class MenuScene
{
	static partial void BuildStore(GameObject menu)
	{
		var billing = Child(menu, "Billing");
		billing.AddComponent<InitUnibiller>();
		billing.AddComponent<IAPInventory>().managedSKUReference = new List<IAPInventory.Reference> {
			new IAPInventory.Reference { type = IAPInventory.ManagedType.Creative, sku = "creative" } };
		Transform modes = menu.transform.Find("NewWorld/Mode");
		var creative = Button(modes.gameObject, "Buy Creative", "Buy Creative", null, "Purchase").AddComponent<PurchaseService>();
		creative.skuType = IAPInventory.ManagedType.Creative;
		creative.creativeButton = modes.Find("Creative").gameObject;
		creative.priceLabel = Label(creative.gameObject, "Price", "¥18");
	}
}
