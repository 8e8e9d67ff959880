/*
 * Checks weapons, tools and a dragon in the play scene by pressing keys and clicking, then reading
 * health, counts and object state. Start plays and turns the player round. Hold collects an item,
 * selects it in the quick slot bar and waits two seconds. Creature places a creature from
 * PlayScene.Creature straight ahead. Creature offsets along player.transform.forward, so the turn
 * in Start decides where the creatures stand.
 */
using UnityEngine;
using Xunit;

public class CombatTests : PlayTest
{
	/// <summary>Plays, the player turned round, away from the quest giver who stands by the spawn point.</summary>
	void Start()
	{
		Play();
		// A yaw of 180 faces the player toward negative z, which is why the arrow checks expect
		// positions with z below -2.
		player.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
	}

	/// <summary>Takes the item in hand from its quick slot and waits for its model to load and its lockout to pass.</summary>
	void Hold(string item, int count)
	{
		Collector.Collect(item, 0, count);
		Do("click GUI/quickSlotBar/" + item, "wait 2");
	}

	/// <summary>A creature (as a kind is built) that stands the given distance in front of the player.</summary>
	Health Creature(float distance)
	{
		GameObject prefab = PlayScene.Creature("Zombie", BehaviourController.LibraryType.NPC, "Trader", BehaviourController.MobType.Enemy);
		// Example: Creature(2f) stands two units along the player's forward direction.
		var body = (GameObject)Object.Instantiate(prefab, player.transform.position + player.transform.forward * distance, Quaternion.identity);
		return body.GetComponent<Health>();
	}

	[Fact]
	public void TheSwordAndTheBareHandHitTheCreatureInFrontOnceASwing()
	{
		Start();
		Hold("Sword", 100);
		Health zombie = Creature(2f);
		Do("key Mouse0");
		// The first swing leaves the creature at 14 and uses one point of the sword's count, 100
		// to 99.
		Assert.Equal(14f, zombie.curHealth);
		Assert.Equal(99, Collector.weapon.count);
		Do("key Mouse0");
		// A second press at once does nothing; after two seconds the next swing takes it from 14
		// to 8.
		Assert.Equal(14f, zombie.curHealth);
		Do("wait 2", "key Mouse0");
		Assert.Equal(8f, zombie.curHealth);

		// Clicking the sword's slot again leaves the hand bare, and its blow takes 1, from 8 to 7.
		Do("click GUI/quickSlotBar/Sword", "key Mouse0");
		Assert.Equal(7f, zombie.curHealth);
	}

	[Fact]
	public void TheBowTheGunAndTheStaffHurtFromAfarAndTheHealingStaffHeals()
	{
		Start();
		var attributes = GameObject.FindWithTag("Attributes").GetComponent<CharacterAttributeList>();
		Collector.Collect("Arrow", 0, 5);
		Hold("Bow", 150);
		Health zombie = Creature(8f);
		// Holding Mouse0 for a second draws and looses the bow. The hit leaves 16, and one arrow
		// is spent, 5 to 4.
		Do("key Mouse0 1", "wait 1");
		Assert.Equal(16f, zombie.curHealth);
		Assert.Equal(4, Collector.Count("Arrow"));

		// The gun's second shot comes within its cooldown: one bullet flies.
		Collector.Collect("Bullet", 0, 3);
		Collector.Collect("GunPowder", 0, 3);
		Hold("Gun", 300);
		Do("click GUI/hud/Shoot", "click GUI/hud/Shoot", "wait 1");
		// Two clicks on Shoot take the creature from 16 to 4, and the Shots label reads 2.
		Assert.Equal(4f, zombie.curHealth);
		Assert.Contains("GUI/hud/Shoot/Shots: 2", Labels());

		Health other = Creature(6f);
		Hold("Magic Staff", 150);
		Do("key Mouse0 0.6");
		Assert.Equal(12f, other.curHealth);
		// The cast costs mana; the value is compared at zero decimal places.
		Assert.Equal(90f, attributes.GetScaled(InvStat.Identifier.Mana).value, 0);
		// Held on, it casts again only after its cooldown.
		Do("key Mouse0 2");
		// The second hit lands only after the cooldown, 12 to 4.
		Assert.Equal(4f, other.curHealth);

		CharacterAttributeScaled health = attributes.GetScaled(InvStat.Identifier.Health);
		health.value = 50f;
		Hold("Healing Staff", 150);
		Do("key E");
		// Key E uses the healing staff, raising health from 50 to 75.
		Assert.Equal(75f, health.value, 0);
	}

	[Fact]
	public void ADragonBreathesFireOnThePlayerForASecond()
	{
		Start();
		// The player can't be hurt for the first 10 s in a world.
		Do("wait 8");
		CharacterAttributeScaled health = GameObject.FindWithTag("Attributes").GetComponent<CharacterAttributeList>().GetScaled(InvStat.Identifier.Health);
		var dragon = (GameObject)Object.Instantiate(Resources.Load("MobsPrefabs/Dragon"), player.transform.position + player.transform.forward * 2f, Quaternion.Euler(0f, 0f, 0f));
		GameObject breath = dragon.transform.Find("Breath").gameObject;
		bool burnt = false;
		// Polls in 0.1 s steps for at most 15 s until the breath object turns active.
		for (int i = 0; i < 150 && !burnt; i++)
		{
			Do("wait 0.1");
			burnt = breath.activeSelf;
		}
		Assert.True(burnt);
		Assert.True(breath.audio.isPlaying);
		// 1.1 s later the breath is off again, and the player has lost health.
		Do("wait 1.1");
		Assert.False(breath.activeSelf);
		Assert.True(health.value < 100f);
	}

	[Fact]
	public void AnExplosiveArrowBreaksTheGroundWhereItFallsAndATeleportArrowTakesThePlayerThere()
	{
		Start();
		Collector.Collect("Explosive Arrow", 0, 1);
		Collector.Collect("Teleport Arrow", 0, 1);
		Hold("Bow", 150);
		Do("key Mouse0 0.3", "wait 1");
		Vector3 hole = Object.FindObjectOfType<ExplosiveArrow>().transform.position;
		Assert.True(hole.z < -2f);
		// The block one below the arrow's floored resting point must be gone.
		Assert.Equal("None", terrain.world[Mathf.FloorToInt(hole.x), Mathf.FloorToInt(hole.y) - 1, Mathf.FloorToInt(hole.z)].type.name);

		Do("key Mouse0 0.3", "wait 1");
		// No TeleportArrow is left after the second shot, and the player has moved past z -2.
		Assert.Null(Object.FindObjectOfType<TeleportArrow>());
		Assert.True(player.transform.position.z < -2f);
	}

	[Fact]
	public void TheRadarShowsThePointsTheCandleBurnsTheSubmarineBurnsFuelAndATicketIsUsedUp()
	{
		Start();
		Hold("Radar", 1);
		GameObject radar = GameObject.Find("GUI/hud/Radar");
		// The spawn point's square.
		Assert.Equal(4, radar.GetComponent<MeshFilter>().sharedMesh.vertices.Length);
		Do("key Q", "wait 0.5");
		// Key Q scales the radar to 2 on x.
		Assert.Equal(2f, radar.transform.localScale.x);

		Hold("Candle", 1);
		Assert.True(Inventory.Instance.tools.transform.Find("Candle/Hand/Fire").gameObject.activeInHierarchy);
		// The last argument compares the torch intensity to three decimal places.
		Assert.Equal(1.4f, player.GetComponent<PlayerLight>().materials[0].GetFloat("_TorchIntensity"), 3);

		Collector.Collect("Fuel", 0, 3);
		Hold("Submarine", 1);
		// Holding the submarine takes one of the 3 fuel at once, leaving 2; ten more seconds burn
		// another.
		Assert.Contains("GUI/hud/Fuel: Fuel: [00FF00]2", Labels());
		Assert.Equal(0f, player.GetComponent<CharacterMotor>().swimming.gravity);
		Do("wait 10");
		Assert.Contains("GUI/hud/Fuel: Fuel: [00FF00]1", Labels());

		Hold("Ticket", 2);
		Do("key E");
		// Key E uses one of the two tickets.
		Assert.Equal(1, Collector.Count("Ticket"));
	}

	[Fact]
	public void TheSwordButtonSwingsAlongTheViewWithoutAPressFirst()
	{
		Start();
		try
		{
			Do("click GUI/hud/Settings", "click GUI/Settings/Tabs/Controls", "click GUI/Settings/Controls/SwordButton", "click GUI/Settings/Resume");
			Hold("Sword", 100);
			WeaponAnimation blade = Inventory.Instance.tools.GetComponentInChildren<WeaponAnimation>();
			Assert.False(blade.isAttacking);
			Do("click GUI/hud/Sword");
			Assert.True(blade.isAttacking);
		}
		finally { GameSettings.enableSwordHitButton = false; }
	}

	[Fact]
	public void EachEnableOfAWeaponLocksItsSwingForItsTime()
	{
		Start();
		Hold("Sword", 100);
		WeaponAnimation blade = Inventory.Instance.tools.GetComponentInChildren<WeaponAnimation>();
		// Disabling and enabling the object counts as a fresh enable, which sets isAttacking until
		// the lock time passes.
		blade.gameObject.SetActive(false);
		blade.gameObject.SetActive(true);
		Assert.True(blade.isAttacking);
		Do("wait 2");
		Assert.False(blade.isAttacking);
	}

	[Fact]
	public void ASubmarineTurnedOffBurnsNoMoreFuelAndGivesBackGravity()
	{
		Start();
		Collector.Collect("Fuel", 0, 5);
		Hold("Submarine", 1);
		var motor = player.GetComponent<CharacterMotor>();
		Assert.Equal(0f, motor.swimming.gravity);
		Assert.Equal(4, Collector.Count("Fuel"));

		// With the tool disabled, no fuel is burnt over 12 s and swimming gravity is non-zero
		// again.
		Inventory.Instance.tools.GetComponentInChildren<SubmarineTool>().enabled = false;
		Do("wait 12");
		Assert.Equal(4, Collector.Count("Fuel"));
		Assert.NotEqual(0f, motor.swimming.gravity);
	}
}
