/*
 * While shake is set, moves this transform's local x and y around initialLocalPos; otherwise it
 * holds them at initialLocalPos, and z is never changed.
 */
using UnityEngine;

public class GUIShaking : MonoBehaviour
{
	public bool guiShake = true;

	public Vector2 shakeDistance = new Vector2(0.2f, 0.3f);

	public float shakeSpeed = 5f;

	public Vector3 initialLocalPos;

	public bool shake;

	private Transform t;

	private float percentage;

	private void Awake()
	{
		this.t = base.transform;
	}

	private void Update()
	{
		if (this.guiShake)
		{
			if (this.shake)
			{
				this.percentage = 1f;
			}
			else
			{
				this.percentage = 0f;
			}
			float d = this.shakeSpeed;
			// The x wave is shifted by pi/2, making it a cosine, and y runs at twice the
			// frequency, so the path is a figure-eight; percentage 0 returns initialLocalPos
			// exactly.
			float shakenX = this.initialLocalPos.x + this.shakeDistance.x * Mathf.Sin(Time.time * d + 1.57079637f);
			float x = this.initialLocalPos.x * (1f - this.percentage) + shakenX * this.percentage;
			float shakenY = this.initialLocalPos.y + this.shakeDistance.y * Mathf.Sin(Time.time * 2f * d);
			float y = this.initialLocalPos.y * (1f - this.percentage) + shakenY * this.percentage;
			this.t.localPosition = new Vector3(x, y, this.t.localPosition.z);
		}
	}
}
