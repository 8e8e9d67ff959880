/*
 * Quest action that passes once a named pet reaches a level. Start first reads the saved level
 * from character prefs and subscribes to pet level-up checks only if the level is not already met.
 * Activate and OnDestroy unsubscribe.
 */
using UnityEngine;

public class QuestPetLevel : QuestOptionAction {
    private bool isComplete;
    private string name;
    private int level;

    public QuestPetLevel(QuestXml.Pet petXml, Quest quest) : base(petXml, quest) {
        name = petXml.name + "(Clone)";
        // Stored minus one, so XML level 3 passes at a saved or reported level of 2. The name
        // includes "(Clone)" so it matches the pet instance name used in the prefs key and the
        // event.
        level = petXml.level - 1;
    }

    public override void Start() {
        VerifyLevel();
        if(!isComplete) {
            PetExperience.OnLevelUpCheck -= CheckLevelUp;
            PetExperience.OnLevelUpCheck += CheckLevelUp;
        }
    }

    public override bool Verify() {
        return isComplete || ignore;
    }

    public override void Activate() {
        PetExperience.OnLevelUpCheck -= CheckLevelUp;
    }

    public override void OnDestroy() {
        PetExperience.OnLevelUpCheck -= CheckLevelUp;
    }

    private void VerifyLevel() {
        if(CharPrefs.Current().GetInt(name + " Current Level", 0) >= level) {
            isComplete = true;
        }
    }

    private void CheckLevelUp(string name, int level) {
        if(name == this.name && level >= this.level) {
            isComplete = true;
        }
    }
}
