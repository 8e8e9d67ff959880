/*
 * Spins its object each frame, 4 degrees about X and 6 about Y, so spin speed follows frame rate.
 */
using UnityEngine;

public class BallRotate : MonoBehaviour {
    public void Update() {
        transform.Rotate(4, 6, 0);
    }
}
