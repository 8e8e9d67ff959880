/*
 * Smooths raw mouse deltas by keeping a short history and taking a weighted average that favours
 * recent samples. The result is then scaled by sensitivity plus an optional speed-based
 * acceleration. Reset fills the history with zeros, and UpdateMouseLook is called with each new
 * delta.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class MouseSmoother
{
	public Vector2 MouseSensitivity = new Vector2(5f, 5f);
	public int MouseSmoothSteps = 10;
	public float MouseSmoothWeight = 0.5f;
	public bool MouseAcceleration = true;
	public float MouseAccelerationThreshold = 0.4f;
	
	private List<Vector2> m_MouseSmoothBuffer = new List<Vector2>();
	
	public void Reset()
	{
		m_MouseSmoothBuffer.Clear();
		for (int index = 0, num = MouseSmoothSteps; index < num; ++index)
			m_MouseSmoothBuffer.Add(Vector2.zero);
	}
	
	public Vector2 UpdateMouseLook(Vector2 mouseMove)
	{
		// Both fields are clamped in place on every call, so the public values themselves are
		// rewritten: steps to 1 through 20, and weight to 0 through 1.
		MouseSmoothSteps = Mathf.Clamp(MouseSmoothSteps, 1, 20);
		MouseSmoothWeight = Mathf.Clamp01(MouseSmoothWeight);

		while (m_MouseSmoothBuffer.Count > MouseSmoothSteps)
			m_MouseSmoothBuffer.RemoveAt(0);

		m_MouseSmoothBuffer.Add(mouseMove);

		float vTime = Time.deltaTime * 60f;
		Vector2 val = Vector2.zero;
		float maxValue = 0f, weight = 1f;
		for (int i = m_MouseSmoothBuffer.Count - 1; i > 0; --i)
		{
			val += m_MouseSmoothBuffer[i] * weight;
			maxValue += 1f * weight;
			// At 60 fps vTime is 1, so with weight 0.5 successive older samples count 1, 0.5 and
			// 0.25; lower frame rates make the weights drop faster.
			weight *= MouseSmoothWeight / vTime;
		}
		maxValue = Mathf.Max(1f, maxValue);
		Vector2 avg = val / maxValue;
		
		float accel = 0f;
		float absX = Mathf.Abs(avg.x);
		float absY = Mathf.Abs(avg.y);
		if (MouseAcceleration)
		{
			// Example at vTime 1: avg (0.3, 0.4) gives 0.5, which is above the 0.4 threshold, so X
			// sensitivity becomes 5.5 and the output is (1.65, 2.2).
			accel = Mathf.Sqrt(absX * absX + absY * absY) / vTime;
			accel = accel <= MouseAccelerationThreshold ? 0 : accel;
		}
		
		float valX = avg.x * (MouseSensitivity.x + accel);
		float valY = avg.y * (MouseSensitivity.y + accel);

		return new Vector2(valX, valY);
	}
}
