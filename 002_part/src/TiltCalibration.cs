/*
 * Moves this object in its local plane to follow device tilt, or the cursor on desktop, editor and
 * web players: the reading is calibrated, scaled by sensitivity and clamped to unit length, so the
 * offset is at most 100 units.
 */
using System;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using UnityEngine;

public class TiltCalibration : MonoBehaviour 
{
    public TouchControl control;

    private Vector3 GetCurrentAcceleration()
    {
        // On these platforms acceleration comes from the cursor: x is its height fraction and y is
        // one minus its width fraction, so the screen centre gives (0.5, 0.5, 0).
        if (Application.platform == RuntimePlatform.FlashPlayer ||
           Application.platform == RuntimePlatform.LinuxPlayer ||
           Application.platform == RuntimePlatform.NaCl ||
           Application.platform == RuntimePlatform.OSXEditor ||
           Application.platform == RuntimePlatform.OSXPlayer ||
           Application.platform == RuntimePlatform.OSXWebPlayer ||
           Application.platform == RuntimePlatform.WindowsEditor ||
           Application.platform == RuntimePlatform.WindowsPlayer ||
           Application.platform == RuntimePlatform.WindowsWebPlayer)
        {
            var pos = (Vector3) UICustomCursor.current.Position;
            return new Vector3(pos.y / Screen.height, 1 - pos.x / Screen.width);
        }
        return Input.acceleration;

    }

    void FixedUpdate()
    {
        Vector3 vecDir = (GetCurrentAcceleration() - control.tilt.calibrate)*control.tilt.sensitivity;
        // z is cleared so only x and y count; (3, 4) has squared length 25, becomes (0.6, 0.8) and
        // gives position (-80, 60).
        vecDir.z = 0;
        if (vecDir.sqrMagnitude > 1)
        {
            vecDir.Normalize();
        }
        Vector3 newPos = new Vector3(-vecDir.y * 100, vecDir.x * 100,
                                     transform.localPosition.z);
        transform.localPosition = newPos;
    }
}
