/*
 * Quest action that waits for a click on a button looked up by its XML id. Each click sets a flag
 * that the next Verify consumes.
 */
using UnityEngine;

public class QuestClick : QuestOptionAction {
    private UIButtonColor button;
    private bool isComplete;

    public QuestClick(QuestXml.Click clicksXml, Quest quest) : base(clicksXml, quest) {
        button = QuestManager.FindButton(clicksXml.id);
    }

    public override void Start() {
        button.OnClick -= OnClick;
        button.OnClick += OnClick;
    }

    /// <summary>
    /// Returns true once per click and then resets the flag, so an old click cannot satisfy a later
    /// check. With ignore set, it always passes.
    /// </summary>
    public override bool Verify() {
        bool current = isComplete;
        isComplete = false;
        return current || ignore;
    }

    public override void Activate() {
        button.OnClick -= OnClick;
    }

    public void OnClick() {
        isComplete = true;
        Debug.Log("QUEST CLICK: Clicked " + button.gameObject.name);
    }
}
