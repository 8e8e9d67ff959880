/*
 * Each test starts the menu with Host.Start on the test's data folder and reads the captured log
 * to check what it set up. This covers routing the engine log by level, the profiler and its
 * report each minute, and the platform sign-in.
 */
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
	[Fact]
	public void TheMenuSendsTheEnginesLogToTheConsoleByLevelWithTheBlockTable()
	{
		LogManager.Configure(new NullAppender());
		// This is logged under a NullAppender before the start, so it must not reach the console.
		LogManager.Log(typeof(Chunk), Level.Error, "before the start");
		Host.Start(dataFolder);
		LogManager.Log(typeof(Chunk), Level.Error, "chunk lost");
		LogManager.Log(typeof(Chunk), Level.Warn, "chunk late");
		LogManager.Log(typeof(Chunk), Level.Info, "chunk read");

		string written = log.ToString();
		Assert.DoesNotContain("before the start", written);
		Assert.Contains("Error: chunk lost", written);
		Assert.Contains("Warning: chunk late", written);
		// Info lines carry no prefix: the message follows straight after a line break.
		Assert.Contains(Environment.NewLine + "chunk read", written);
		// The block table prints ids as two lowercase hex digits; an id of 20 would read 0x14.
		Assert.Contains("Glass = 0x" + BlockTypes.Glass.id.ToString("x2"), written);
		Assert.Contains("Warning: Start", written);
	}

	[Fact]
	public void TheMenuTurnsTheProfilerOnAndLogsTheLargestObjectsEachMinute()
	{
		Profiler.enabled = false;
		Host.Start(dataFolder);
		Assert.True(Profiler.enabled);
		Assert.Equal("profiler.log", Profiler.logFile);

		// After 59 s there is no report yet; two more seconds pass the minute.
		Host.Command("wait 59", TextWriter.Null);
		Assert.DoesNotContain("consumes", log.ToString());
		Host.Command("wait 2", TextWriter.Null);
		int[] sizes = Regex.Matches(log.ToString(), @"consumes (\d+) bytes").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
		// Exactly ten sizes are listed, ordered from largest down, and even the smallest is above
		// zero.
		Assert.Equal(10, sizes.Length);
		Assert.Equal(sizes.OrderByDescending(s => s), sizes);
		Assert.True(sizes[9] > 0);
		Assert.Contains("From the gc", log.ToString());
	}

	[Fact]
	public void TheMenuHoldsThePlayGamesSignInSoAchievementsAskItAndSteamStepsAside()
	{
		// With no manager instance set, the start must make one. The log shows the sign-in
		// failing, after which achievements report Init as false and no Steam object is made.
		GooglePlayServicesManager.instance = null;
		Host.Start(dataFolder);
		Assert.Contains("GPGS: failed to authenticate user", log.ToString());
		Assert.False(new GPAchievements().Init());
		Assert.Null(GameObject.Find("Steam"));
	}
}
