/*
 * Sends a message carrying this option's value to eventReceiver whenever the sibling checkbox
 * becomes checked; unchecking sends nothing.
 */
using UnityEngine;

[RequireComponent(typeof(UICheckbox))]
public class UIRadioEvent : MonoBehaviour
{
	private UICheckbox checkbox;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public string value;

	private void Start()
	{
		checkbox = GetComponent<UICheckbox>();
		checkbox.onStateChange = OnStateChange;
	}

	private void OnStateChange(bool state)
	{
		if (state)
		{
			eventReceiver.SendMessage(functionName, value);
		}
	}
}
