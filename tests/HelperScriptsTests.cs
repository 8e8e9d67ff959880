/*
 * Checks that a timed destroy counts only unpaused time; the pause is set through a Pause message
 * to an InventoryAccess object.
 */
using UnityEngine;
using Xunit;

public class HelperScriptsTests : EngineTest
{
	[Fact]
	public void TimedDestroyWaitsOutItsTimeAndDoesNotCountPausedTime()
	{
		var pauseRelay = new GameObject("Player").AddComponent<InventoryAccess>();
		var effect = new GameObject("effect");
		effect.AddComponent<destroyThisTimed>().destroyTime = 1f;

		EngineLoop.Run(0.5f, 0.1f);
		pauseRelay.SendMessage("Pause", true);
		EngineLoop.Run(2f, 0.1f);
		Assert.True(effect != null);

		pauseRelay.SendMessage("Pause", false);
		EngineLoop.Run(0.4f, 0.1f);
		Assert.True(effect != null);
		// 0.5 + 0.4 = 0.9 s unpaused falls short of 1 s; 0.3 s more passes it.
		EngineLoop.Run(0.3f, 0.1f);
		Assert.True(effect == null);
	}
}
