using UnityEngine;
using Xunit;

public class CreatureTests : PlayTest
{
	[Fact]
	public void ACreatureWanderingByItsTreeGetsMoveInputAndMoves()
	{
		Play();
		GameObject prefab = PlayScene.Creature("Sheep", BehaviourController.LibraryType.Terrestrial, "Passive", BehaviourController.MobType.Animal);
		Vector3 start = player.transform.position + new Vector3(4f, 0f, 4f);
		var sheep = (GameObject)Object.Instantiate(prefab, start, Quaternion.identity);
		var motor = sheep.GetComponent<AICharacterMotor>();

		float input = 0f;
		for (int i = 0; i < 150; i++)
		{
			EngineLoop.Run(1f / 30f);
			input = Mathf.Max(input, motor.GetDirection().sqrMagnitude);
		}

		Assert.True(input > 0f);
		Vector3 moved = sheep.transform.position - start;
		Assert.True(new Vector2(moved.x, moved.z).magnitude > 0.5f);
	}
}
