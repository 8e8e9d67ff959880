/*
 * Plays the game end to end through the host: menus are clicked, names typed and time waited by
 * command lines, and results are read back from the printed labels, the data folder and the play
 * scene. Play creates the world Hill with the flat seed and the character Ann, then waits for the
 * play scene. LeaveAndPlay goes back to the menu through the settings and returns with a given
 * character. Tests that reopen a world rely on what leaving saved, so each leave waits 8 s before
 * the menu is used.
 */
using System.IO;
using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;

/// <summary>The jobs played as a person plays them: through the host's scenes and typed commands.</summary>
public partial class HostTests : EngineTest
{
	/// <summary>
	/// Reads a file of the world Hill from the data folder, so the world must have been created
	/// first.
	/// </summary>
	string World(string file) { return File.ReadAllText(Path.Combine(dataFolder, "worlds", "Hill", file)); }

	void CreateWorld(string name)
	{
		// After Create, the profile screen is open, so callers either pick a character there or
		// click Back.
		Do("click Menu/Main/Play", "click Menu/Worlds/List/New World/Button", "type Menu/NewWorld/Name " + name,
			"type Menu/NewWorld/Seed flat", "click Menu/NewWorld/Create");
	}

	/// <summary>A new world, then a new character, which starts the play scene.</summary>
	Transform Play()
	{
		Host.Start(dataFolder);
		CreateWorld("Hill");
		// Six seconds cover the fade into the play scene; the scene test below shows that the Menu
		// is still loaded after 1 s and PlayingMobile after 6.
		Do("click Menu/Profiles/List/New Character/Play", "type Menu/ProfileName/Name Ann", "click Menu/ProfileName/Create", "wait 6");
		return GameObject.FindWithTag("Player").transform;
	}

	/// <summary>
	/// Floors each coordinate to index the loaded world's block grid. A position outside the loaded
	/// chunks reads as Unknown, which the streaming test relies on.
	/// </summary>
	static Block At(Vector3 p) { return Object.FindObjectOfType<TerrainLoader>().world[Mathf.FloorToInt(p.x), Mathf.FloorToInt(p.y), Mathf.FloorToInt(p.z)]; }

	[Fact]
	public void CreateWorldWritesItsFolderAndRefusesTheSameNameAgain()
	{
		Host.Start(dataFolder);
		Do("click Menu/Main/Play", "click Menu/Worlds/List/New World/Button", "type Menu/NewWorld/Name Hill",
			"type Menu/NewWorld/Seed flat", "click Menu/NewWorld/Mode/Creative", "click Menu/NewWorld/Create");
		Assert.Equal("flat", World("seed"));
		Assert.Equal("Creative", World("mode"));
		// The version file is only checked for containing "2" in quotes; it is not parsed.
		Assert.Contains("\"2\"", World("version"));
		Assert.Equal("Hill", PlayerPrefs.GetString("DefaultWorld"));

		Do("click Menu/Profiles/Back");
		CreateWorld("Hill");
		// Creating a second world with the same name is refused, with a message in the error
		// window.
		Assert.Contains("Menu/Error/Message: World: [00FF00]Hill[-], already exists. Pick a different name.", Labels());
	}

	[Fact]
	public void WorldsAreListedLoadedAndDeletedAfterConfirming()
	{
		Host.Start(dataFolder);
		CreateWorld("Hill");
		Do("click Menu/Profiles/Back");
		CreateWorld("Dale");
		Do("click Menu/Profiles/Back");
		Assert.Contains("/Name: Hill", Labels());
		Assert.Contains("/Name: Dale", Labels());

		Do("click Menu/Worlds/List/Hill/Play");
		Assert.Equal("flat", TerrainLoader.GlobalPersistence.seed);
		Do("click Menu/Profiles/Back", "click Menu/Worlds/List/Dale/Delete");
		// Delete alone only asks; the folder stays until Yes is clicked in the question window.
		Assert.True(Directory.Exists(Path.Combine(dataFolder, "worlds", "Dale")));
		Do("click Menu/Question/Yes");
		Assert.False(Directory.Exists(Path.Combine(dataFolder, "worlds", "Dale")));
		Assert.DoesNotContain("/Name: Dale", Labels());
	}

	[Fact]
	public void CharactersAreCreatedListedRefusedTwiceAndDeleted()
	{
		Play();
		Assert.True(File.Exists(Path.Combine(dataFolder, "characters", "Ann.chr")));
		Assert.Equal("Ann", PlayerPrefs.GetString("DefaultCharacter"));

		Host.Start(dataFolder);
		Do("click Menu/Main/Play", "click Menu/Worlds/List/Hill/Play");
		Assert.Contains("/Name: Ann", Labels());
		Do("click Menu/Profiles/List/New Character/Play", "type Menu/ProfileName/Name Ann", "click Menu/ProfileName/Create");
		Assert.Contains("Menu/ProfileName/Error: Character: [FF0000]Ann[-], already exists!", Labels());

		Do("click Menu/ProfileName/Back", "click Menu/Profiles/List/Ann/Delete", "click Menu/Question/Yes");
		Assert.False(File.Exists(Path.Combine(dataFolder, "characters", "Ann.chr")));
		Assert.DoesNotContain("/Name: Ann", Labels());
	}

	[Fact]
	public void TheWorldStreamsAroundThePlayerAndDropsWhatIsLeftBehind()
	{
		Transform player = Play();
		IWorld world = Object.FindObjectOfType<TerrainLoader>().world;
		Vector3 start = player.position;
		Assert.True(world.ChunkCount > 0);
		// At the start, the point 120 units ahead is outside the loaded area and reads as Unknown.
		// After 40 s of walking forward it is loaded, and the start point is dropped.
		Assert.Equal(BlockTypes.Unknown, At(start + new Vector3(0f, 0f, 120f)).type);

		Do("key W 40");
		Assert.NotEqual(BlockTypes.Unknown, At(start + new Vector3(0f, 0f, 120f)).type);
		Assert.Equal(BlockTypes.Unknown, At(start).type);
	}

	[Fact]
	public void ThePlayerSpawnsOnTheSurfaceAndWalksWithTheKeys()
	{
		Transform player = Play();
		Vector3 start = player.position;
		// The cell 1.5 below the player is solid ground, and the player's own cell is air.
		Assert.True(At(start + Vector3.down * 1.5f).IsSolid);
		Assert.False(At(start).IsSolid);

		Do("key W 2", "key D 1");
		Assert.True(player.position.z - start.z > 5f);
		Assert.True(player.position.x - start.x > 1.5f);
		// With a precision of 2, the heights are compared rounded to two decimals, so the walk is
		// expected to stay level.
		Assert.Equal(start.y, player.position.y, 2);
		Assert.False(At(player.position).IsSolid);
	}

	[Fact]
	public void ThePlayScenesFadeInAndTheSettingsLeadBackToTheMenu()
	{
		Host.Start(dataFolder);
		CreateWorld("Hill");
		Do("click Menu/Profiles/List/New Character/Play", "type Menu/ProfileName/Name Ann", "click Menu/ProfileName/Create", "wait 1");
		Assert.Equal("Menu", Application.loadedLevelName);
		Do("wait 5");
		Assert.Equal("PlayingMobile", Application.loadedLevelName);
		// The Fade object is gone once the fade-in has finished.
		Assert.Null(GameObject.Find("Fade"));

		Do("click GUI/hud/Settings", "click GUI/Settings/Menu", "wait 1");
		Assert.Equal("PlayingMobile", Application.loadedLevelName);
		Do("wait 6");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Contains("Menu/Main/Play/Label: Play", Labels());
	}

	[Fact]
	public void LeavingSavesThePlayerAndTheWorldAndLoadingGivesThemBack()
	{
		Transform player = Play();
		Do("key W 2");
		Vector3 left = player.position;
		// A glass block at the origin cell marks a change that must survive saving and loading.
		Object.FindObjectOfType<TerrainLoader>().world[0, 0, 0] = new Block(BlockTypes.Glass);
		// Eight seconds let the change back to the Menu scene finish; the scene test shows that it
		// takes more than 1 s.
		Do("click GUI/hud/Settings", "click GUI/Settings/Menu", "wait 8");

		Do("click Menu/Main/Play", "click Menu/Worlds/List/Hill/Play", "click Menu/Profiles/List/Ann/Play", "wait 6");
		Assert.Equal("PlayingMobile", Application.loadedLevelName);
		Assert.True(Vector3.Distance(left, GameObject.FindWithTag("Player").transform.position) < 0.2f);
		Assert.Equal(BlockTypes.Glass, Object.FindObjectOfType<TerrainLoader>().world[0, 0, 0].type);
	}

	void LeaveAndPlay(string character)
	{
		Do("click GUI/hud/Settings", "click GUI/Settings/Menu", "wait 8", "click Menu/Main/Play", "click Menu/Worlds/List/Hill/Play");
		// Bob is created anew whenever he is asked for, so he can be passed only once per test;
		// any other name must already be in the list.
		if (character == "Bob")
			Do("click Menu/Profiles/List/New Character/Play", "type Menu/ProfileName/Name Bob", "click Menu/ProfileName/Create", "wait 6");
		else
			Do("click Menu/Profiles/List/" + character + "/Play", "wait 6");
	}

	[Fact]
	public void TheBagBelongsToTheCharacterAndComesBackInItsSlots()
	{
		Play();
		var collector = GameObject.FindWithTag("Inventory").GetComponent<InventoryCollector>();
		collector.Collect("Pickaxe", 0, 60);
		collector.Collect("Dirt", 0, 5);
		// The Dirt is moved from the quick slot bar into bag slot 7, so the check after reloading
		// can look for it at that exact slot.
		Do("key I", "click right GUI/quickSlotBar/Dirt", "click right GUI/inventoryGameObject/invInventory/Slot 7", "key I");

		LeaveAndPlay("Bob");
		Do("key I");
		Assert.DoesNotContain("Name: Dirt", Labels());
		Assert.DoesNotContain("Name: Pickaxe", Labels());

		Do("key I");
		LeaveAndPlay("Ann");
		Do("key I");
		System.Console.WriteLine("LABELS " + Labels() + Application.loadedLevelName + " open " + Inventory.Instance.isWindowOpen() + " bar " + Inventory.Instance.quickSlotBar.activeInHierarchy + " " + Inventory.Instance.quickSlots.Count + " input " + (UIInput.current != null));
		Assert.Contains("GUI/inventoryGameObject/invInventory/Slot 7/Count: 5", Labels());
		Assert.Contains("GUI/quickSlotBar/Slot 0/Name: Pickaxe", Labels());
		// 60 of the pickaxe's 100 units gives a fill of 0.6.
		Assert.Equal(0.6f, GameObject.Find("GUI/quickSlotBar/Slot 0").GetComponent<UIItemSlot>().filledBar.fillAmount);
	}

	[Fact]
	public void AChestOpensWithATapAndKeepsWhatIsPutInItAtItsPlace()
	{
		Play();
		Transform eye = Camera.main.transform;
		Vector3 at = eye.position + eye.forward * 2f;
		// A Safebox placed two units ahead of the camera is what the left click then opens.
		Object.FindObjectOfType<TerrainLoader>().world[Mathf.FloorToInt(at.x), Mathf.FloorToInt(at.y), Mathf.FloorToInt(at.z)] = new Block(BlockTypes.Safebox);
		GameObject.FindWithTag("Inventory").GetComponent<InventoryCollector>().Collect("Sand", 0, 4);
		// Backspace closes the chest window; the assertion shows that Sand is then in no visible
		// slot.
		Do("wait 0.2", "key Mouse0", "click right GUI/quickSlotBar/Sand", "click right GUI/inventoryGameObject/invChest/Slot 3", "key Backspace");
		Assert.DoesNotContain("Name: Sand", Labels());

		LeaveAndPlay("Ann");
		Do("key Mouse0");
		// After leaving and reloading, the 4 Sand are back in chest slot 3, so the chest's
		// contents are saved with the world at that block.
		Assert.Contains("GUI/inventoryGameObject/invChest/Slot 3/Count: 4", Labels());
	}

	[Fact]
	public void TheGamesOwnButtonsFromTheInputSettingsReachTheHub()
	{
		Play();
		Inventory hub = Hub;
		Do("key I");
		Assert.True(hub.inventoryGameObject.activeInHierarchy);
		Do("key Backspace");
		Assert.False(hub.inventoryGameObject.activeInHierarchy);
		EngineLoop.SetKey(KeyCode.Keypad4, true);
		// Keypad4 drives the DPad X axis to -1, which only the input settings can map.
		Assert.Equal(-1f, Input.GetAxis("DPad X"));
		EngineLoop.SetKey(KeyCode.Keypad4, false);
	}
}
