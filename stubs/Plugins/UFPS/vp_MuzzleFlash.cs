// Stand-in of UFPS's vp_MuzzleFlash: a flash shown at full tint on each shot, fading away at FadeSpeed.
using UnityEngine;

public class vp_MuzzleFlash : MonoBehaviour
{
	/// <summary>Alpha lost per 1/60 s.</summary>
	public float FadeSpeed = 0.075f;
	Color tint = new Color(1f, 1f, 1f, 0f);

	void Start()
	{
		SetTint();
	}

	void Update()
	{
		if (tint.a <= 0f)
			return;
		tint.a = Mathf.Max(0f, tint.a - FadeSpeed * (Time.deltaTime * 60f));
		SetTint();
	}

	/// <summary>Shows the flash at half tint, turned at random about its axis.</summary>
	public void Shoot()
	{
		transform.Rotate(0f, 0f, Random.Range(0f, 360f));
		tint.a = 0.5f;
		SetTint();
	}

	void SetTint()
	{
		if (renderer == null)
			return;
		renderer.material.SetColor("_TintColor", tint);
		renderer.enabled = tint.a > 0f;
	}
}
