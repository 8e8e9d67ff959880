/*
 * Turns a fire request into recoil on the sibling Gun, a fire sound, spawned projectiles and
 * shells, and a muzzle flash, with a minimum interval between shots. OnEnable finds CameraEffect
 * on the main camera and creates one muzzle flash parented to it; projectiles and shells spawn
 * from that camera. RefreshSettings applies the muzzle flash fields and must run again after Load
 * changes them.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Gun))]
[RequireComponent(typeof(AudioSource))]
public class GunShoot : MonoBehaviour
{
	private Gun m_Weapon;

	private CameraEffect m_Camera;

	public GameObject ProjectilePrefab;

	public float ProjectileScale = 1f;

	public float ProjectileFiringRate = 0.3f;

	public float ProjectileSpread = 0f;

	public int ProjectileCount = 1;

	public Vector3 MotionPositionRecoil = new Vector3(0f, 0f, -0.035f);

	public Vector3 MotionRotationRecoil = new Vector3(-10f, 0f, 0f);

	public float MotionPositionReset = 0.5f;

	public float MotionRotationReset = 0.5f;

	public float MotionPositionPause = 1f;

	public float MotionRotationPause = 1f;

	/// <summary>
	/// Earliest Time.time at which Fire proceeds; each shot and PreventFiring set it.
	/// </summary>
	private float m_NextAllowedFireTime;

	public GameObject MuzzleFlashPrefab;

	private GameObject m_MuzzleFlash;

	private vp_MuzzleFlash m_MuzzleFlashComponent;

	public Vector3 MuzzleFlashPosition = Vector3.zero;

	public Vector3 MuzzleFlashScale = Vector3.one;

	public float MuzzleFlashFadeSpeed = 0.075f;

	public GameObject ShellPrefab;

	public float ShellScale = 1f;

	public float ShellEjectDelay = 0f;

	public float ShellEjectSpin = 0f;

	public Vector3 ShellEjectDirection = new Vector3(1f, 1f, 1f);

	public Vector3 ShellEjectPosition = new Vector3(1f, 0f, 1f);

	public float ShellEjectVelocity = 0.2f;

	public AudioClip SoundFire;

	public Vector2 SoundFirePitch = new Vector2(1f, 1f);

	public bool Persist;

	public GameObject MuzzleFlash
	{
		get
		{
			return this.m_MuzzleFlash;
		}
	}

	private void Start()
	{
		this.m_Weapon = base.transform.GetComponent<Gun>();
		audio.dopplerLevel = 0f;
	}

	private void OnEnable()
	{
		this.m_Camera = Camera.mainCamera.GetComponent<CameraEffect>();
		if (this.m_Camera == null)
		{
			Debug.LogError("Camera is null.");
			return;
		}
		if (this.MuzzleFlashPrefab != null && this.m_MuzzleFlash == null)
		{
			this.m_MuzzleFlash = (GameObject)UnityEngine.Object.Instantiate(this.MuzzleFlashPrefab, this.m_Camera.transform.position, this.m_Camera.transform.rotation);
			this.m_MuzzleFlash.name = base.transform.name + "MuzzleFlash";
			this.m_MuzzleFlash.transform.parent = this.m_Camera.transform;
		}
		this.RefreshSettings();
	}

	public void Fire()
	{
		if (this.m_Weapon == null)
		{
			return;
		}
		// With ProjectileFiringRate 0.3, a shot at t=10 blocks further Fire calls until t=10.3.
		if (Time.time < this.m_NextAllowedFireTime)
		{
			return;
		}
		this.m_NextAllowedFireTime = Time.time + this.ProjectileFiringRate;
		// With the default 0.5 resets, each main spring moves halfway to rest before the recoil
		// goes into the additive springs.
		this.m_Weapon.ResetState(this.MotionPositionReset, this.MotionRotationReset, this.MotionPositionPause, this.MotionRotationPause);
		this.m_Weapon.AddForce2(this.MotionPositionRecoil, this.MotionRotationRecoil);
		// Pitch is drawn between the two SoundFirePitch components; the default (1,1) gives a
		// fixed pitch.
		audio.pitch = UnityEngine.Random.Range(this.SoundFirePitch.x, this.SoundFirePitch.y);
		if (this.audio != null && !NGUITools.mute)
		{
			this.audio.PlayOneShot(this.SoundFire);
		}
		if (this.ProjectilePrefab != null)
		{
			for (int i = 0; i < this.ProjectileCount; i++)
			{
				// Each projectile starts at the camera, then takes a random roll of 0 to 359 whole
				// degrees and a random yaw within plus or minus ProjectileSpread; a spread of 0
				// fires straight.
				GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.ProjectilePrefab, this.m_Camera.transform.position, this.m_Camera.transform.rotation);
				gameObject.transform.localScale = new Vector3(this.ProjectileScale, this.ProjectileScale, this.ProjectileScale);
				gameObject.transform.Rotate(0f, 0f, UnityEngine.Random.Range(0,360));
				gameObject.transform.Rotate(0f, UnityEngine.Random.Range(-this.ProjectileSpread, this.ProjectileSpread), 0f);
			}
		}
		if (this.ShellPrefab != null)
		{
			// A positive delay defers ejection through vp_Timer; otherwise the shell comes out
			// during this call.
			if (this.ShellEjectDelay > 0f)
			{
				vp_Timer.At(this.ShellEjectDelay, new vp_Timer.Callback(this.EjectShell), 1, 0f);
			}
			else
			{
				this.EjectShell();
			}
		}
		if (this.m_MuzzleFlashComponent != null)
		{
			this.m_MuzzleFlashComponent.Shoot();
		}
	}

	private void EjectShell()
	{
		GameObject gameObject = null;
		// The shell spawns at the camera plus ShellEjectPosition taken in camera space, and is
		// then set to layer 29.
		gameObject = (GameObject)UnityEngine.Object.Instantiate(this.ShellPrefab, this.m_Camera.transform.position + this.m_Camera.transform.TransformDirection(this.ShellEjectPosition), this.m_Camera.transform.rotation);
		gameObject.transform.localScale = new Vector3(this.ShellScale, this.ShellScale, this.ShellScale);
		vp_Layer.Set(gameObject.gameObject, 29, false);
		if (gameObject.rigidbody)
		{
			// The impulse is ShellEjectDirection rotated by the gun's transform and scaled by
			// ShellEjectVelocity.
			gameObject.rigidbody.AddForce(base.transform.TransformDirection(this.ShellEjectDirection) * this.ShellEjectVelocity, ForceMode.Impulse);
		}
		if (this.ShellEjectSpin > 0f && gameObject.rigidbody)
		{
			// Spin is a random rotation's Euler angles times ShellEjectSpin, negated half the
			// time.
			if (UnityEngine.Random.value > 0.5f)
			{
				gameObject.rigidbody.AddRelativeTorque(-UnityEngine.Random.rotation.eulerAngles * this.ShellEjectSpin);
			}
			else
			{
				gameObject.rigidbody.AddRelativeTorque(UnityEngine.Random.rotation.eulerAngles * this.ShellEjectSpin);
			}
		}
	}

	/// <summary>
	/// Overwrites the next allowed time, even if a later time was already set.
	/// </summary>
	public void PreventFiring(float seconds)
	{
		this.m_NextAllowedFireTime = Time.time + seconds;
	}

	public void Load(string path)
	{
		vp_ComponentPreset.LoadFromResources(this, path);
		this.RefreshSettings();
	}

	public void RefreshSettings()
	{
		if (this.m_MuzzleFlash != null)
		{
			this.m_MuzzleFlash.transform.localPosition = this.MuzzleFlashPosition;
			this.m_MuzzleFlash.transform.localScale = this.MuzzleFlashScale;
			// The component is looked up by type name; without it, no fade speed is set and Fire
			// skips the flash.
			this.m_MuzzleFlashComponent = (vp_MuzzleFlash)this.m_MuzzleFlash.GetComponent("vp_MuzzleFlash");
			if (this.m_MuzzleFlashComponent != null)
			{
				this.m_MuzzleFlashComponent.FadeSpeed = this.MuzzleFlashFadeSpeed;
			}
		}
	}
}
