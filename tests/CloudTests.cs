using System.IO;
using System.Linq;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using Boxit;
using UnityEngine;
using Xunit;

/// <summary>The cloud window of the menu: linking the Dropbox account, uploading a world, installing it back.</summary>
public class CloudTests : EngineTest
{
	GameObject menu, cloud, ok;
	MenuActions actions;
	DropboxLogin login;
	ListMyWorlds myWorlds;
	ListAvailableWorlds availableWorlds;

	static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static UILabel Label(GameObject parent, string name)
	{
		return Child(parent, name).AddComponent<UILabel>();
	}

	static GameObject Button(GameObject parent, string name, GameObject target, string functionName)
	{
		GameObject button = Child(parent, name);
		button.AddComponent<BoxCollider>();
		var message = button.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = functionName;
		return button;
	}

	/// <summary>A list's row: its name, and a tap sends OnClickItem(row) to the list.</summary>
	static GameObject Row(GameObject list)
	{
		return EngineLoop.Asset(() =>
		{
			var row = new GameObject("Row");
			Label(row, "Name");
			row.AddComponent<BoxCollider>();
			var message = row.AddComponent<UIButtonMessage>();
			message.target = list;
			message.functionName = "OnClickItem";
			return row;
		});
	}

	/// <summary>The menu with its question dialog and the cloud window (closed), as the menu scene holds them.</summary>
	void BuildMenu()
	{
		menu = new GameObject("Menu");
		actions = menu.AddComponent<MenuActions>();
		actions.mainGamePanel = Child(menu, "Main");
		actions.settingsGamePanel = Child(menu, "Settings");
		actions.profilesGamePanel = Child(menu, "Profiles");
		GameObject question = Child(menu, "Question");
		var confirm = question.AddComponent<UIConfirm>();
		confirm.label = Label(question, "Message");
		confirm.yesButton = Button(question, "Yes", question, "OnClickYes");
		confirm.noButton = Button(question, "No", question, "OnClickNo");
		confirm.okButton = ok = Button(question, "OK", question, "OnClickYes");
		actions.question = confirm;
		question.SetActive(false);
		var client = menu.AddComponent<BoxitClient>();

		cloud = Child(menu, "Cloud");
		cloud.SetActive(false);
		GameObject account = Child(cloud, "Account");
		login = account.AddComponent<DropboxLogin>();
		login.client = client;
		login.label = Label(account, "Name");
		login.loginLogout = Label(Button(account, "Login", account, "ToogleLogin"), "Label");

		GameObject mine = Child(cloud, "MyWorlds");
		myWorlds = mine.AddComponent<ListMyWorlds>();
		myWorlds.myWindow = cloud;
		myWorlds.client = client;
		myWorlds.menuActions = actions;
		myWorlds.table = mine.AddComponent<UITable>();
		myWorlds.template = Row(mine);

		GameObject available = Child(cloud, "AvailableWorlds");
		availableWorlds = available.AddComponent<ListAvailableWorlds>();
		availableWorlds.myWindow = cloud;
		availableWorlds.client = client;
		availableWorlds.menuActions = actions;
		availableWorlds.dropboxLogin = login;
		availableWorlds.table = available.AddComponent<UITable>();
		availableWorlds.template = Row(available);
	}

	static GameObject[] Rows(MonoBehaviour list)
	{
		return list.transform.Cast<Transform>().Select(t => t.gameObject).Where(g => g).ToArray();
	}

	static void Click(GameObject button)
	{
		button.SendMessage("OnClick");
		EngineLoop.Run(0.2f);
	}

	[Fact]
	public void WorldUploadedToTheCloudIsListedAndInstalledBackWithItsBlocksSeedAndMode()
	{
		var manager = new GameObject("Worlds").AddComponent<WorldManager>();
		IWorldPersistence world = manager.Create("Castle", "my seed", WorldMode.Creative);
		var chunk = new Chunk(new Vector3i(0, 16, 0));
		chunk[3, 2, 4] = new Block(BlockTypes.Glass, 5);
		world.SaveChunk(chunk);
		BuildMenu();

		cloud.SetActive(true);
		EngineLoop.Run(0.2f);
		Assert.Equal("Not logged in", login.label.text);
		Click(login.transform.Find("Login").gameObject);
		Assert.Equal("Logout", login.loginLogout.text);

		GameObject mine = Assert.Single(Rows(myWorlds));
		Assert.Equal("Castle", mine.GetComponentInChildren<UILabel>().text);
		Click(mine);
		Assert.True(File.Exists(Path.Combine(dataFolder, "cloud", "dropbox", "worlds", "Castle.zip")));
		Assert.Equal("Successfully uploaded world Castle", actions.question.label.text);
		Assert.False(cloud.activeSelf);

		manager.Delete("Castle");
		Click(ok);
		Assert.True(cloud.activeSelf);
		GameObject remote = Assert.Single(Rows(availableWorlds));
		Assert.Equal("Castle", remote.GetComponentInChildren<UILabel>().text);
		Click(remote);
		Assert.Equal("Sucessfully downloaded world Castle", actions.question.label.text);

		IWorldPersistence installed = manager.Load("Castle");
		Assert.Equal("my seed", installed.seed);
		Assert.Equal(WorldMode.Creative, installed.Mode);
		var loaded = new Chunk(new Vector3i(0, 16, 0));
		Assert.True(installed.LoadChunk(loaded));
		Assert.Equal(new Block(BlockTypes.Glass, 5), loaded[3, 2, 4]);
		Assert.Empty(Directory.GetFiles(Path.Combine(dataFolder, "tmp")));
	}
}
