/*
 * Builds one checkbox per option from the prefab under this object, gives all of them this
 * transform as their radio root, and lays them out in a grid. Each option reports back to OnRadio,
 * which stores the picked value and forwards it to eventReceiver.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIRadios : MonoBehaviour
{
	[Serializable]
	public class Option
	{
		public string name;

		public bool translate;

		public string value;

		[HideInInspector]
		public UICheckbox checkbox;
	}

	public GameObject prefab;

	public string value;

	public GameObject eventReceiver;

	public string functionName;

	public UIAutoButtonKey defaultKey;

	public List<Option> options = new List<Option>();

	public int padding = 30;

	public int cpacing = 30;

	public int colums = 1;

	public string selection
	{
		get
		{
			return value;
		}
		set
		{
			this.value = value;
			// Checkboxes are still null before Init runs, so they are skipped here. The stored
			// value still makes the matching option start checked.
			foreach (Option option in options)
			{
				if (option.value == value && option.checkbox != null)
				{
					option.checkbox.isChecked = true;
				}
			}
		}
	}

	private void ClearChildren()
	{
		Helper.DestroyChildren(base.gameObject, false);
	}

	private void Start()
	{
		Init();
	}

	private void Init()
	{
		ClearChildren();
		int y = 0;
		int x = 0;
		int column = 1;
		foreach (Option option in options)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(prefab) as GameObject;
			gameObject.transform.parent = base.transform;
			gameObject.transform.localPosition = new Vector3(x, -y, 0f);
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			gameObject.transform.localRotation = Quaternion.identity;
			// With colums 2 and cpacing and padding 30, option one goes at (0,0) and two at
			// (30,0). The row then ends, so option three lands at (0,-30).
			if (colums > column)
			{
				x += cpacing;
			}
			else if (colums == column)
			{
				x = 0;
				y += padding;
				column = 0;
			}
			UILabel label = gameObject.GetComponentInChildren<UILabel>();
			label.text = option.name;
			label.translate = option.translate;
			UICheckbox checkbox = gameObject.GetComponentInChildren<UICheckbox>();
			checkbox.radioButtonRoot = base.transform;
			option.checkbox = checkbox;
			// Starts the option that matches the current value checked.
			checkbox.startsChecked = option.value == value;
			UIRadioEvent radioEvent = gameObject.GetComponentInChildren<UIRadioEvent>();
			// Each pick goes to OnRadio on this object rather than straight to the outer receiver.
			radioEvent.eventReceiver = base.gameObject;
			radioEvent.functionName = "OnRadio";
			radioEvent.value = option.value;
			column++;
		}
	}

	private void OnRadio(string value)
	{
		this.value = value;
		if (eventReceiver != null)
		{
			// DontRequireReceiver avoids an error when the receiver has no method named
			// functionName.
			eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
