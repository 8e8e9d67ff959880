/*
 * Drives the menu's cloud window through typed host commands, then checks the labels on screen and
 * the files under the data folder's cloud directory. Each test begins with OpenCloud, which starts
 * the host, makes a world holding one saved chunk and a character, and opens the window. Do feeds
 * lines to the host and always ends with a labels command. Cloud builds paths under
 * dataFolder/cloud, where uploads land in a dropbox or sandbox folder.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;

/// <summary>The menu's cloud window: signing in to Dropbox, uploading a world and a character, installing them back, the sync.</summary>
public class CloudTests : EngineTest
{
	/// <summary>Types the lines, then reads the screen: the text of the active labels.</summary>
	static new string Do(params string[] lines)
	{
		// All commands write to this one writer, so the returned text holds everything printed
		// during the call, not only the final labels.
		var screen = new StringWriter();
		// Because labels is appended, Do() with no lines still returns the current screen.
		foreach (string line in lines.Append("labels")) Host.Command(line, screen);
		return screen.ToString();
	}

	/// <summary>
	/// Example: Cloud("dropbox", "worlds", "Castle.zip") gives
	/// dataFolder/cloud/dropbox/worlds/Castle.zip.
	/// </summary>
	string Cloud(params string[] path) { return Path.Combine(dataFolder, "cloud", Path.Combine(path)); }

	/// <summary>The menu, with a world (a glass block saved in it) and a character, and the cloud window open.</summary>
	WorldManager OpenCloud()
	{
		Host.Start(dataFolder);
		var manager = Object.FindObjectOfType<WorldManager>();
		IWorldPersistence world = manager.Create("Castle", "my seed", WorldMode.Creative);
		// The glass block at (3, 2, 4) with data 5, in the chunk at (0, 16, 0), is what the first
		// test reads back after the round trip, so these values must match its asserts.
		var chunk = new Chunk(new Vector3i(0, 16, 0));
		chunk[3, 2, 4] = new Block(BlockTypes.Glass, 5);
		world.SaveChunk(chunk);
		CharPrefs.Create("Ann");
		Do("click Menu/Main/Cloud", "wait 0.2");
		return manager;
	}

	[Fact]
	public void WorldAndCharacterUploadedToTheCloudAreListedAndInstalledBack()
	{
		WorldManager manager = OpenCloud();
		Assert.Contains("Menu/Cloud/Account/Name: Not logged in", Do());
		Assert.Contains("Menu/Cloud/Account/Login/Label: Logout", Do("click Menu/Cloud/Account/Login", "wait 0.2"));

		string screen = Do("click Menu/Cloud/MyWorlds/Table/Castle", "wait 0.2");
		Assert.Contains("Menu/Question/Message: Successfully uploaded world Castle", screen);
		// While the result question shows, no label under Menu/Cloud/ is active.
		Assert.DoesNotContain("Menu/Cloud/", screen);
		Do("click Menu/Question/OK", "click Menu/Cloud/MyChars/Table/Ann", "wait 0.2", "click Menu/Question/OK");
		// Signed in through the login button, uploads land under dropbox; the sync test finds them
		// under sandbox instead.
		Assert.True(File.Exists(Cloud("dropbox", "worlds", "Castle.zip")));
		Assert.True(File.Exists(Cloud("dropbox", "characters", "Ann.chr")));

		// With the local copies deleted, the checks below pass only if the downloads restored
		// them.
		manager.Delete("Castle");
		CharPrefs.DeleteCharacter("Ann");
		Assert.Contains("Menu/Question/Message: Successfully downloaded world Castle", Do("click Menu/Cloud/AvailableWorlds/Table/Castle", "wait 0.2"));
		Assert.Contains("Menu/Question/Message: Successfully downloaded character Ann", Do("click Menu/Question/OK", "click Menu/Cloud/AvailableChars/Table/Ann", "wait 0.2"));

		Assert.Contains("Ann", CharPrefs.GetCharacters());
		IWorldPersistence installed = manager.Load("Castle");
		Assert.Equal("my seed", installed.seed);
		Assert.Equal(WorldMode.Creative, installed.Mode);
		var loaded = new Chunk(new Vector3i(0, 16, 0));
		Assert.True(installed.LoadChunk(loaded));
		Assert.Equal(new Block(BlockTypes.Glass, 5), loaded[3, 2, 4]);
		// Installing leaves nothing in the data folder's tmp directory.
		Assert.Empty(Directory.GetFiles(Path.Combine(dataFolder, "tmp")));
	}

	[Fact]
	public void ListsAreReadAgainOnOpeningAndSigningOutClearsTheCloudRows()
	{
		OpenCloud();
		string screen = Do("click Menu/Cloud/Account/Login", "wait 0.2", "click Menu/Cloud/MyWorlds/Table/Castle", "wait 0.2", "click Menu/Question/OK", "wait 0.2");
		// Exactly one Castle row in each list shows that reading the lists again did not add
		// duplicates.
		Assert.Single(Regex.Matches(screen, "MyWorlds/Table/.*: Castle"));
		Assert.Single(Regex.Matches(screen, "AvailableWorlds/Table/.*: Castle"));

		screen = Do("click Menu/Cloud/Account/Login", "wait 0.2");
		Assert.Contains("Menu/Cloud/Account/Name: Not logged in", screen);
		// Signing out removes every row of the cloud's world list.
		Assert.DoesNotContain("AvailableWorlds/Table/", screen);
	}

	[Fact]
	public void SyncAsksForTheFullVersionAndOnceBoughtSignsInAndUploadsEveryWorldAndCharacter()
	{
		OpenCloud();
		Assert.Contains("Menu/Question/Message: If you purchase the full version", Do("click Menu/Cloud/Sync"));
		Do("click Menu/Question/OK", "wait 1");
		// Without the purchase, the sync made no sandbox folder.
		Assert.False(Directory.Exists(Cloud("sandbox")));

		// Bought (by the test: billing never completes a purchase); a world made since the window opened is synced too,
		// and the window's list of your worlds is read again at the end.
		IfPremium.Activate();
		Object.FindObjectOfType<WorldManager>().Create("Dale", "seed", WorldMode.Survival);
		Assert.DoesNotContain("MyWorlds/Table/Row(Clone)/Name: Dale", Do());
		string screen = Do("click Menu/Cloud/Sync", "wait 2");
		Assert.True(File.Exists(Cloud("sandbox", "worlds", "Castle.zip")));
		Assert.True(File.Exists(Cloud("sandbox", "worlds", "Dale.zip")));
		Assert.True(File.Exists(Cloud("sandbox", "characters", "Ann.chr")));
		var sync = Object.FindObjectOfType<SynchronizeZip>();
		// After the sync the progress bar is full and the busy indicator is hidden.
		Assert.Equal(1f, sync.fillLevel.fillAmount);
		Assert.False(sync.indicator.activeSelf);
		Assert.Contains("MyWorlds/Table/Row(Clone)/Name: Dale", screen);
		// Unity logs this text when SendMessage finds no receiver; the sync must not cause it.
		Assert.DoesNotContain("has no receiver", log.ToString());
	}
}
