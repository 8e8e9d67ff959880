/*
 * Frame-rate-scaled mouse look with no history: the delta is multiplied by deltaTime times 60,
 * then scaled by sensitivity plus an acceleration term taken from its own length; Reset has
 * nothing to clear.
 */
using UnityEngine;
using System;

[System.Serializable]
public class MouseSmoother2
{
	public Vector2 MouseSensitivity = new Vector2(5f, 5f);
	public bool MouseAcceleration = true;
	public float MouseAccelerationThreshold = 0.1f;
    public float timeAverage = 0.05f;

    public void Reset()
	{
	}

    public Vector2 UpdateMouseLook(Vector2 mouseMove, float deltaTime)
    {
        Vector2 avg = mouseMove * deltaTime * 60f;

        float accel = 0f;
        if (MouseAcceleration)
        {
            float absX = avg.x;
            float absY = avg.y;
            // Example: (0.1, 0) at 1/60 s has length 0.1, which is not above the 0.1 threshold, so
            // accel is 0 and the output X is 0.5.
            accel = Mathf.Sqrt(absX * absX + absY * absY);
            accel = accel <= MouseAccelerationThreshold ? 0 : accel;
        }

        float valX = avg.x * (MouseSensitivity.x + accel);
        float valY = avg.y * (MouseSensitivity.y + accel);

        return new Vector2(valX, valY);
    }
}
