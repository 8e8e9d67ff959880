using UnityEngine;
using Xunit;

public class CombatTests : PlayTest
{
	readonly System.IO.StringWriter screen = new System.IO.StringWriter();

	void Do(params string[] lines) { foreach (string line in lines) Host.Command(line, screen); }

	InventoryCollector Collector { get { return GameObject.FindWithTag("Inventory").GetComponent<InventoryCollector>(); } }

	/// <summary>Takes the item in hand from the first quick slot and waits for its model to load and its lockout to pass.</summary>
	void Hold(string item, int count)
	{
		Collector.Collect(item, 0, count);
		Do("click GUI/quickSlotBar/" + item, "wait 2");
	}

	/// <summary>A creature (as a kind is built) standing the given distance in front of the player.</summary>
	GameObject Creature(float distance)
	{
		GameObject prefab = PlayScene.Creature("Zombie", BehaviourController.LibraryType.NPC, "Trader", BehaviourController.MobType.Enemy);
		return (GameObject)Object.Instantiate(prefab, player.transform.position + player.transform.forward * distance, Quaternion.identity);
	}

	[Fact]
	public void TheSwordButtonSwingsAlongTheViewWithoutAPressFirst()
	{
		Play();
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
		Play();
		Hold("Sword", 100);
		WeaponAnimation blade = Inventory.Instance.tools.GetComponentInChildren<WeaponAnimation>();
		blade.gameObject.SetActive(false);
		blade.gameObject.SetActive(true);
		Assert.True(blade.isAttacking);
		Do("wait 2");
		Assert.False(blade.isAttacking);
	}

	[Fact]
	public void ASubmarineTurnedOffBurnsNoMoreFuelAndGivesBackGravity()
	{
		Play();
		Collector.Collect("Fuel", 0, 5);
		Hold("Submarine", 1);
		var motor = player.GetComponent<CharacterMotor>();
		Assert.Equal(0f, motor.swimming.gravity);
		Assert.Equal(4, Collector.Count("Fuel"));

		Inventory.Instance.tools.GetComponentInChildren<SubmarineTool>().enabled = false;
		Do("wait 12");
		Assert.Equal(4, Collector.Count("Fuel"));
		Assert.NotEqual(0f, motor.swimming.gravity);
	}
}
