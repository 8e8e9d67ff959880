using UnityEngine;
using Xunit;

public class QuestTests : PlayTest
{
	// SheetTitle has no NPC members yet (no quest data names an NPC), so this NPC's sheet is Quests.
	const string Xml = @"<quest npc=""Quests"" title=""Garden"">
  <step id=""#start"">
    <intro>Bring me three dirt.</intro>
    <option text=""Accept"" to=""bring""><journal/></option>
  </step>
  <step id=""bring"">
    <desc>Have you got three dirt?</desc>
    <option text=""Here"" to=""#end""><collect item=""Dirt"" count=""3""/><reward exp=""10""/><reward item=""Glass"" count=""2""/></option>
  </step>
</quest>";

	QuestManager manager;

	void Talk()
	{
		manager.ShowQuests(manager.questsNPC["Quests"], "Quests", null);
		EngineLoop.Run(0.1f);
	}

	void Click(string option)
	{
		GameObject button = System.Array.Find(manager.options, o => o.activeInHierarchy && o.GetComponent<QuestOptionMessage>().label.text == option);
		button.SendMessage("OnClick");
		EngineLoop.Run(0.1f);
	}

	[Fact]
	public void AQuestIsAcceptedItsCollectStepTrackedAndItsRewardGiven()
	{
		Play(() => QuestManager.instance.questFiles = new[] { TextAsset.FromText(Xml) });
		manager = QuestManager.instance;
		var collector = GameObject.FindWithTag("Inventory").GetComponent<InventoryCollector>();
		var experience = player.GetComponent<Experience>();
		Quest quest = manager.questsTitle["Garden"];

		Talk();
		Assert.Equal("Bring me three dirt.", manager.questContent.text);
		Click("Accept");
		Assert.Equal("bring", quest.StepID);
		Assert.Contains(quest, manager.activeQuests);

		collector.Collect("Dirt", 0, 2);
		Talk();
		Click("Here");
		Assert.Equal("bring", quest.StepID);

		collector.Collect("Dirt", 0, 1);
		int exp = experience.curExp;
		Talk();
		Click("Here");
		Assert.True(quest.IsComplete());
		Assert.DoesNotContain(quest, manager.activeQuests);
		Assert.Equal(2, collector.Count("Glass"));
		Assert.Equal(exp + 10, experience.curExp);
		Assert.Equal("#end", CharPrefs.Current().GetString("Quest: Garden", ""));
	}
}
