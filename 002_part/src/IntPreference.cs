/*
 * A whole-number setting on a slider, the int sibling of FloatPreference: the slider's steps give
 * values from min to max, each change is saved under Key and sent to the receiver's functionName.
 */
using UnityEngine;
using System;
using System.Collections;

public class IntPreference : MonoBehaviour
{
	public UISlider slider;
	public UILabel label;
	public string sliderlabel;
	public bool translate = true;

	public int min;
	public int max = 1;
	public GameObject eventReceiver;
	public string functionName;

	public string Key;
	public int DefaultValue;

	string translatedLabel;

	void OnCultureChange()
	{
		translatedLabel = translate ? T.UI(sliderlabel) : sliderlabel;
		if (label != null)
			label.text = String.Format(translatedLabel, Get());
	}

	IEnumerator Start()
	{
		yield return new WaitForSeconds(1);
		int savedVal = PlayerPrefs.GetInt(Key, DefaultValue);

		OnCultureChange();

		slider.eventReceiver = gameObject;
		slider.functionName = "OnSliderChange";
		eventReceiver.SendMessage(functionName, savedVal);
		Set(savedVal);
	}

	public void OnSliderChange(float mStep)
	{
		int val = Mathf.RoundToInt(mStep * (max - min) + min);
		PlayerPrefs.SetInt(Key, val);
		eventReceiver.SendMessage(functionName, val);

		if (label != null)
			label.text = String.Format(translatedLabel, val);
	}

	public void Set(int v)
	{
		v = Mathf.Clamp(v, min, max);
		slider.sliderValue = max == min ? 0f : (float)(v - min) / (max - min);
		if (label != null)
			label.text = String.Format(translatedLabel, v);
	}

	public int Get()
	{
		return Mathf.RoundToInt(slider.sliderValue * (max - min) + min);
	}
}
