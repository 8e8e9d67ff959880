/*
 * Keeps a UICheckbox state in PlayerPrefs under key as 1 or 0, saving on every change, and
 * restores it on enable, using defaultValue when the key is absent.
 */
using UnityEngine;

[RequireComponent(typeof(UICheckbox))]
public class UICheckboxSave : MonoBehaviour
{
    private UICheckbox checkbox;
    public string key;
    public bool defaultValue;

    // Use this for initialization
	void Start ()
	{
	    checkbox = GetComponent<UICheckbox>();
	    if (checkbox != null)
	    {
	        checkbox.onStateChange += OnActivateDelegate;
	    }
	}

    private void OnActivateDelegate(bool isActive)
    {
        PlayerPrefs.SetInt(key, isActive?1:0);
        PlayerPrefs.Save();
    }

    void OnEnable()
    {
        int defValue = defaultValue ? 1 : 0;
        // OnEnable runs before Start, so the checkbox may not be cached yet.
        checkbox = checkbox ?? GetComponent<UICheckbox>();
        checkbox.isChecked = PlayerPrefs.GetInt(key, (defaultValue) ? 1 : 0) != 0;
    }
}
