using UnityEngine;
using Xunit;

public class CreatureTests : PlayTest
{
	[Fact]
	public void AHostileCreatureHuntsThePlayerByItsTree()
	{
		Play();
		GameObject prefab = PlayScene.Creature("Zombie", BehaviourController.LibraryType.Terrestrial, "Hostile", BehaviourController.MobType.Enemy);
		var zombie = (GameObject)Object.Instantiate(prefab, player.transform.position + new Vector3(6f, 0f, 6f), Quaternion.identity);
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
}
