/*
 * Routes purchases through the one instance set in Start: Purchase stores the success and failure
 * callbacks and opens the buy window, and OnBack closes the window and reports failure.
 */
using UnityEngine;
using System;

public class IAP : MonoBehaviour {
	private static IAP instance;
	public UIButtonTween tapjoyBuyWindow;
	public UIButtonTween tapjoyCloseWindow;
	public UILabel tapjoyNameLabel;
	public UISprite tapjoyIcon;
	public UILabel tapjoyPriceLabel;
	public UIButton buyButton;
	public UIButton backButton;

	private Action success;
	private Action failure;

	private void Start()
	{
		instance = this;
	}

	private void InstancePurchase(string sku, Action success, Action failure)
	{
		this.success = success;
		this.failure = failure;

		//STUB
		tapjoyBuyWindow.OnClick();

	}

	public void OnBuy()
	{

	}

	public void OnBack()
	{
		tapjoyCloseWindow.OnClick();
		success = null;
		// Failure is cleared before it runs, so it fires at most once.
		if(failure != null) { var temp = failure; failure = null; temp(); }
	}

	public static void Purchase(string sku, Action success, Action failure)
	{
		instance.InstancePurchase(sku, success, failure);
	}
}
