/*
 * Quest action that passes once the player mounts an object whose name, with "(Clone)" removed,
 * equals the configured type. Activate and OnDestroy unsubscribe.
 */
using UnityEngine;

public class QuestMount : QuestOptionAction {
    private string type;
    private bool isComplete;

    public QuestMount(QuestXml.Mount mountXml, Quest quest) : base(mountXml, quest) {
        type = mountXml.type;
    }

    public override void Start() {
        PlayerMounted.OnMounted -= OnMount;
        PlayerMounted.OnMounted += OnMount;
    }

    public override bool Verify() {
        return isComplete || ignore;
    }

    public override void Activate() {
        PlayerMounted.OnMounted -= OnMount;
    }

    public override void OnDestroy() {
        PlayerMounted.OnMounted -= OnMount;
    }

    public void OnMount(GameObject obj) {
        // Unity adds "(Clone)" to the names of instantiated copies, so stripping it lets the check
        // compare against the plain name.
        if(obj.name.Replace("(Clone)", string.Empty) == type) {
            isComplete = true;
            Debug.Log("QUEST MOUNT: Mounted " + type);
        }
    }
}
