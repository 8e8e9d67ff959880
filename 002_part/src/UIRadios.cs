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
		int num = 0;
		int num2 = 0;
		int num3 = 1;
		foreach (Option option in options)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(prefab) as GameObject;
			gameObject.transform.parent = base.transform;
			gameObject.transform.localPosition = new Vector3(num2, -num, 0f);
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			gameObject.transform.localRotation = Quaternion.identity;
			// With colums 2 and cpacing and padding 30, option one goes at (0,0) and two at
			// (30,0). The row then ends, so option three lands at (0,-30).
			if (colums > num3)
			{
				num2 += cpacing;
			}
			else if (colums == num3)
			{
				num2 = 0;
				num += padding;
				num3 = 0;
			}
			UILabel componentInChildren = gameObject.GetComponentInChildren<UILabel>();
			componentInChildren.text = option.name;
			componentInChildren.translate = option.translate;
			UICheckbox componentInChildren2 = gameObject.GetComponentInChildren<UICheckbox>();
			componentInChildren2.radioButtonRoot = base.transform;
			option.checkbox = componentInChildren2;
			// Starts the option that matches the current value checked.
			componentInChildren2.startsChecked = option.value == value;
			UIRadioEvent componentInChildren3 = gameObject.GetComponentInChildren<UIRadioEvent>();
			// Each pick goes to OnRadio on this object rather than straight to the outer receiver.
			componentInChildren3.eventReceiver = base.gameObject;
			componentInChildren3.functionName = "OnRadio";
			componentInChildren3.value = option.value;
			num3++;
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
