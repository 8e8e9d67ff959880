/*
 * Counts a label from the last shown amount toward DiamondManager's balance in 0.1 second ticks,
 * while a rotation tween and particles play for about three seconds. The shown amount and the
 * timing are static, so every instance counts from the same point.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boxit;

public class DisplayCurrency : MonoBehaviour {
	private const float	minIncSpeed = 30.0f;
	private const float incDuration = 3.0f;

	public string		text;
	public UILabel		label;
	public TweenRotation tween;
	public GameObject	particles;

	private static int prevPoints = 0;
	private static DateTime startTime = DateTime.Now; // set to now to squelch flashing 0 on startup
	private static DateTime lastTime  = DateTime.Now;
	private static float	incrementSpeed;
	
	void OnEnable() {
		DiamondManager.OnChange += OnCurrencyChange;
		if (label == null) label = GetComponent<UILabel>();
		SetLabel(prevPoints);
		StartCoroutine(GradualChangeCurrency());
	}
	
	void OnDisable() {
		DiamondManager.OnChange -= OnCurrencyChange;
	}

	void OnCurrencyChange(int points) {
		SetLabel(prevPoints);
		startTime = DateTime.Now;
		lastTime = DateTime.Now;
		StartCoroutine(GradualChangeCurrency());
	}

	IEnumerator GradualChangeCurrency() {
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(AnimateDiamond());

		// The speed spreads the gap over 3 seconds, with a floor of 30 per second. From 0 to 500
		// it runs at about 167 per second, roughly 16 per tick. From 0 to 60 the speed of 20 is
		// raised to 30, so the count takes 2 seconds. Steps are truncated to int and clamped at
		// the target.
		incrementSpeed = (DiamondManager.value - prevPoints) / incDuration;
		if (incrementSpeed > 0) {
			if (incrementSpeed < minIncSpeed) incrementSpeed = minIncSpeed;
			while (prevPoints < DiamondManager.value) {
				TimeSpan diff = DateTime.Now - lastTime;
				lastTime = DateTime.Now;
				prevPoints += (int) (incrementSpeed * (float) diff.TotalSeconds);
				if (prevPoints > DiamondManager.value) prevPoints = DiamondManager.value;
				SetLabel(prevPoints);
				yield return new WaitForSeconds(0.1f);
			}
		} else {
			// An unchanged balance lands here too, and the loop then does not run.
			if (incrementSpeed > -minIncSpeed) incrementSpeed = -minIncSpeed;
			while (prevPoints > DiamondManager.value) {
				TimeSpan diff = DateTime.Now - lastTime;
				lastTime = DateTime.Now;
				prevPoints += (int) (incrementSpeed * (float) diff.TotalSeconds);
				if (prevPoints < DiamondManager.value) prevPoints = DiamondManager.value;
				SetLabel(prevPoints);
				yield return new WaitForSeconds(0.1f);
			}
		}
		SetLabel(prevPoints);
	}

	IEnumerator AnimateDiamond() {
		if (tween != null) tween.enabled = true;
		if (particles != null) particles.SetActive(true);

		DateTime finalTime = startTime.AddSeconds(incDuration);

		// Waits until three seconds after the last change; on an enable long after that moment,
		// the wait is zero or less.
		yield return new WaitForSeconds((float) (finalTime - DateTime.Now).TotalSeconds);

		if (tween != null) {
			tween.enabled = false;
			tween.transform.localRotation = Quaternion.identity;
		}
		if (particles != null) particles.SetActive(false);
	}

	void SetLabel(int points)
	{
		label.text = string.IsNullOrEmpty(text) ? points.ToString() : T.UI(text, points);
	}
}
