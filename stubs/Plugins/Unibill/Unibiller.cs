// Stand-in of the Unibill billing plug-in: no store can be reached here, so billing answers unpaid and no purchase ever completes.
using System;
using System.Collections.Generic;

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

	/// <summary>Connects to the store: there is none, so the biller is ready with a critical error and sells nothing.</summary>
	public static void Initialise(IList<PurchasableItem> runtimeProducts)
	{
		UnityEngine.Debug.LogWarning("Unibill: no billing service is available; nothing can be bought");
		if (onBillerReady != null)
			onBillerReady(UnibillState.CRITICAL_ERROR);
	}

	/// <summary>The item on sale under id, or null: no store, no items.</summary>
	public static PurchasableItem GetPurchasableItemById(string id)
	{
		return null;
	}
}
