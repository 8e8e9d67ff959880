using System.IO;
using System.Text.RegularExpressions;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;

/// <summary>The menu's cloud window: signing in to Dropbox, uploading a world and a character, installing them back, the sync.</summary>
public class CloudTests : EngineTest
{
	readonly StringWriter screen = new StringWriter();

	void Do(params string[] lines) { foreach (string line in lines) Host.Command(line, screen); }

	string Labels()
	{
		screen.GetStringBuilder().Clear();
		Do("labels");
		return screen.ToString();
	}

	string Cloud(params string[] path) { return Path.Combine(dataFolder, "cloud", Path.Combine(path)); }

	/// <summary>The menu, with a world (a glass block saved in it) and a character, and the cloud window open.</summary>
	WorldManager OpenCloud()
	{
		Host.Start(dataFolder);
		var manager = Object.FindObjectOfType<WorldManager>();
		IWorldPersistence world = manager.Create("Castle", "my seed", WorldMode.Creative);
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
		Assert.Contains("Menu/Cloud/Account/Name: Not logged in", Labels());
		Do("click Menu/Cloud/Account/Login", "wait 0.2");
		Assert.Contains("Menu/Cloud/Account/Login/Label: Logout", Labels());

		Do("click Menu/Cloud/MyWorlds/Table/Castle", "wait 0.2");
		Assert.Contains("Menu/Question/Message: Successfully uploaded world Castle", Labels());
		Assert.DoesNotContain("Menu/Cloud/", Labels());
		Do("click Menu/Question/OK", "click Menu/Cloud/MyChars/Table/Ann", "wait 0.2", "click Menu/Question/OK");
		Assert.True(File.Exists(Cloud("dropbox", "worlds", "Castle.zip")));
		Assert.True(File.Exists(Cloud("dropbox", "characters", "Ann.chr")));

		manager.Delete("Castle");
		CharPrefs.DeleteCharacter("Ann");
		Do("click Menu/Cloud/AvailableWorlds/Table/Castle", "wait 0.2");
		Assert.Contains("Menu/Question/Message: Successfully downloaded world Castle", Labels());
		Do("click Menu/Question/OK", "click Menu/Cloud/AvailableChars/Table/Ann", "wait 0.2");
		Assert.Contains("Menu/Question/Message: Successfully downloaded character Ann", Labels());

		Assert.Contains("Ann", CharPrefs.GetCharacters());
		IWorldPersistence installed = manager.Load("Castle");
		Assert.Equal("my seed", installed.seed);
		Assert.Equal(WorldMode.Creative, installed.Mode);
		var loaded = new Chunk(new Vector3i(0, 16, 0));
		Assert.True(installed.LoadChunk(loaded));
		Assert.Equal(new Block(BlockTypes.Glass, 5), loaded[3, 2, 4]);
		Assert.Empty(Directory.GetFiles(Path.Combine(dataFolder, "tmp")));
	}

	[Fact]
	public void ListsAreReadAgainOnOpeningAndSigningOutClearsTheCloudRows()
	{
		OpenCloud();
		Do("click Menu/Cloud/Account/Login", "wait 0.2", "click Menu/Cloud/MyWorlds/Table/Castle", "wait 0.2", "click Menu/Question/OK", "wait 0.2");
		Assert.Single(Regex.Matches(Labels(), "MyWorlds/Table/.*: Castle"));
		Assert.Single(Regex.Matches(Labels(), "AvailableWorlds/Table/.*: Castle"));

		Do("click Menu/Cloud/Account/Login", "wait 0.2");
		Assert.Contains("Menu/Cloud/Account/Name: Not logged in", Labels());
		Assert.DoesNotContain("AvailableWorlds/Table/", Labels());
	}

	[Fact]
	public void SyncAsksForTheFullVersionAndOnceBoughtSignsInAndUploadsEveryWorldAndCharacter()
	{
		OpenCloud();
		Do("click Menu/Cloud/Sync");
		Assert.Contains("Menu/Question/Message: If you purchase the full version", Labels());
		Do("click Menu/Question/OK", "wait 1");
		Assert.False(Directory.Exists(Cloud("sandbox")));

		IfPremium.Activate();
		Do("click Menu/Cloud/Sync", "wait 2");
		Assert.True(File.Exists(Cloud("sandbox", "worlds", "Castle.zip")));
		Assert.True(File.Exists(Cloud("sandbox", "characters", "Ann.chr")));
		Assert.Equal(1f, Object.FindObjectOfType<SynchronizeZip>().fillLevel.fillAmount);
		Assert.False(Object.FindObjectOfType<SynchronizeZip>().indicator.activeSelf);
	}
}
