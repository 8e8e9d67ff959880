using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the engine stand-in anew, with an empty data folder of its own.</summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	protected EngineTest()
	{
		EngineLoop.Reset(dataFolder);
		// A new run starts unpaused (a window left open by an earlier test paused the game through statics).
		Inventory.isPaused = InventoryAccess.isPaused = false;
		// Today's daily diamonds are had, so their window (which a first run opens five seconds in) stays shut.
		PlayerPrefs.SetString("Daily Diamonds", DateTime.Now.ToString());
		PlayerPrefs.Save();
		Console.SetOut(log);
	}

	/// <summary>What the game writes to the console (the log), for the test to read; the console comes back at the end.</summary>
	protected readonly StringWriter log = new StringWriter();
	readonly TextWriter standardOutput = Console.Out;

	protected readonly StringWriter screen = new StringWriter();

	/// <summary>Types the lines, as a person does at the host.</summary>
	protected void Do(params string[] lines) { foreach (string line in lines) Host.Command(line, screen); }

	/// <summary>What the `labels` command prints: the text of the active labels.</summary>
	protected string Labels()
	{
		screen.GetStringBuilder().Clear();
		Do("labels");
		return screen.ToString();
	}

	/// <summary>What the `where` command prints: where the player stands, the time and weather, the sounds playing.</summary>
	protected string Where()
	{
		screen.GetStringBuilder().Clear();
		Do("where");
		return screen.ToString();
	}

	/// <summary>The play scene's hub (GUI): its windows, the tools in hand, the player's motor.</summary>
	protected static Inventory Hub { get { return GameObject.FindWithTag("Settings").GetComponent<Inventory>(); } }

	public virtual void Dispose()
	{
		Console.SetOut(standardOutput);
		EngineLoop.Reset(Path.GetTempPath());
		try { Directory.Delete(dataFolder, true); } catch (IOException) { }
	}
}
