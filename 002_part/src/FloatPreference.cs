/*
 * Binds a UISlider to a float stored in PlayerPrefs under Key, mapping the slider's 0..1 to
 * min..max. Each change is saved, sent by name to eventReceiver and formatted into the label.
 * Start waits one second, then loads the saved value, sends it and positions the slider.
 */
using UnityEngine;
using System;
using System.Collections;

public class FloatPreference : MonoBehaviour
{
    public UISlider slider;
    public UILabel label;
    public string sliderlabel;

    string translatedLabel;
    public bool translate = true;

    public float min;
    public float max = 1;
    public GameObject eventReceiver;
    public string functionName;

    public string Key;
    public float DefaultValue;

    void OnCultureChange()
    {
        if (translate)
        {
            translatedLabel = T.UI(sliderlabel);
            if (string.IsNullOrEmpty(translatedLabel))
                Debug.LogWarning("No translation for " + sliderlabel);
        }
        // Falls back to the untranslated text, which must itself be a format string taking the
        // value as {0}.
        if(string.IsNullOrEmpty(translatedLabel))
            translatedLabel = sliderlabel;

        var value = Get();
        label.text = String.Format(translatedLabel, value);
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(1);
        var savedVal = PlayerPrefs.GetFloat(Key, DefaultValue);

        OnCultureChange();

        slider.eventReceiver = gameObject;
        slider.functionName = "OnSliderChange";
        eventReceiver.SendMessage(functionName, savedVal);
        Set(savedVal);
    }

    public void OnSliderChange(float mStep)
    {
        // Maps slider position to the range: min 10, max 50 and a step of 0.25 give 0.25 × 40 + 10
        // = 20.
        var val = mStep * (max - min) + min;
        PlayerPrefs.SetFloat(Key, val);
        eventReceiver.SendMessage(functionName, val);

        if(label != null)
            label.text = String.Format(translatedLabel, val);
    }

    public void Set(float v)
    {
        v = Mathf.Clamp(v, min, max);
        // Inverse mapping after clamping; min and max must differ here.
        var sliderVal = (v - min) / (max - min);

        slider.sliderValue = sliderVal;
        if (label != null)
            label.text = String.Format(translatedLabel, v);
    }

    public float Get()
    {
        return slider.sliderValue * (max - min) + min;
    }
}
