/*
 * Allows a shot only when the cooldown timer is zero and at least one Bullet and one GunPowder are
 * held. Each shot consumes one of each, runs the Gun reload motion and GunShoot.Fire, and updates
 * the shot count in the label. Gun and GunShoot are looked up at the end of the frame after
 * enabling.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AutoLoadResource))]
public class GunInput : MonoBehaviour
{
	private float attackTimer = 0f;

	private GunShoot shoot;

	private Gun gun;

	public float coolDown;

	public UILabel label;


	public InventoryCollector inventory;

	public Cooldown indicator;

	public string iconName;


	private void Update()
	{
		// Counts down and clamps to exactly zero so that Shoot's equality test can pass.
		if (this.attackTimer > 0f)
		{
			this.attackTimer -= Time.deltaTime;
		}
		if (this.attackTimer < 0f)
		{
			this.attackTimer = 0f;
		}
	}

	private int bulletsCount {
		get {
			return inventory.Count("Bullet", 0);
		}
	}

	private int gunPowderCount {
		get {
			return inventory.Count("GunPowder", 0);
		}
	}

	public void Shoot()
	{
		int bulletsCount = this.bulletsCount;
		int gunPowderCount = this.gunPowderCount;
		if (this.attackTimer == 0f && bulletsCount > 0 && gunPowderCount > 0)
		{
			this.attackTimer = this.coolDown;
			gun.ReloadGun(coolDown);
			inventory.Consume();
			inventory.Consume("Bullet", 0, 1);
			inventory.Consume("GunPowder", 0, 1);
			this.shoot.Fire();
			if (indicator != null) {
				indicator.AutoIndicator(coolDown,iconName);
			}
			// Uses the counts read before consuming, so 5 bullets and 3 powder show 2.
			label.text = Mathf.Min(bulletsCount-1,gunPowderCount-1).ToString();
		}
	}

	void OnEnable() {
		label.text = Mathf.Min(bulletsCount,gunPowderCount).ToString();
		StartCoroutine(Initialize());
	}

	private IEnumerator Initialize()
	{
		yield return new WaitForEndOfFrame();
		// Blocks shooting for one second after each enable.
		this.attackTimer = 1f;
		this.gun = base.GetComponentInChildren<Gun>();
		this.shoot = this.gun.GetComponent<GunShoot>();
	}
}
