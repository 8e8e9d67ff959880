using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Blocksters.Logger;
using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;

/// <summary>What the menu starts: logging, profiling and the platform services.</summary>
public class MenuServicesTests : EngineTest
{
	readonly StringWriter console = new StringWriter();
	readonly TextWriter standardOutput = Console.Out;

	public MenuServicesTests() { Console.SetOut(console); }

	public override void Dispose()
	{
		Console.SetOut(standardOutput);
		base.Dispose();
	}

	[Fact]
	public void TheMenuSendsTheEnginesLogToTheConsoleByLevelWithTheBlockTable()
	{
		LogManager.Configure(new NullAppender());
		LogManager.Log(typeof(Chunk), Level.Error, "before the start");
		Host.Start(dataFolder);
		LogManager.Log(typeof(Chunk), Level.Error, "chunk lost");
		LogManager.Log(typeof(Chunk), Level.Warn, "chunk late");
		LogManager.Log(typeof(Chunk), Level.Info, "chunk read");

		string log = console.ToString();
		Assert.DoesNotContain("before the start", log);
		Assert.Contains("Error: chunk lost", log);
		Assert.Contains("Warning: chunk late", log);
		Assert.Contains(Environment.NewLine + "chunk read", log);
		Assert.Contains("Glass = 0x" + BlockTypes.Glass.id.ToString("x2"), log);
		Assert.Contains("Warning: Start", log);
	}

	[Fact]
	public void TheMenuTurnsTheProfilerOnAndLogsTheLargestObjectsEachMinute()
	{
		Profiler.enabled = false;
		Host.Start(dataFolder);
		Assert.True(Profiler.enabled);
		Assert.Equal("profiler.log", Profiler.logFile);

		Host.Command("wait 59", TextWriter.Null);
		Assert.DoesNotContain("consumes", console.ToString());
		Host.Command("wait 2", TextWriter.Null);
		int[] sizes = Regex.Matches(console.ToString(), @"consumes (\d+) bytes").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
		Assert.Equal(10, sizes.Length);
		Assert.Equal(sizes.OrderByDescending(s => s), sizes);
		Assert.True(sizes[9] > 0);
		Assert.Contains("From the gc", console.ToString());
	}

	[Fact]
	public void TheMenuHoldsThePlayGamesSignInSoAchievementsAskItAndSteamStepsAside()
	{
		GooglePlayServicesManager.instance = null;
		Host.Start(dataFolder);
		Assert.Contains("GPGS: failed to authenticate user", console.ToString());
		Assert.False(new GPAchievements().Init());
		Assert.Null(GameObject.Find("Steam"));
	}
}
