/*
 * Shows the time left until finalTime on a label, as hours, minutes and seconds.
 */
using System;
using UnityEngine;

public class UIDisplayTime : MonoBehaviour
{
	public UILabel label;

	public DateTime finalTime { get; set; }

	void Update()
	{
		TimeSpan left = finalTime - DateTime.Now;
		if (left < TimeSpan.Zero) left = TimeSpan.Zero;
		if (label != null)
			label.text = string.Format("{0}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
	}

	void OnDisable()
	{
		if (label != null) label.text = string.Empty;
	}
}
