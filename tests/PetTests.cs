/*
 * Plays the scene and drives a dog pet through clicks and keys. SummonRex hatches and names it,
 * and the tests check following, sending away and recalling, its inventory, fighting, eating and
 * levelling, revival for diamonds, and the Soul Catcher. Dog looks the pet up by path each time
 * because it is destroyed and made again.
 */
using UnityEngine;
using Xunit;

public class PetTests : PlayTest
{
	static GameObject Dog() { return GameObject.Find("MOBManager/Dog(Clone)"); }

	/// <summary>With no other creatures about, the Dog Egg taken in hand puts a dog where the player looks, which is named.</summary>
	void SummonRex()
	{
		// Mob spawning is turned off so that the egg's dog is the only creature nearby.
		Quiet();
		Collector.Collect("Dog Egg", 0, 1);
		// Slot 0 selects the egg and right mouse uses it; the wait lets the name window open.
		Do("click GUI/quickSlotBar/Slot 0", "key Mouse1", "wait 1");
		Assert.Contains("GUI/petNameWindow/Title: Please enter pet name", Labels());
		Do("type GUI/petNameWindow/Name Rex", "click GUI/petNameWindow/OK");
	}

	[Fact]
	public void ASpawnEggMakesANamedPetThatFollowsIsSentAwayAndShowsItsInventory()
	{
		Play();
		SummonRex();
		Assert.Contains("MOBManager/Dog(Clone)/Name: Rex", Labels());

		// The player walks 28 m away from it, and it keeps up (it runs, and comes to the player's side when left 30 m behind).
		Do("key S 14", "wait 1");
		// After the player walks 28 m, the dog is under 15 m away, so it followed.
		Assert.True(Vector3.Distance(Dog().transform.position, player.transform.position) < 15f);

		// The first Summon click sends the dog away; the second one brings it back.
		Do("click GUI/hud/Summon", "wait 0.5");
		Assert.Null(Dog());
		Do("click GUI/hud/Summon", "wait 1");
		Assert.NotNull(Dog());

		// An anvil's panel opened and shut before does not show beside the pet's inventory.
		Inventory.Instance.SendMessage("ShowAnvil", new BlockHit(terrain.world[0, 1, 0], new Blocksters.MathLib.Vector3i(0, 1, 0)));
		Do("key Backspace", "click MOBManager/Dog(Clone)");
		string screen = Labels();
		Assert.Contains("GUI/inventoryGameObject/invPetInventory/Name: Rex", screen);
		Assert.Contains("GUI/inventoryGameObject/invPetInventory/invPetStorage/Slot(Clone)/Name: Empty", screen);
		Assert.DoesNotContain("invAnvil", screen);
	}

	[Fact]
	public void APetFightsForThePlayerGainsExperienceEatsWhatDropsAndLevels()
	{
		Play();
		Object.FindObjectOfType<DayTimeManager>().Sleep(0.6f);
		SummonRex();
		Do("key W 5");
		GameObject dog = Dog();
		var hunger = dog.GetComponent<Hunger>();
		var experience = dog.GetComponent<PetExperience>();
		// Hunger is lowered by 50 so that eating the zombie's drop shows up as a rise.
		hunger.AddjustCurrentHunger(-50f);
		float hungry = hunger.curHunger;
		var zombie = (GameObject)Object.Instantiate(Resources.Load<GameObject>("MobsPrefabs/Zombie"), dog.transform.position + new Vector3(5f, 0f, 0f), Quaternion.identity);
		zombie.transform.parent = Object.FindObjectOfType<MOBManagement>().transform;

		Do("wait 20");
		Assert.DoesNotContain(Object.FindObjectsOfType<Health>(), c => c.name == "Zombie(Clone)");
		Assert.True(experience.curExp > 0);
		Assert.True(hunger.curHunger > hungry);

		// 200 experience makes curLvl 1, which the label shows as Lvl 2: levels count from 0.
		dog.SendMessage("AddjustCurrentExperience", 200);
		Assert.Equal(1, experience.curLvl);
		Assert.Contains("MOBManager/Dog(Clone)/Level: Lvl 2", Labels());
	}

	[Fact]
	public void ADeadPetComesBackForDiamondsBeforeItsTime()
	{
		Play();
		SummonRex();
		// Taking 1000 health kills the dog outright.
		Dog().GetComponent<Health>().AddjustCurrentHealth(-1000f);
		Do("wait 3");
		Assert.Null(Dog());
		// While the pet is dead, the Summon button gives way to Revive, which costs 2 diamonds.
		Assert.Null(GameObject.Find("GUI/hud/Summon"));
		Assert.Contains("GUI/hud/Revive/Cost: 2", Labels());

		// Awarding 5 ensures that the 2-diamond cost can be paid.
		DiamondManager.Award(5);
		int diamonds = DiamondManager.value;
		Do("click GUI/hud/Revive", "click GUI/hud/Summon", "wait 1");
		Assert.NotNull(Dog());
		Assert.Equal(diamonds - 2, DiamondManager.value);
	}

	[Fact]
	public void TheSoulCatcherTakesACreaturesSoulIntoASpawnerOfItsKind()
	{
		Play(Quiet);
		var bag = Collector;
		bag.Collect("Soul Catcher", 0, 1);
		var deer = (GameObject)Object.Instantiate(Resources.Load<GameObject>("MobsPrefabs/Deer"), player.transform.position + new Vector3(0f, 0f, 3f), Quaternion.identity);
		deer.transform.parent = Object.FindObjectOfType<MOBManagement>().transform;
		// The deer's behaviour is switched off so it stays 3 m ahead, where the downward aim and
		// the catcher's click reach it.
		deer.GetComponent<BehaviourController>().enabled = false;

		Do("mouse 0 -1", "click GUI/quickSlotBar/Soul Catcher", "key Mouse0 1", "wait 2");
		Assert.True(deer == null);
		Assert.Equal(0, bag.Count("Soul Catcher"));
		Loot soul = System.Array.Find(Object.FindObjectsOfType<Loot>(), l => l.name == "Antique Spawner(Clone)");
		// The spawner either lies as loot whose data holds the Deer type, or went straight into
		// the bag.
		Assert.True(soul != null ? soul.data == (byte)Blocksters.Terrain.chunk.MOBTypes.Deer : bag.Count("Antique Spawner") == 1);
	}
}
