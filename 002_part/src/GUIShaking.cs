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
			float num = this.initialLocalPos.x + this.shakeDistance.x * Mathf.Sin(Time.time * d + 1.57079637f);
			float y = this.initialLocalPos.x * (1f - this.percentage) + num * this.percentage;
			float num2 = this.initialLocalPos.y + this.shakeDistance.y * Mathf.Sin(Time.time * 2f * d);
			float num3 = this.initialLocalPos.y * (1f - this.percentage) + num2 * this.percentage;
			this.t.localPosition = new Vector3(y, num3, this.t.localPosition.z);
		}
	}
}
