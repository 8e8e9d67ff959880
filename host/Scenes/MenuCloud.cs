// The Menu scene's cloud window: the Dropbox account (sign in and out), the local worlds and characters to upload,
// the ones in the cloud to install back, and the sync of both with its fill bar; the title screen's Cloud button opens it.
using Boxit;
using UnityEngine;

public static partial class MenuScene
{
	static partial void BuildCloud(GameObject menu)
	{
		var actions = menu.GetComponent<MenuActions>();
		GameObject main = menu.transform.Find("Main").gameObject;
		GameObject cloud = Panel(menu, "Cloud", false);
		Switch(Button(main, "Cloud", "Cloud", null, null), main, cloud);
		Switch(Button(cloud, "Back", "Back", null, null), cloud, main);
		var client = cloud.AddComponent<BoxitClient>();

		// The account: its name (or "Not logged in") and the button that signs in or out.
		GameObject account = Child(cloud, "Account");
		var login = account.AddComponent<DropboxLogin>();
		login.client = client;
		login.label = Label(account, "Name", "");
		login.loginLogout = Button(account, "Login", "Login", account, "ToogleLogin").transform.Find("Label").GetComponent<UILabel>();

		// The four lists: a tap on a local row uploads it, on a cloud row installs it back.
		var myWorlds = CloudList(cloud, "MyWorlds", "My worlds").AddComponent<ListMyWorlds>();
		myWorlds.myWindow = cloud;
		myWorlds.client = client;
		myWorlds.menuActions = actions;
		myWorlds.table = Table(myWorlds, out myWorlds.template);
		var myChars = CloudList(cloud, "MyChars", "My characters").AddComponent<ListMyChars>();
		myChars.myWindow = cloud;
		myChars.client = client;
		myChars.menuActions = actions;
		myChars.table = Table(myChars, out myChars.template);
		var worlds = CloudList(cloud, "AvailableWorlds", "Worlds in the cloud").AddComponent<ListAvailableWorlds>();
		worlds.myWindow = cloud;
		worlds.client = client;
		worlds.menuActions = actions;
		worlds.dropboxLogin = login;
		worlds.table = Table(worlds, out worlds.template);
		var chars = CloudList(cloud, "AvailableChars", "Characters in the cloud").AddComponent<ListAvailableChars>();
		chars.myWindow = cloud;
		chars.client = client;
		chars.menuActions = actions;
		chars.dropboxLogin = login;
		chars.table = Table(chars, out chars.template);

		// The sync of every world and character with the app folder; when it is done the worlds list is read again.
		GameObject syncButton = Child(cloud, "Sync");
		var sync = syncButton.AddComponent<SynchronizeZip>();
		syncButton.AddComponent<BoxCollider>();
		Label(syncButton, "Label", "Sync");
		var message = syncButton.AddComponent<UIButtonMessage>();
		message.functionName = "Sync";
		sync.client = client;
		sync.actions = actions;
		sync.fillLevel = Child(syncButton, "Fill").AddComponent<UIFilledSprite>();
		sync.indicator = Child(syncButton, "Indicator");
		sync.indicator.SetActive(false);
		sync.target = new[] { actions.worldList.gameObject };
		sync.targetMethod = "Refresh";
	}

	static GameObject CloudList(GameObject cloud, string name, string title)
	{
		GameObject list = Child(cloud, name);
		Label(list, "Title", title);
		return list;
	}

	/// <summary>The table that a list's rows go under, and the row they are copies of: its name, and a tap sends OnClickItem(row) to the list.</summary>
	static UITable Table(MonoBehaviour list, out GameObject template)
	{
		template = EngineLoop.Asset(() =>
		{
			var row = new GameObject("Row");
			row.AddComponent<BoxCollider>();
			Label(row, "Name", "");
			var message = row.AddComponent<UIButtonMessage>();
			message.target = list.gameObject;
			message.functionName = "OnClickItem";
			return row;
		});
		return Child(list.gameObject, "Table").AddComponent<UITable>();
	}
}
