/*
 * Runs a daily diamond reward that grows with each day in a row the player claims it. Start
 * restores the last claim time and the streak position from PlayerPrefs, and resets the streak
 * after a gap of two days or more. A coroutine then sleeps until a day after lastGiftDate, waits
 * for other windows to close and opens the reward window. ReceiveDiamonds pays the current day's
 * amount, advances the streak with wraparound and saves both values.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DailyDiamonds : MonoBehaviour {
    [Serializable]
    public class DiamondGift {
        public GameObject diamond;
        public UILabel count;

        public UISlicedSprite back;
        public UISlicedSprite arrow;

        public UILabel day;
        public int amount;
    }

    public Inventory settings;
    private string keyDate = "Daily Diamonds";
    private string keyIndex = "Daily Diamonds Index";

    public List<DiamondGift> gifts;
    private DiamondGift currentGift {
        get { return gifts[giftIndex]; }
    }
    private int giftIndex;
    private DateTime lastGiftDate;

    private void Start() {
        string date = PlayerPrefs.GetString(keyDate, string.Empty);
        giftIndex = PlayerPrefs.GetInt(keyIndex, 0);

        if (!string.IsNullOrEmpty(date)) {
            if (!DateTime.TryParse(date, out lastGiftDate))
                lastGiftDate = DateTime.MinValue;
            // Moving the last date back one day makes the wait coroutine fire almost at once,
            // offering day 1 again.
            if ((DateTime.Now - lastGiftDate).TotalDays >= 2) {
                lastGiftDate = DateTime.Now.AddDays(-1);
                giftIndex = 0;
            }
        }
        else lastGiftDate = DateTime.Now.AddDays(-1);

        StartCoroutine(_Wait());
    }

    private void RefreshWindow() {
        int day = 1;
        // Days count from 1, so level is the day being offered. For example, giftIndex 2 gives
        // level 3: days 1 and 2 lose their diamond and turn green, day 3 turns green but keeps its
        // diamond, and day 4 onward is grey.
        int level = giftIndex + 1;
        foreach (DiamondGift gift in gifts) {
            gift.day.text = T.UI("Day {0}", day);

            if (day <= level) {
                if (day < level) {
                    gift.diamond.SetActive(false);
                    gift.count.enabled = false;
                }
                else {
                    gift.diamond.SetActive(true);
                    gift.count.enabled = true;
                }

                if (gift.back != null) {
                    gift.back.color = Color.green;
                }

                if (gift.arrow != null) {
                    gift.arrow.color = Color.green;
                }
            }
            else {
                gift.diamond.SetActive(true);
                gift.count.enabled = true;

                if (gift.back != null) {
                    gift.back.color = Color.gray;
                }

                if (gift.arrow != null) {
                    gift.arrow.color = Color.gray;
                }

            }
            day++;
        }
    }

    private void SetGiftDate(DateTime giftDate, int index) {
        PlayerPrefs.SetString(keyDate, giftDate.ToString());
        PlayerPrefs.SetInt(keyIndex, index);
        PlayerPrefs.Save();
    }

    private void Activate() {
        if (!settings.dailyDiamondsWindow.activeInHierarchy) {
            settings.KillGUI();
            settings.dailyDiamondsWindow.SetActive(true);
            RefreshWindow();
            // Setting the date when the window opens, not only on claim, makes the coroutine wait
            // a full day before offering again.
            lastGiftDate = DateTime.Now;
        }
    }

    private void ReceiveDiamonds() {
        DiamondManager.Award(currentGift.amount);

        lastGiftDate = DateTime.Now;
        // Increments before the bound check, so after the last gift the streak restarts at the
        // first.
        if (++giftIndex >= gifts.Count) {
            giftIndex = 0;
        }
        SetGiftDate(DateTime.Now, giftIndex);
        settings.dailyDiamondsWindow.SetActive(false);
        settings.GameMode();
    }

    private IEnumerator _Wait() {
        while (true) {
            DateTime nextGiftDate = lastGiftDate.AddDays(1);
            // After a missed day this wait is zero or negative and ends on a following frame, so
            // only the five seconds below delay the window.
            yield return new WaitForSeconds((float)(nextGiftDate - DateTime.Now).TotalSeconds);
            yield return new WaitForSeconds(5);
            while (settings.isWindowOpen()) {
                yield return new WaitForSeconds(1);
            }
            Activate();
        }
    }
}
