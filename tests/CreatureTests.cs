using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CreatureTests : PlayTest
{
	static Health[] Creatures() { return Object.FindObjectsOfType<Health>(); }

	/// <summary>A creature of the kind, as the manager spawns it.</summary>
	static GameObject Spawn(string kind, Vector3 at)
	{
		var creature = (GameObject)Object.Instantiate(Resources.Load<GameObject>("MobsPrefabs/" + kind), at, Quaternion.identity);
		creature.transform.parent = Object.FindObjectOfType<MOBManagement>().transform;
		return creature;
	}

	[Fact]
	public void CreaturesSpawnAroundThePlayerByLightWithinTheLimitsAndGoWhenFar()
	{
		Play();
		var manager = Object.FindObjectOfType<MOBManagement>();
		manager.MaxMobsCount(6);
		EngineLoop.Run(30f);
		Health[] day = Creatures();
		Assert.NotEmpty(day);
		Assert.All(day, c => Assert.Contains(c.name, new[] { "Deer(Clone)", "Horse(Clone)" }));
		Assert.All(day, c => Assert.True(Vector3.Distance(c.transform.position, player.transform.position) < 60f));
		Assert.True(manager.transform.childCount <= 6);
		Assert.EndsWith("1 lvl", day[0].NameLabel.text);

		Object.FindObjectOfType<DayTimeManager>().Sleep(0.6f);
		manager.MaxMobsCount(20);
		foreach (Health c in day) Object.Destroy(c.gameObject);
		EngineLoop.Run(30f);
		Health[] night = Creatures();
		Assert.Contains(night, c => c.name == "Zombie(Clone)");
		Assert.DoesNotContain(night, c => c.name == "Deer(Clone)" || c.name == "Horse(Clone)");

		night[0].transform.position = player.transform.position + new Vector3(70f, 0f, 0f);
		EngineLoop.Run(3f);
		Assert.True(night[0] == null);
	}

	[Fact]
	public void AWarmBiomeHasItsOwnKinds()
	{
		Play(null, "s16");
		EngineLoop.Run(20f);
		Assert.NotEmpty(Creatures());
		Assert.All(Creatures(), c => Assert.Equal("HUMMINGBIRD(Clone)", c.name));
	}

	[Fact]
	public void AHostileCreatureHuntsThePlayerByItsTree()
	{
		Play();
		GameObject zombie = Spawn("Zombie", player.transform.position + new Vector3(6f, 0f, 6f));
		var motor = zombie.GetComponent<AICharacterMotor>();

		float input = 0f;
		for (int i = 0; i < 60; i++)
		{
			EngineLoop.Run(1f / 30f);
			input = Mathf.Max(input, motor.GetDirection().sqrMagnitude);
		}

		Assert.True(input > 0f);
		Vector3 apart = zombie.transform.position - player.transform.position;
		Assert.True(new Vector2(apart.x, apart.z).magnitude < 6f);
	}

	[Fact]
	public void TheWizardHealsCallsUpZombiesThrowsFireballsAndSpeaks()
	{
		Play();
		Object.FindObjectOfType<MOBManagement>().spawnMobs = false;
		Object.FindObjectOfType<DayTimeManager>().Sleep(0.6f);
		GameObject wizard = Spawn("Wizard", player.transform.position + new Vector3(8f, 0f, 0f));
		var health = wizard.GetComponent<Health>();
		EngineLoop.Run(0.1f);
		health.curHealth = health.maxHealth * 0.2f;
		EngineLoop.Run(2f);
		Assert.True(health.curHealth > health.maxHealth * 0.2f + 10f);

		int fireballs = 0;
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
		Play();
		GameObject zombie = Spawn("Zombie", player.transform.position + new Vector3(20f, 0f, 0f));
		var health = zombie.GetComponent<Health>();
		UILabel hp = zombie.transform.Find("HP").GetComponent<UILabel>();
		EngineLoop.Run(1.5f);
		Assert.True(health.curHealth < health.maxHealth);
		Assert.Equal(Mathf.FloorToInt(health.curHealth) + "/" + Mathf.FloorToInt(health.maxHealth), hp.text);
		Assert.Contains(zombie.GetComponentsInChildren<UILabel>(), l => l.text.StartsWith("-"));
		EngineLoop.Run(5f);
		Assert.True(zombie == null);
	}

	[Fact]
	public void ACreatureFacesItsTargetAfterTeleporting()
	{
		Play();
		GameObject ghost = Spawn("Ghost", player.transform.position + new Vector3(20f, 0f, 0f));
		EngineLoop.Run(0.1f);
		var behaviour = ghost.GetComponent<BehaviourController>();
		behaviour.target = player;
		behaviour.TeleportTo(player.transform.position + new Vector3(-10f, 0f, 0f));
		EngineLoop.Run(0.6f);
		Vector3 facing = ghost.GetComponent<AICharacterMotor>().lookat * Vector3.forward;
		Assert.True(Vector3.Dot(facing, Vector3.right) > 0.99f);
	}

	/// <summary>The coroutines the engine runs for an object's script.</summary>
	static int Loops(MonoBehaviour owner)
	{
		var running = (IList)typeof(MonoBehaviour).Assembly.GetType("UnityEngine.Coroutines").GetField("running", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		return running.Cast<object>().Count(c => c.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c) == owner);
	}

	[Fact]
	public void RestartingACreaturesMindLeavesOneOfEachLoop()
	{
		Play();
		var behaviour = Spawn("Deer", player.transform.position + new Vector3(10f, 0f, 0f)).GetComponent<BehaviourController>();
		EngineLoop.Run(1f);
		int loops = Loops(behaviour);
		behaviour.RestartAI();
		behaviour.RestartAI();
		EngineLoop.Run(1f);
		Assert.Equal(loops, Loops(behaviour));
	}
}
