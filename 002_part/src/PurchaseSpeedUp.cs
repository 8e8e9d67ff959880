/*
 * Offers to skip a running timer for diamonds. While enabled, it recalculates a cost each frame
 * from the minutes left, and buying spends the diamonds, raises OnPurchase and disables the
 * component. Enabling and disabling swap the button, speed-up visuals, timer and cost label on or
 * off, so enabled acts as the offer's on/off switch.
 */
using UnityEngine;
using System;

public class PurchaseSpeedUp : MonoBehaviour
{
	public UIDisplayTime displayTime;
	public UILabel labelCost;
	public float costPerMinute;
    protected int currentCost;
    public GameObject purchaseButton;
	public GameObject enabledSpeedUp, disabledSpeedUp;
	public Inventory settings;							// reference to settings
	public ABTestingVariant variant;					// optiona variant used when player buys diamonds

	public event Action OnPurchase;

	void OnEnable()
	{
		Debug.Log("PURCHASE SPEED: Enabled", gameObject);
		if (purchaseButton != null)
			purchaseButton.SetActive (true);
		if (enabledSpeedUp != null)
			enabledSpeedUp.SetActive (true);
		if (disabledSpeedUp != null)
			disabledSpeedUp.SetActive (false);
		displayTime.enabled = true;
		labelCost.enabled = true;
	}

	// Update is called once per frame
	protected virtual void Update ()
	{
        // Minutes until displayTime.finalTime; once that time passes, the component disables
        // itself, which runs OnDisable and hides the offer.
        float timeRemaining = (float)(displayTime.finalTime - System.DateTime.Now).TotalMinutes;
        if (timeRemaining < 0)
        {
			Debug.Log("PURCHASE SPEED: Ending timer");
			enabled = false;
            return;
        }

        // Rounds up so any fraction costs a whole diamond: 3 per minute with 1.5 minutes left
        // gives ceil(4.5) = 5.
        currentCost = (int)System.Math.Ceiling(costPerMinute * timeRemaining);
		labelCost.text = currentCost.ToString();
	}

    void OnDisable()
	{
		Debug.Log("PURCHASE SPEED: Disabled", gameObject);
		if (purchaseButton != null)
			purchaseButton.SetActive (false);
        if (enabledSpeedUp != null)
            enabledSpeedUp.SetActive(false);
        if (disabledSpeedUp != null)
            disabledSpeedUp.SetActive(true);
		displayTime.enabled = false;
		labelCost.enabled = false;
	}

    public void UseButton()
    {
        Purchase();
    }

	public void Purchase()
	{
		// Uses the cost from the most recent Update. A cost of zero does nothing, and too few
		// diamonds opens the buy-more-diamonds screen instead.
		if (currentCost > 0) {
            if (DiamondManager.value >= currentCost) {
                DiamondManager.Spend(currentCost);
				if (variant != null)
					variant.TrackGoal("Purchased", currentCost);
				if (OnPurchase != null)
					OnPurchase ();
				enabled = false;
				
				if (!NGUITools.mute)
					GameObject.FindWithTag("PurchaseSounds").audio.Play();
			} else {
				settings.ShowMoreDiamond();
			}
		}
	}
}
