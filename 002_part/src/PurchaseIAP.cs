/*
 * Base for purchase buttons. On enable each looks up its SKU in the billing library, hiding itself
 * when the SKU is unknown and otherwise subscribing its completion handler until disabled;
 * Purchase turns ads off.
 */
using UnityEngine;

public abstract class PurchaseIAP : MonoBehaviour {
	public string sku;
	public UILabel priceLabel;
	public UILabel title;
	public bool checkPiracy;

	protected virtual void OnEnable() {
		PurchasableItem item = Unibiller.GetPurchasableItemById(sku);
		if(item == null) {
			Debug.LogWarning("PURCHASE IAP: invalid item sku: "+sku);
			// Returning here skips the subscription, and removing a handler that was never added
			// in OnDisable has no effect.
			gameObject.SetActive(false);
			return;
		}
		Unibiller.onPurchaseCompleteEvent += OnPurchaseCompleted;
	}

	protected virtual void Purchase() {
		AdManager.displayAds = false;
	}

	protected abstract void OnPurchaseCompleted(PurchaseEvent receipt);

	protected virtual void OnDisable() {
		Unibiller.onPurchaseCompleteEvent -= OnPurchaseCompleted;
	}
}
