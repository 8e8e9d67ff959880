/*
 * Each test plays the flat survival world, or goes through the menu, and drives the player with
 * clicks, keys and direct calls. Health is read from the scaled attribute on the
 * PlayerHealth-tagged object. The tests check damage, armour and shields, death and respawn,
 * Hardcore worlds, breath, levels and skills, camera feedback, autosave, landing and consumables.
 */
using System.IO;
using System.Linq;
using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;

/// <summary>The player's state in the play scene: health, attributes, experience and skills, the camera's feedback.</summary>
public class PlayerTests : PlayTest
{
	/// <summary>
	/// Tests read and set this value directly to stage hits and refills.
	/// </summary>
	CharacterAttributeScaled Health { get { return GameObject.FindWithTag("PlayerHealth").GetComponent<CharacterAttributeScaled>(); } }

	/// <summary>The scene, and the first 10 s after which the player can be hurt.</summary>
	void PlayHittable()
	{
		Play();
		// Play runs 3 s, and 7.5 s more takes play past the first 10 s, during which the player
		// cannot be hurt.
		EngineLoop.Run(7.5f);
	}

	[Fact]
	public void AFallHurtsArmourLessensAHitTheDragonHeartSavesOnceAndRespawnHeals()
	{
		PlayHittable();
		var playerHealth = player.GetComponent<PlayerHealth>();
		var collector = Collector;
		var experience = player.GetComponent<Experience>();
		Vector3 spawn = player.transform.position;
		// The player walks a step and jumps with F pressed before and after, then waits to land.
		// The fall must leave health between 40 and 90 of the 100.
		Do("key W 1", "key F", "key Space 4", "key F", "wait 3");
		Assert.InRange(Health.value, 40f, 90f);
		Assert.Contains("GUI/hud/Health Change/Hit(Clone)/Label: -", Labels());

		Assert.True(collector.Collect("Iron Armor", 0, 300));
		player.GetComponentInChildren<InvEquipment>().Equip(collector.storage[0][0]);
		float before = Health.value;
		playerHealth.Attacked(-20f, null, null);
		// A 20-point hit with Iron Armor worn takes only 16, so the armour removes 4.
		Assert.Equal(before - 16f, Health.value, 2);

		Assert.True(collector.Collect("Shield", 0, 200));
		Do("click GUI/quickSlotBar/Shield");
		int taken = 0;
		// Each of the 20 hits starts from 100 health, and a hit that leaves 100 counts as blocked.
		// The shield must block some hits but not all.
		for (int i = 0; i < 20; i++)
		{
			Health.value = 100f;
			playerHealth.Attacked(-20f, null, null);
			if (Health.value == 100f) taken++;
		}
		Assert.InRange(taken, 1, 19);
		Do("click GUI/quickSlotBar/Shield");

		// 50 experience gives level 1. This lets the death below show that the Dragon Heart is
		// spent in place of a level.
		experience.AddjustCurrentExperience(50);
		Assert.True(collector.Collect("Dragon Heart", 0, 1));
		playerHealth.Attacked(-500f, null, null);
		Assert.Contains("GUI/dieGameObject/Panel/Message: You DIED!!!", Labels());
		// Only a Hardcore world's die panel can end the world.
		Do("click GUI/dieGameObject/Panel/End World");
		// In a survival world the End World button is inactive, so the click only reports that on
		// the screen log.
		Assert.Contains("no active object: GUI/dieGameObject/Panel/End World", screen.ToString());
		Assert.Equal(0, collector.Count("Dragon Heart", 0));
		// The death also dropped the shield.
		Assert.Equal(0, collector.Count("Shield", 0));
		Assert.Equal(1, experience.curLvl);
		Do("click GUI/dieGameObject/Panel/Respawn", "wait 10");
		Assert.Equal(100f, Health.value);
		// Respawn puts the player back within 0.5 m of where Play left them, with full health.
		Assert.True(Vector3.Distance(spawn, player.transform.position) < 0.5f);

		playerHealth.Attacked(-500f, null, null);
		// With no Dragon Heart left, the second death costs a level.
		Assert.Contains("GUI/dieGameObject/Panel/Message: Leveling down...", Labels());
		Assert.Equal(0, experience.curLvl);
	}

	[Fact]
	public void ASurvivalDeathsDropsWaitOnTheGroundWhereThePlayerDied()
	{
		PlayHittable();
		Quiet();
		Collector.Collect("Glass", 0, 10);
		Do("key W 2");
		player.GetComponent<PlayerHealth>().Attacked(-500f, null, null);
		Do("wait 1");
		// Once dead, the glass is gone from the inventory and stays gone after respawn.
		Assert.Equal(0, Collector.Count("Glass"));
		Do("click GUI/dieGameObject/Panel/Respawn", "wait 3");
		Assert.Equal(0, Collector.Count("Glass"));
		// The 10 glass lie together as one BlockLoot at the place of death.
		Assert.Contains("BlockLoot(Clone)/Count: 10", Labels());

		// Back where the player died, they fly in.
		Do("key W 2", "wait 1");
		// Walking the same 2 m again brings the player to the loot, which is picked up.
		Assert.Equal(10, Collector.Count("Glass"));
	}

	[Fact]
	public void ArmourAShieldAndADragonHeartBoughtInTheStoreLessenBlockAndOutliveAZombiesBites()
	{
		// A new run, with no diamonds in memory yet: the first run's 500 pay for the store's offers.
		DiamondManager.Spend(DiamondManager.value);
		Play(Quiet);
		Object.FindObjectOfType<DayTimeManager>().Sleep(0.6f);
		EngineLoop.Run(7.5f);
		const string store = "click GUI/inventoryGameObject/invItemStore/";
		Do("key I", "click GUI/inventoryGameObject/Store", "wait 0.1");
		foreach (string category in new[] { "Armor", "Weapons", "Items" })
			Do(store + "Categories/" + category, "wait 0.1", store + "Items/X 2/Buy", "click GUI/Verify Purchase/Buy");
		Do(store + "Back", "click middle GUI/quickSlotBar/Iron Armor", "click right GUI/inventoryGameObject/invPlayerSlots/Shirt", "key I");

		// A zombie's bite (16) less the armour worn (4).
		var playerHealth = player.GetComponent<PlayerHealth>();
		Object.Instantiate(Resources.Load("MobsPrefabs/Zombie"), player.transform.position + new Vector3(3f, 0f, 3f), Quaternion.identity);
		float before = Health.value;
		// The loop waits up to 10 s, in 0.1 s steps, until the zombie's first bite.
		for (int i = 0; i < 100 && Health.value > before - 1f; i++) EngineLoop.Run(0.1f);
		Assert.Contains("GUI/hud/Health Change/Hit(Clone)/Label: -12", Labels());

		// The shield in the left hand takes some of the bites (its sound is heard), not all.
		Do("click GUI/quickSlotBar/Shield");
		int bitten = 0, blocked = 0;
		for (int i = 0; i < 300; i++)
		{
			EngineLoop.Run(0.1f);
			if (Health.value < Health.maxValue - 1f) bitten++;
			if (Where().Contains("Shield Block")) blocked++;
			// Refilling after each 0.1 s step makes each bite count on its own. A block is
			// recognised by "Shield Block" in Where().
			Health.value = Health.maxValue;
		}
		Assert.True(bitten > 0 && blocked > 0);

		// A bite too many: a Dragon Heart is used up instead of a level.
		Do("click GUI/quickSlotBar/Shield");
		// At 10 health the next bites kill, and the loop stops as soon as the player is dead.
		Health.value = 10f;
		for (int i = 0; i < 100 && !playerHealth.IsDead(); i++) EngineLoop.Run(0.1f);
		Assert.Contains("GUI/dieGameObject/Panel/Message: You DIED!!!", Labels());
		Assert.Equal(1, Collector.Count("Dragon Heart", 0));
	}

	[Fact]
	public void InAHardcoreWorldDeathEndsTheWorld()
	{
		Host.Start(dataFolder);
		// The menu creates the Hardcore world Cliff and the character Bo; the 16 s wait lets the
		// play scene load.
		Do("click Menu/Main/Play", "click Menu/Worlds/List/New World/Button", "type Menu/NewWorld/Name Cliff", "type Menu/NewWorld/Seed flat",
			"click Menu/NewWorld/Mode/Hardcore", "click Menu/NewWorld/Create", "click Menu/Profiles/List/New Character/Play",
			"type Menu/ProfileName/Name Bo", "click Menu/ProfileName/Create", "wait 16");
		// A Hardcore start gives 9 Dragon Hearts.
		Assert.Equal(9, Collector.Count("Dragon Heart", 0));
		GameObject.FindWithTag("Player").GetComponent<PlayerHealth>().Attacked(-500f, null, null);
		// End World returns to the Menu scene and deletes the world's folder.
		Do("click GUI/dieGameObject/Panel/End World", "wait 8");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.False(Directory.Exists(Path.Combine(dataFolder, "worlds", "Cliff")));
	}

	[Fact]
	public void BreathRunsDownUnderWaterDrowningAndCactusHurtAndHealthComesBack()
	{
		PlayHittable();
		var breath = GameObject.FindWithTag("Attributes").GetComponent<CharacterAttributeList>().GetScaled(InvStat.Identifier.Breath);
		Vector3 eye = Camera.main.transform.position;
		// This is the block cell of the camera; the water fills it and the five cells above it.
		int x = Mathf.FloorToInt(eye.x), y = Mathf.FloorToInt(eye.y), z = Mathf.FloorToInt(eye.z);
		for (int up = 0; up < 6; up++)
			terrain.world[x, y + up, z] = new Block(BlockTypes.Water);
		// With only 2 breath, 3 s under water empties it and drowning takes about 29 to 70 health.
		breath.value = 2f;
		EngineLoop.Run(3f);
		Assert.Equal(0f, breath.value);
		Assert.InRange(Health.value, 30f, 71f);

		for (int up = 0; up < 6; up++)
			terrain.world[x, y + up, z] = new Block(BlockTypes.None);
		float drowned = Health.value;
		// After 2.1 s in air, breath is back to at least 3 and health has begun to return.
		EngineLoop.Run(2.1f);
		Assert.True(breath.value >= 3f);
		Assert.True(Health.value > drowned);

		// A cactus is set one block along z and one below the eye, so a step forward touches it
		// for 1.5 to 2 damage.
		terrain.world[x, y - 1, z + 1] = new Block(BlockTypes.Cactus);
		float touched = Health.value;
		Do("key W 1");
		Assert.InRange(touched - Health.value, 1.5f, 2f);
	}

	[Fact]
	public void ExperienceRaisesTheLevelWhosePointsBuySkillsAndAResetTakesDiamonds()
	{
		Play();
		var experience = player.GetComponent<Experience>();
		var health = Health;
		int diamonds = DiamondManager.value;
		// 100 experience gives curLvl 2, shown as Level 3, along with 10 diamonds and 7 skill
		// points.
		experience.AddjustCurrentExperience(100);
		Assert.Equal(2, experience.curLvl);
		Assert.Equal(diamonds + 10, DiamondManager.value);
		Assert.Contains("GUI/hud/Level:  3", Labels());
		Assert.Contains("GUI/hud/Skill Points: 7", Labels());

		// Two Health points raise the maximum from 100 to 120, 10 each, and leave 5 points.
		Do("key K", "click GUI/statsGameObject/Health/+", "click GUI/statsGameObject/Health/+");
		Assert.Equal(120f, health.maxValue);
		Assert.Contains("GUI/statsGameObject/Points: Skill Points: 5", Labels());
		Assert.Contains("GUI/statsGameObject/Reset Cost: 10", Labels());

		// The reset takes the 10 diamonds and returns both the points and the maximum of 100.
		Do("click GUI/statsGameObject/Reset", "click GUI/Verify Purchase/Buy");
		Assert.Equal(diamonds, DiamondManager.value);
		Assert.Equal(100f, health.maxValue);
		Assert.Contains("GUI/statsGameObject/Points: Skill Points: 7", Labels());
	}

	[Fact]
	public void TheCameraBobsWhileWalkingAndShakesWithASoundOnAHitAndTheTorchLights()
	{
		PlayHittable();
		Assert.True(Collector.Collect("Hand Torch", 0, 1));
		Do("click GUI/quickSlotBar/Slot 0");
		// Its light is on the terrain: the material of the chunk the player stands in.
		ChunkLoader ground = Object.FindObjectsOfType<ChunkLoader>().OrderBy(c => Vector3.Distance(c.transform.position, player.transform.position)).First();
		Assert.Equal(2.3f, ground.GetComponent<MeshRenderer>().sharedMaterial.GetFloat("_TorchIntensity"), 3);
		Transform eye = Camera.main.transform;
		float low = eye.localPosition.y, high = low;
		EngineLoop.SetKey(KeyCode.W, true);
		// The player walks for 30 frames at 30 per second while the eye's lowest and highest local
		// y are recorded; the bob must exceed 0.002.
		for (int i = 0; i < 30; i++)
		{
			EngineLoop.Frame(1f / 30f);
			low = Mathf.Min(low, eye.localPosition.y);
			high = Mathf.Max(high, eye.localPosition.y);
		}
		Assert.True(Inventory.Instance.tools.transform.Find("Hand Torch/Hand").animation.IsPlaying("Walk"));
		EngineLoop.SetKey(KeyCode.W, false);
		Assert.True(high - low > 0.002f);
		// Two seconds standing let the bob settle before the shake is measured from here.
		EngineLoop.Run(2f);
		Vector3 standing = eye.localPosition;

		player.GetComponent<PlayerHealth>().Attacked(-20f, null, null);
		EngineLoop.Run(0.1f);
		// A 20-point hit moves the eye by more than 0.005 within 0.1 s and plays the Voice audio.
		Assert.True(Vector3.Distance(standing, eye.localPosition) > 0.005f);
		Assert.True(player.transform.Find("Voice").audio.isPlaying);
	}

	[Fact]
	public void TheAutosaveWaitsAsLongAsTheSettingsSay()
	{
		// GameSettings.AutoSaveFrequensy writes the saver's saveEvery.
		Play(() => Hub.motor.GetComponent<PlayerStateSave>().saveEvery = 2f);
		// With saveEvery at 2 s before the first frame, Tester.chr is written within Play's 3 s.
		Assert.True(File.Exists(Path.Combine(dataFolder, "characters", "Tester.chr")));
	}

	[Fact]
	public void LandingTakesAwayTheSpeedAPlatformGaveTheJump()
	{
		Play();
		var motor = player.GetComponent<CharacterMotor>();
		// A platform speed of 2 along x is carried into the jump; after landing, x velocity must
		// fall below 0.5.
		motor.movingPlatform.platformVelocity = new Vector3(2f, 0f, 0f);
		Do("key Space");
		while (!motor.grounded)
			EngineLoop.Frame(1f / 30f);
		Assert.True(motor.movement.velocity.x < 0.5f);
	}

	[Fact]
	public void EatingAndDrinkingApplyTheirEffectsAndTheSandClockSlowsTime()
	{
		PlayHittable();
		var collector = Collector;
		var regen = GameObject.FindWithTag("Attributes").GetComponent<CharacterAttributeList>()[InvStat.Identifier.HealthRegen];
		// The four items are expected in quick slots 0 to 3 in this order, which the slot clicks
		// below rely on.
		foreach (string item in new[] { "Apple", "Health Potion", "Spoiled Food", "Sand Clock" })
			Assert.True(collector.Collect(item, 0, 1));
		// A 50-point hit leaves 50 health, so the apple's healing shows.
		player.GetComponent<PlayerHealth>().Attacked(-50f, null, null);

		Do("click GUI/quickSlotBar/Slot 0", "key E", "wait 1.2");
		// The apple brings 50 to about 52.4 within 1.2 s and is used up.
		Assert.InRange(Health.value, 51.9f, 52.9f);
		Assert.Equal(0, collector.Count("Apple", 0));

		Do("click GUI/quickSlotBar/Slot 1", "key E", "wait 0.7");
		// The Health Potion raises the regen maximum to 1.2.
		Assert.Equal(1.2f, regen.maxValue, 3);

		float before = Health.value;
		Do("click GUI/quickSlotBar/Slot 2", "key E", "wait 5.5");
		// Spoiled Food costs between 2 and 10 health over 5.5 s.
		Assert.InRange(before - Health.value, 2f, 10f);

		// The Sand Clock is used with Q rather than E, and it slows time below 1.
		Do("click GUI/quickSlotBar/Slot 3", "key Q", "wait 1");
		Assert.True(Time.timeScale < 1f);
		Assert.Equal(0, collector.Count("Sand Clock", 0));
	}
}
