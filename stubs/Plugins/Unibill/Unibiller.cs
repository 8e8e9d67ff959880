// Stand-in of the Unibill billing plug-in. Its items on sale are the product list it is configured with,
// Resources/unibillInventory.json ({"item id": price, ...}); no store can be reached here to pay, so billing answers
// unpaid and no purchase ever completes.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public enum UnibillState
{
	SUCCESS,
	SUCCESS_WITH_ERRORS,
	CRITICAL_ERROR
}

/// <summary>An item on sale in the store.</summary>
public class PurchasableItem
{
	public string Id { get; private set; }
	public decimal priceInLocalCurrency { get; private set; }

	public PurchasableItem(string id, decimal priceInLocalCurrency)
	{
		Id = id;
		this.priceInLocalCurrency = priceInLocalCurrency;
	}
}

/// <summary>A completed purchase with the store's receipt.</summary>
public class PurchaseEvent
{
	public PurchasableItem PurchasedItem { get; private set; }
	public string Receipt { get; private set; }

	public PurchaseEvent(PurchasableItem purchasedItem, string receipt)
	{
		PurchasedItem = purchasedItem;
		Receipt = receipt;
	}
}

public static class Unibiller
{
	/// <summary>Raised once Initialise has reached, or failed to reach, the store.</summary>
	public static event Action<UnibillState> onBillerReady;
	/// <summary>Raised when a purchase completes: never, as no store is there.</summary>
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

	static readonly Dictionary<string, PurchasableItem> items = new Dictionary<string, PurchasableItem>();

	/// <summary>Reads the product list; the store to pay it is never reached, so the biller is ready with errors.</summary>
	public static void Initialise(IList<PurchasableItem> runtimeProducts)
	{
		items.Clear();
		var inventory = UnityEngine.Resources.Load("unibillInventory") as UnityEngine.TextAsset;
		if (inventory != null)
			foreach (var product in JObject.Parse(inventory.text))
				items[product.Key] = new PurchasableItem(product.Key, product.Value.Value<decimal>());
		UnityEngine.Debug.LogWarning("Unibill: " + items.Count + " items on sale; no billing service is available, so nothing can be paid");
		if (onBillerReady != null)
			onBillerReady(UnibillState.SUCCESS_WITH_ERRORS);
	}

	/// <summary>The item on sale under id, or null.</summary>
	public static PurchasableItem GetPurchasableItemById(string id)
	{
		PurchasableItem item;
		return id != null && items.TryGetValue(id, out item) ? item : null;
	}
}
