/*
 * Builds an offer and ask trade from variant data. Activate reads a name, data and count for an
 * "Offer" and an "Ask" item and shows them in icons and labels. CheckPurchase runs CanPurchase and
 * then Purchase, which swaps the ask item, or diamonds, for the offer in the inventory. Subclasses
 * may override each purchase step.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemExperiment : ABTestingExperiment
{
    protected InvGameItem _offerItem;
    [SerializeField]
    private UISprite offerIcon;
    [SerializeField]
    private UILabel offerLabel;
    protected InvGameItem _askItem;
    [SerializeField]
    private UISprite askIcon;
    [SerializeField]
    private UILabel askLabel;

    public InventoryCollector inventory;

    #region Properties

    public InvGameItem OfferItem
    {
        get { return _offerItem; }
    }

    public InvGameItem AskItem
    {
        get { return _askItem; }
    }

    #endregion

    #region Callbacks

    /// <summary>
    /// Draws both slots with whatever Activate has produced so far; a null item hides its icon and
    /// label.
    /// </summary>
    protected virtual void Start()
    {
        inventory = inventory ?? GameObject.FindGameObjectWithTag("Inventory").GetComponent<InventoryCollector>();

        UpdateOffer(_offerItem, offerIcon, offerLabel);
        UpdateAsk(_askItem, askIcon, askLabel);
    }

	#endregion

    #region Inherited

    public override void Activate()
    {
        // Does nothing without an assigned variant; unlike the bool and number experiments, it
        // does not look one up on the GameObject.
        if (_didInit) return;

        if (_variant != null)
        {
            if (!_variant.DidInit)
            {
                _variant.Activate();
            }
            
            _offerItem = CreateItem("Offer");

            // A missing Offer or Ask value returns early with _didInit still false, so a later
            // Activate retries the whole read.
            if (_offerItem == null) return;

            _askItem = CreateItem("Ask");

            if (_askItem == null) return;

            UpdateOffer(_offerItem, offerIcon, offerLabel);
            UpdateAsk(_askItem, askIcon, askLabel);

            _didInit = true;
        }
    }

    public override void Deactivate()
    {

    }

	#endregion

	#region Functions

    protected InvGameItem CreateItem(string type)
    {
        // Keys are the type plus a suffix, for example "OfferName", "OfferData" and "OfferCount"
        // for type "Offer".
        string name = _variant.GetDataString(type + "Name", string.Empty);

        if (string.IsNullOrEmpty(name)) { Debug.LogWarning("ITEM EXPERIMENT: Failed to read " + type + "Name"); return null; }

        // -1 is the default for missing numbers, so any negative value counts as unread.
        float data = _variant.GetDataFloat(type + "Data", -1);

        if (data < 0) { Debug.LogWarning("ITEM EXPERIMENT: Failed to read " + type + "Data"); return null; }

        float count = _variant.GetDataFloat(type + "Count", -1);

        if (count < 0) { Debug.LogWarning("ITEM EXPERIMENT: Failed to read " + type + "Count"); return null; }

        // Data is truncated to a byte and count to an int, so a data value of 3.7 becomes 3.
        return InvDatabase.CreateItem(name, (byte)data, (int)count);
    }

    void UpdateOffer(InvGameItem item, UISprite icon, UILabel count)
    {
        if (item != null)
        {
            icon.spriteName = item.baseItem.iconName;
            icon.enabled = true;
            
            int c = item.stackCount;
            
            count.text = "X " + c;
            // The "X n" count shows only for stacks larger than one.
            count.enabled = c > 1;
        }
        else
        {
            icon.enabled = false;
            count.enabled = false;
        }
    }
    
    void UpdateAsk(InvGameItem item, UISprite icon, UILabel count)
    {
        if (item != null)
        {
            icon.spriteName = item.baseItem.iconName;
            icon.enabled = true;
            
            int c = item.stackCount;
            
            count.text = c.ToString();
            // The ask count is always shown, even for a single item.
            count.enabled = true;

            if (item.name == "Diamond") // diamond hack
            {
                count.color = new Color(43f/255f, 101f/255f, 160f/255f);
                count.effectColor = Color.white;
            }
            else
            { 
                count.color = Color.white;
                count.effectColor = Color.black;
            }
        }
        else
        {
            icon.enabled = false;
            count.enabled = false;
        }
    }

    // the current stock, called by child class when inventory updates
    virtual public void RefreshAsk()
    {

    }

    // the laborious comparison of the offer and ask items to enforce rules
    // child's CanPurchase should return base.CanPurchase()
    virtual public bool CanPurchase()
    {
        // Both items exist only after a complete Activate.
        if (_askItem == null || _offerItem == null)
        {
            Debug.LogWarning("Invalid Ask or Offer item");
            return false;
        }

        // The ask side passes if the inventory allows removing the ask item, or, for Diamond, if
        // the diamond balance covers the count. The offer must then fit into the inventory.
        if (inventory.CanRemove(_askItem.name, (int)_askItem.data, _askItem.count) ||
            (_askItem.name == "Diamond" && DiamondManager.value >= _askItem.count)) // diamond hack
        {
            if (inventory.CanCollect(_offerItem.name, _offerItem.data, _offerItem.count))
            {
                return true;
            }
            else
            {
                // Reaching here means the player could pay but has no room; the failure is logged
                // before the message appears.
                Analytics.LogEvent("Purchased Item Failed",
                    "offerName:" + _offerItem.name, "offerData:" + _offerItem.data, "offerCount:" + _offerItem.count,
                    "askName:" + _askItem.name, "askData:" + _askItem.data, "askCount:" + _askItem.count);

                Notify.Notification(T.UI("Not enough room in inventory."), Color.red, 2f);
            }
        }
        else
        {
            // Lacking diamonds opens the diamond purchase screen on the object tagged Settings;
            // lacking any other item only shows a notice.
            if (_askItem.name == "Diamond")
            {
                GameObject.FindWithTag("Settings").GetComponent<Inventory>().ShowMoreDiamond();
            }
            else
            {
                Notify.Notification(T.UI("You don't have enough {0}.", _askItem.name), Color.red, 2f);
            }
        }

        return false;
    }

    // resolves the offer
    // child's Purchase should return base.Purchase()
    virtual public void Purchase()
    {
        // Does no checks of its own, so it relies on CanPurchase having passed. Diamonds are spent
        // through DiamondManager rather than removed from the inventory.
        if (_askItem.name == "Diamond")
        // diamond hack
        {
            DiamondManager.Spend(_askItem.count);
        }
        else
        {
            inventory.Remove(_askItem.name, _askItem.data, _askItem.count);
        }
        
        inventory.Collect(_offerItem.name, _offerItem.data, _offerItem.count);
        
        if (!NGUITools.mute)
        {
            GameObject.FindWithTag("PurchaseSounds").audio.Play();
        }
        
        // Saves the character data so the trade persists.
        CharPrefs.Current().Save();

        Analytics.LogEvent("Purchased Item", 
            "offerName:" + _offerItem.name, "offerData:" + _offerItem.data, "offerCount:" + _offerItem.count, 
            "askName:" + _askItem.name, "askData:" + _askItem.data, "askCount:" + _askItem.count);
    }

    // called by partent class - enforces a check immediately before offer resolve
    // parent's CheckPurchase is called at the "confirm" step, so this is the last chance to check
    // (NOTE: you should not need to call this manually, but override it for special purchase items)
    virtual public void CheckPurchase()
    {
        if (CanPurchase())
        {
            Purchase();

            Notify.Notification(T.UI("Purchase successful!"), Color.green, 2f);

            // The purchase goal is tracked with the ask count as its value, and only when the
            // variant is initialized.
            if (_variant != null && _variant.DidInit)
            {
                _variant.TrackGoal("Purchased", _askItem.count);
            }
        }
    }

	#endregion
}
