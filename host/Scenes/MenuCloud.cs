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
		CloudList<ListMyWorlds>(cloud, "MyWorlds", "My worlds", actions, client, login);
		CloudList<ListMyChars>(cloud, "MyChars", "My characters", actions, client, login);
		CloudList<ListAvailableWorlds>(cloud, "AvailableWorlds", "Worlds in the cloud", actions, client, login);
		CloudList<ListAvailableChars>(cloud, "AvailableChars", "Characters in the cloud", actions, client, login);

		// The sync of every world and character with the app folder; when it is done the window's lists of your worlds
		// and characters, which it may have changed, are read again.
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
		sync.target = new[] { cloud.transform.Find("MyWorlds").gameObject, cloud.transform.Find("MyChars").gameObject };
		sync.targetMethod = "Refresh";
	}

	/// <summary>A list of the cloud window: its title, the table that its rows go under, and the row they are copies of
	/// (its name; a tap sends OnClickItem(row) to the list). The four lists' scripts share these fields, set by name
	/// as the scene file holds them (the local lists have no dropboxLogin).</summary>
	static void CloudList<T>(GameObject cloud, string name, string title, MenuActions actions, BoxitClient client, DropboxLogin login) where T : MonoBehaviour
	{
		GameObject list = Child(cloud, name);
		Label(list, "Title", title);
		GameObject template = EngineLoop.Asset(() =>
		{
			var row = new GameObject("Row");
			row.AddComponent<BoxCollider>();
			Label(row, "Name", "");
			var message = row.AddComponent<UIButtonMessage>();
			message.target = list;
			message.functionName = "OnClickItem";
			return row;
		});
		T script = list.AddComponent<T>();
		var fields = new (string, object)[] { ("myWindow", cloud), ("client", client), ("menuActions", actions), ("dropboxLogin", login), ("template", template), ("table", Child(list, "Table").AddComponent<UITable>()) };
		foreach ((string field, object value) in fields)
			typeof(T).GetField(field)?.SetValue(script, value);
	}
}
