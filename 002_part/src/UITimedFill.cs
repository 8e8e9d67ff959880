/*
 * A bar that fills from startTime to finalTime by the clock, for crafting or repair that goes on
 * while the game is closed. When the clock reaches finalTime while enabled it raises OnComplete
 * once for that final time.
 */
using System;
using UnityEngine;

public class UITimedFill : MonoBehaviour
{
	public UIFilledSprite fill;

	public event Action OnComplete;

	public DateTime startTime { get; set; }

	public DateTime finalTime
	{
		get { return mFinalTime; }
		set { mFinalTime = value; mCompleted = false; }
	}

	DateTime mFinalTime;
	bool mCompleted;

	void Update()
	{
		DateTime now = DateTime.Now;
		double total = (finalTime - startTime).TotalSeconds;
		if (fill != null)
			fill.fillAmount = total <= 0 ? 1f : Mathf.Clamp01((float)((now - startTime).TotalSeconds / total));
		if (!mCompleted && now >= finalTime)
		{
			mCompleted = true;
			if (OnComplete != null) OnComplete();
		}
	}

	void OnDisable()
	{
		if (fill != null) fill.fillAmount = 0f;
	}
}
