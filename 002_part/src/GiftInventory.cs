/*
 * Offers one random item gift per day through a button. The last claim date and the chosen gift
 * index share one PlayerPrefs integer: the date is packed by Helper.SerializeDate and the index is
 * added shifted left by 21. A coroutine waits until 24 hours after lastGiftDate and, when the
 * stored index shows the last gift was claimed, picks a new random one and shows it. Receive hands
 * the item to the collector and stores the claim.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

public class GiftInventory : MonoBehaviour {
    public Inventory settings;
    public InventoryCollector collector;
    public GameObject button;
    public UISlicedSprite icon;
    public UILabel count;
    public UILabel itemName;
    public List<InvDatabase.GameItem> gifts;
    private InvGameItem gift;
    private DateTime lastGiftDate;//date stored in prefs

    /// <summary>
    /// indexMax marks that no unclaimed gift is pending: Receive stores it, and Wait replaces it
    /// with a random index.
    /// </summary>
    private int lastGiftIndex = indexMax;

    public string key;
    private string giftKey;

    public GameObject tipsObj;
    public UILabel labelTips;

    //Singleton Pattern
    public static GiftInventory _instance;
    public static GiftInventory Instance {
        get { return _instance; }
    }
     

    private static int giftMask = bitmaskHelper.GenerateBitMask(21, 9);
    private static int indexMax = 511;

    private void Start() {
        giftKey = "Gift Date"+key;
        int prefDate = PlayerPrefs.GetInt(giftKey, 0);
        if (prefDate != 0) {
            // The stored date has no time of day, so after a restart the next gift is due 24 hours
            // after midnight of that day.
            lastGiftDate = Helper.DeserializeDate(prefDate);
            lastGiftIndex = (prefDate & giftMask) >> 21;
        }
        else {
            lastGiftDate = DateTime.Now.AddHours(-12);
            SetGiftDate(Helper.SerializeDate(lastGiftDate), UnityEngine.Random.Range(0, gifts.Count));
        }
        StartCoroutine(Wait());
    }

    private void SetGiftDate(int giftDate, int index) {
        lastGiftIndex = index;
        //clear gift index & type
        giftDate = giftDate - (giftDate & giftMask);
        giftDate = giftDate + (lastGiftIndex<<21);
        PlayerPrefs.SetInt(giftKey, giftDate);
        PlayerPrefs.Save();
    }

    private void Activate() {
        button.SetActive(true);//image gameobject
        gift = InvDatabase.CreateItem(gifts[lastGiftIndex]);

        gift.count *= gift.durability;
        icon.atlas = gift.iconAtlas;
        icon.spriteName = gift.iconName;
        icon.color = gift.color;

        int stack = gift.stackCount;
        count.text = stack.ToString();
        count.enabled = stack > 1;
        itemName.text = gift.itemName;
    }

    private void Receive() {
        if (collector.CanCollect(gift)) {
            collector.Collect(gift);
            lastGiftDate = DateTime.Now ;
            SetGiftDate(Helper.SerializeDate(lastGiftDate), indexMax);
            button.SetActive(false);
        }
        else {
            Notify.Notification(T.Items("Collect_Failed", gift.stackCount.ToString(), gift.itemName), Color.white, 2f);
        }
        settings.GameMode();
    }

    private IEnumerator Wait() {
        while (true) {
            DateTime nextGiftDate = lastGiftDate.AddHours(24);
            yield return new WaitForSeconds((float)(nextGiftDate - DateTime.Now).TotalSeconds);
            // When a condition fails, the date is left as it was, so the next wait is already past
            // and the check repeats on a following frame.
            if (
                !settings.giftWindow.activeInHierarchy &&
                !button.activeInHierarchy &&
                TerrainLoader.Mode != Blocksters.Terrain.chunk.WorldMode.Sandbox
                ) {
                if (lastGiftIndex == indexMax) {
                    SetGiftDate(Helper.SerializeDate(lastGiftDate), UnityEngine.Random.Range(0, gifts.Count));
                }
                Activate();
                lastGiftDate = DateTime.Now;
            }
        }
    }
}
