using System.IO;
using System.Linq;
using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;

/// <summary>The jobs played as a person plays them: through the host's scenes and typed commands.</summary>
public class HostTests : EngineTest
{
	readonly StringWriter screen = new StringWriter();

	void Do(params string[] lines) { foreach (string line in lines) Host.Command(line, screen); }

	string Labels()
	{
		screen.GetStringBuilder().Clear();
		Do("labels");
		return screen.ToString();
	}

	void CreateWorld(string name, string seed)
	{
		Do("click Menu/Main/Play", "click Menu/Worlds/List/New World/Button",
			"type Menu/NewWorld/Name " + name, "type Menu/NewWorld/Seed " + seed, "click Menu/NewWorld/Create");
	}

	void CreateCharacterAndPlay(string name)
	{
		Do("click Menu/Profiles/List/New Character/Play", "type Menu/ProfileName/Name " + name, "click Menu/ProfileName/Create", "wait 6");
	}

	[Fact]
	public void CreateWorldMakesItsFolderAndRefusesTheSameNameAgain()
	{
		Host.Start(dataFolder);
		CreateWorld("Hill", "flat");
		Assert.True(Directory.Exists(Path.Combine(dataFolder, "worlds", "Hill")));
		Assert.Equal("Hill", PlayerPrefs.GetString("DefaultWorld"));
		Assert.Equal("flat", TerrainLoader.GlobalPersistence.seed);

		Do("click Menu/Profiles/Back", "click Menu/Worlds/List/New World/Button", "type Menu/NewWorld/Name Hill", "click Menu/NewWorld/Create");
		Assert.Contains("Menu/Error/Message: World: [00FF00]Hill[-], already exists", Labels());
	}

	[Fact]
	public void WorldsAreListedLoadedAndDeletedAfterConfirming()
	{
		Host.Start(dataFolder);
		CreateWorld("Hill", "flat");
		Do("click Menu/Profiles/Back", "click Menu/Worlds/List/New World/Button", "type Menu/NewWorld/Name Dale", "click Menu/NewWorld/Create", "click Menu/Profiles/Back");
		string listed = Labels();
		Assert.Contains(": Hill", listed);
		Assert.Contains(": Dale", listed);

		Do("click Menu/Worlds/List/Hill/Play");
		Assert.Equal("Hill", WorldManager.loadedWorldName);
		Do("click Menu/Profiles/Back", "click Menu/Worlds/List/Dale/Delete", "click Menu/Question/Yes");
		Assert.False(Directory.Exists(Path.Combine(dataFolder, "worlds", "Dale")));
		Assert.DoesNotContain(": Dale", Labels());
	}

	[Fact]
	public void CharactersAreCreatedListedAndRefusedTwice()
	{
		Host.Start(dataFolder);
		CreateWorld("Hill", "flat");
		Do("click Menu/Profiles/List/New Character/Play", "type Menu/ProfileName/Name Ann", "click Menu/ProfileName/Create");
		Assert.True(File.Exists(Path.Combine(dataFolder, "characters", "Ann.chr")));
		Assert.Equal("Ann", PlayerPrefs.GetString("DefaultCharacter"));

		Host.Start(dataFolder);
		Do("click Menu/Main/Play", "click Menu/Worlds/List/Hill/Play");
		Assert.Contains(": Ann", Labels());
		Do("click Menu/Profiles/List/New Character/Play", "type Menu/ProfileName/Name Ann", "click Menu/ProfileName/Create");
		Assert.Contains("Menu/ProfileName/Error: Character: [FF0000]Ann[-], already exists!", Labels());
	}

	[Fact]
	public void PlayingStreamsTheWorldAroundThePlayerOnItsSurface()
	{
		Host.Start(dataFolder);
		CreateWorld("Hill", "flat");
		CreateCharacterAndPlay("Ann");
		Assert.Equal("PlayingMobile", Application.loadedLevelName);
		TerrainLoader terrain = Object.FindObjectOfType<TerrainLoader>();
		Assert.True(terrain.world.ChunkCount > 0);
		Transform player = GameObject.FindWithTag("Player").transform;
		Assert.False(terrain.world[Mathf.FloorToInt(player.position.x), Mathf.FloorToInt(player.position.y), Mathf.FloorToInt(player.position.z)].IsSolid);

		Vector3 start = player.position;
		Do("key W 2");
		Assert.True(Vector3.Distance(start, player.position) > 1f);
	}

	[Fact]
	public void LeavingSavesThePlayerAndTheWorldAndLoadingGivesThemBack()
	{
		Host.Start(dataFolder);
		CreateWorld("Hill", "flat");
		CreateCharacterAndPlay("Ann");
		Do("key W 2");
		Vector3 left = GameObject.FindWithTag("Player").transform.position;
		GameObject.FindWithTag("Settings").SendMessage("ExitToMenu");
		Do("wait 8");
		Assert.Equal("Menu", Application.loadedLevelName);

		Do("click Menu/Main/Play", "click Menu/Worlds/List/Hill/Play", "click Menu/Profiles/List/Ann/Play", "wait 6");
		Assert.Equal("PlayingMobile", Application.loadedLevelName);
		Assert.True(Vector3.Distance(left, GameObject.FindWithTag("Player").transform.position) < 0.5f);
	}
}
