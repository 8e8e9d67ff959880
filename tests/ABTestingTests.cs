/*
 * Checks that adding the A/B testing component fails when the data folder holds no settings file,
 * and reads as disabled once its object is destroyed; after a settings file is written there, a
 * new component starts enabled.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ABTestingTests : EngineTest
{
	[Fact]
	public void SplitforceStartsFromTheLocalSettingsAndFailsWithoutThem()
	{
		GameObject first = new GameObject("ABTesting");
		first.AddComponent<SplitforceManager>();
		Assert.True(ABTestingManager.StatusFailed);
		Object.Destroy(first);
		EngineLoop.Run(0.1f);
		Assert.True(ABTestingManager.StatusDisabled);

		File.WriteAllText(Path.Combine(dataFolder, "splitforce.json"), "{\"Store\": {\"price\": 0.99}}");
		GameObject second = new GameObject("ABTesting");
		second.AddComponent<SplitforceManager>();
		Assert.True(ABTestingManager.StatusEnabled);
		Object.Destroy(second);
		EngineLoop.Run(0.1f);
	}
}
