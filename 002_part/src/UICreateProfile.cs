/*
 * Creates a character profile from the typed name, makes it the DefaultCharacter in PlayerPrefs
 * and loads the play scene; if creation throws, the default is left unchanged, the scene is not
 * loaded and the error message is shown.
 */
using System;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/UI Create Profile")]
public class UICreateProfile : MonoBehaviour
{
    public UILabel newProfileNameInput;
    public UILabel errorLabel;
    public MenuActions menuActions;

    public void CreateProfile()
    {
        try
        {
            CharPrefs.Create(newProfileNameInput.text);
            PlayerPrefs.SetString("DefaultCharacter", newProfileNameInput.text);
            Debug.Log("Saved default profile with name: " + PlayerPrefs.GetString("DefaultCharacter"));
            menuActions.LoadPlayScene();
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
            errorLabel.text = ex.Message;
        }
    }
}
