/*
 * Checks creature spawning, behaviour and AI coroutines in the play scene by running the engine
 * loop and inspecting the objects under MOBManagement. Creatures lists every Health below the
 * manager. Spawn instantiates a MobsPrefabs prefab and parents it to the manager, so Creatures
 * counts it. FirstCreatures steps the loop until any appear. Loops reads the engine's running
 * coroutines by reflection and counts those a script owns.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CreatureTests : PlayTest
{
	/// <summary>The creatures that the manager holds.</summary>
	static Health[] Creatures() { return Object.FindObjectOfType<MOBManagement>().GetComponentsInChildren<Health>(); }

	/// <summary>A creature of the kind, as the manager spawns it.</summary>
	static GameObject Spawn(string kind, Vector3 at)
	{
		var creature = (GameObject)Object.Instantiate(Resources.Load<GameObject>("MobsPrefabs/" + kind), at, Quaternion.identity);
		creature.transform.parent = Object.FindObjectOfType<MOBManagement>().transform;
		return creature;
	}

	/// <summary>Plays until a creature is about (at most a minute), and gives those about.</summary>
	static Health[] FirstCreatures()
	{
		// Stops as soon as one appears, after at most 60 one-second steps, then runs one more
		// second before listing.
		for (int i = 0; i < 60 && Creatures().Length == 0; i++) EngineLoop.Run(1f);
		EngineLoop.Run(1f);
		return Creatures();
	}

	[Fact]
	public void CreaturesSpawnAroundThePlayerByLightWithinTheLimitsAndGoWhenFar()
	{
		Play();
		var manager = Object.FindObjectOfType<MOBManagement>();
		Health[] day = FirstCreatures();
		Assert.NotEmpty(day);
		Assert.All(day, c => Assert.Contains(c.name, new[] { "Deer(Clone)", "Horse(Clone)" }));
		Assert.All(day, c => Assert.True(Vector3.Distance(c.transform.position, player.transform.position) < 60f));
		// The first creature's name label ends in its level, "1 lvl".
		Assert.EndsWith("1 lvl", day[0].NameLabel.text);

		// By night (those on their way by day arrive first).
		Object.FindObjectOfType<DayTimeManager>().Sleep(0.6f);
		EngineLoop.Run(3f);
		// Unity destroys objects at the end of a frame, so a short run follows before polling for
		// night creatures.
		foreach (Health c in Creatures()) Object.Destroy(c.gameObject);
		EngineLoop.Run(0.1f);
		Health[] night = FirstCreatures();
		Assert.NotEmpty(night);
		Assert.All(night, c => Assert.Contains(c.name, new[] { "Zombie(Clone)", "Ghost(Clone)", "Wizard(Clone)" }));

		// None comes while the manager is full; one left far behind goes.
		manager.MaxMobsCount(0);
		EngineLoop.Run(3f);
		int count = Creatures().Length;
		EngineLoop.Run(10f);
		Assert.True(Creatures().Length <= count);
		night[0].transform.position = player.transform.position + new Vector3(70f, 0f, 0f);
		EngineLoop.Run(3f);
		// Unity's overloaded == makes a destroyed object equal null, so this shows the creature
		// left 70 units away was removed.
		Assert.True(night[0] == null);
	}

	[Fact]
	public void AWarmBiomeHasItsOwnKinds()
	{
		// In the world made from s16, only hummingbirds may appear over 20 s.
		Play(null, "s16");
		var seen = new System.Collections.Generic.HashSet<string>();
		for (int i = 0; i < 20; i++)
		{
			EngineLoop.Run(1f);
			foreach (Health c in Creatures()) seen.Add(c.name);
		}
		Assert.Equal(new[] { "HUMMINGBIRD(Clone)" }, seen);
	}

	[Fact]
	public void AZombieHuntsAndBitesThePlayerAndItsKillerGetsItsFoodAndExperience()
	{
		Play(Quiet);
		Object.FindObjectOfType<DayTimeManager>().Sleep(0.6f);
		// The player can be hurt from 10 s after the start.
		EngineLoop.Run(7f);
		var health = player.GetComponent<PlayerHealth>();
		GameObject zombie = Spawn("Zombie", player.transform.position + new Vector3(6f, 0f, 6f));
		EngineLoop.Run(5f);
		Assert.True(health.GetHealth() < health.GetMaxHealth());

		// The player's blow (a weapon's, which hits through the creature's Health).
		var experience = player.GetComponent<Experience>();
		int before = experience.curExp;
		// A blow of -1000 through Health.Attacked, with the player's PlayerHealth as its source.
		zombie.GetComponent<Health>().Attacked(-1000f, health, null);
		EngineLoop.Run(3f);
		Assert.True(zombie == null);
		Assert.True(experience.curExp > before);
		// Its food lies where it fell, or has flown to the player when that was near.
		Assert.True(Object.FindObjectsOfType<Loot>().Any(l => l.name == "Food(Clone)") || Collector.Count("Food") == 1);
	}

	[Fact]
	public void TheWizardHealsCallsUpZombiesThrowsFireballsAndSpeaks()
	{
		Play(Quiet);
		Object.FindObjectOfType<DayTimeManager>().Sleep(0.6f);
		GameObject wizard = Spawn("Wizard", player.transform.position + new Vector3(8f, 0f, 0f));
		var health = wizard.GetComponent<Health>();
		EngineLoop.Run(0.1f);
		// Health set to 20% of max; 2 s later it must be more than 10 points above that, so the
		// wizard healed.
		health.curHealth = health.maxHealth * 0.2f;
		EngineLoop.Run(2f);
		Assert.True(health.curHealth > health.maxHealth * 0.2f + 10f);

		int fireballs = 0;
		// 240 steps of 1/30 s cover 8 s; the most Homing objects seen at once counts as fireballs.
		for (int i = 0; i < 240; i++)
		{
			EngineLoop.Run(1f / 30f);
			fireballs = Mathf.Max(fireballs, Object.FindObjectsOfType<Homing>().Length);
		}
		Assert.True(fireballs > 0);
		Assert.InRange(Creatures().Count(c => c.name == "Zombie(Clone)"), 1, 2);
		Assert.Contains(wizard.GetComponentsInChildren<UILabel>(), l => l.text == "Burn!" || l.text == "The night is mine.");
	}

	[Fact]
	public void AZombieBurnsInDaylightShowingItsHealthAndDies()
	{
		Play(Quiet);
		GameObject zombie = Spawn("Zombie", player.transform.position + new Vector3(20f, 0f, 0f));
		var health = zombie.GetComponent<Health>();
		UILabel hp = zombie.transform.Find("HP").GetComponent<UILabel>();
		EngineLoop.Run(1.5f);
		Assert.True(health.curHealth < health.maxHealth);
		// The HP label shows floored current over floored max; for example, 17.6 of 20 shows
		// "17/20".
		Assert.Equal(Mathf.FloorToInt(health.curHealth) + "/" + Mathf.FloorToInt(health.maxHealth), hp.text);
		// A damage label starting with a minus sign shows the burn.
		Assert.Contains(zombie.GetComponentsInChildren<UILabel>(), l => l.text.StartsWith("-"));
		EngineLoop.Run(5f);
		Assert.True(zombie == null);
	}

	[Fact]
	public void ACreatureFacesItsTargetAfterTeleporting()
	{
		Play(Quiet);
		GameObject ghost = Spawn("Ghost", player.transform.position + new Vector3(20f, 0f, 0f));
		EngineLoop.Run(0.1f);
		var behaviour = ghost.GetComponent<BehaviourController>();
		behaviour.target = player;
		behaviour.TeleportTo(player.transform.position + new Vector3(-10f, 0f, 0f));
		EngineLoop.Run(0.6f);
		Vector3 facing = ghost.GetComponent<AICharacterMotor>().lookat * Vector3.forward;
		// The dot product of unit vectors above 0.99 means the ghost faces within about 8 degrees
		// of +x, toward the player it teleported past.
		Assert.True(Vector3.Dot(facing, Vector3.right) > 0.99f);

		// A pet left far behind comes to the player's side (its first name window closed), facing the player.
		GameObject dog = (GameObject)Object.Instantiate(Resources.Load<GameObject>("PetPrefabs/Dog"), player.transform.position + new Vector3(0f, 0f, -40f), Quaternion.identity);
		dog.transform.parent = Object.FindObjectOfType<MOBManagement>().transform;
		Do("click GUI/petNameWindow/OK");
		// Steps at most 2 s in 1/30 s frames until the dog is within 10 units.
		for (int i = 0; i < 60 && Vector3.Distance(dog.transform.position, player.transform.position) > 10f; i++) EngineLoop.Run(1f / 30f);
		Vector3 toPlayer = player.transform.position - dog.transform.position;
		// Flattening y compares only the horizontal heading.
		toPlayer.y = 0f;
		facing = dog.GetComponent<AICharacterMotor>().lookat * Vector3.forward;
		Assert.True(Vector3.Dot(facing, toPlayer.normalized) > 0.99f);
	}

	/// <summary>The coroutines the engine runs for an object's script.</summary>
	static int Loops(MonoBehaviour owner)
	{
		// Reads the engine's static, non-public list of running coroutines.
		var running = (IList)typeof(MonoBehaviour).Assembly.GetType("UnityEngine.Coroutines").GetField("running", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		// Each entry's private owner field holds the script that started it.
		return running.Cast<object>().Count(c => c.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c) == owner);
	}

	[Fact]
	public void RestartingACreaturesMindLeavesOneOfEachLoop()
	{
		Play(Quiet);
		var behaviour = Spawn("Deer", player.transform.position + new Vector3(10f, 0f, 0f)).GetComponent<BehaviourController>();
		EngineLoop.Run(1f);
		int loops = Loops(behaviour);
		behaviour.RestartAI();
		behaviour.RestartAI();
		EngineLoop.Run(1f);
		// Two restarts in a row must not stack loops: the count equals the one before them.
		Assert.Equal(loops, Loops(behaviour));
	}
}
