/*
 * The HUD indicator of a tool that must wait or charge: the tool's icon with a fill over it.
 * UpdatableIndicator sets the fill from the caller's own progress; AutoIndicator runs it down from
 * full to empty over the given seconds. The indicator shows while the fill is above zero.
 */
using System.Collections;
using UnityEngine;

public class Cooldown : MonoBehaviour
{
	public UISprite icon;
	public UIFilledSprite fill;

	public void UpdatableIndicator(float ratio, string iconName)
	{
		StopAllCoroutines();
		Show(ratio, iconName);
	}

	public void AutoIndicator(float seconds, string iconName)
	{
		StopAllCoroutines();
		StartCoroutine(RunDown(seconds, iconName));
	}

	IEnumerator RunDown(float seconds, string iconName)
	{
		float start = Time.time;
		while (Time.time - start < seconds)
		{
			Show(1f - (Time.time - start) / seconds, iconName);
			yield return null;
		}
		Show(0f, iconName);
	}

	void Show(float ratio, string iconName)
	{
		bool visible = ratio > 0f;
		if (icon != null)
		{
			icon.spriteName = iconName;
			icon.enabled = visible;
		}
		if (fill != null)
		{
			fill.fillAmount = Mathf.Clamp01(ratio);
			fill.enabled = visible;
		}
	}
}
