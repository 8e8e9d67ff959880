// The PlayingMobile scene's objects that quest files name by their names (QuestManager's finders): the button that a
// click objective watches (the NPC store's Close), the window that a window objective waits for (the journal) and the
// object that a function option sends its message to (the hub, GUI). Built last, once the windows they are in are built.
using UnityEngine;

public static partial class PlayScene
{
	static partial void BuildQuestTargets(GameObject camera)
	{
		Inventory inventory = GameObject.FindWithTag("Settings").GetComponent<Inventory>();
		QuestManager manager = Object.FindObjectOfType<QuestManager>();
		manager.buttons = new[] { inventory.storeNPC.transform.Find("Close").gameObject.AddComponent<UIButtonColor>() };
		manager.windows = new[] { inventory.questGameObject };
		manager.functions = new[] { inventory.gameObject };
	}
}
