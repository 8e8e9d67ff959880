/*
 * Rolls the camera pivot with device tilt, easing both the roll angle and the rotation each frame.
 */
using UnityEngine;

[System.Serializable]
public class CameraTiltMenu : MonoBehaviour 
{
	public Transform cameraPivot;
		
		public float sensitivity = 0.2f;
		public float maxTiltTurnLean = 50f;
		public Vector3 euler = Vector3.zero;

		public void Update () 
		{
			Vector3 dir = Input.acceleration;
			dir.x = -dir.y;
			// With y acceleration 0.5, the target is 0.5 × 50 = 25 degrees, and euler.z closes 20%
			// of the gap each frame.
			euler.z = Mathf.Lerp (euler.z, -dir.x * maxTiltTurnLean, 0.2f);
			euler.y = cameraPivot.transform.localEulerAngles.y;
			euler.x = cameraPivot.transform.localEulerAngles.x;
			Quaternion targetRotation = Quaternion.Euler (euler);
			cameraPivot.transform.rotation = Quaternion.Lerp (cameraPivot.transform.rotation, targetRotation, sensitivity);
		}
}
