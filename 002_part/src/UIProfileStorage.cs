/*
 * Lists saved characters as ProfileDisplay slots, followed by one new-profile slot, and lets the
 * user pick, delete or create a profile. Each enable rebuilds the list through Refresh, which also
 * links the slots' UIAutoButtonKey navigation, and then focuses the first slot. slots keeps the
 * created objects in display order for that linking and for focus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/UI Profile Storage")]
public class UIProfileStorage : MonoBehaviour {

    public List<GameObject> slots = new List<GameObject>();

	public ProfileDisplay template;
	public ProfileDisplay newProfileTemplate;
    public UILabel newProfileNameInput;
    public UILabel errorLabel;
    public GameObject newProfile;

    public MenuActions menuActions;

    public UIAutoButtonKey defaultKey;

	public void ClearList ()
	{
		Helper.DestroyChildren(gameObject);
        slots.Clear();
	}
	
	void OnEnable ()
	{
		Refresh();
        SetFocus();
	}

    /// <summary>
    /// Does nothing while this object is inactive; otherwise the first slot's button becomes
    /// UIAutoButtonKey.currentDefault and is selected.
    /// </summary>
    public void SetFocus()
    {
        Debug.Log("Setting focus to first profile");
        if (!NGUITools.GetActive(gameObject)) return;
        if (slots.Count > 0)
        {
            var btn = slots[0].GetComponentInChildren<UIAutoButtonKey>();
            UIAutoButtonKey.currentDefault = btn;
            btn.Select();
        }
    }
	
	public void Refresh ()
	{
	    ClearList();
        string[] characters = CharPrefs.GetCharacters().ToArray();
	    Debug.Log("The characters are " + characters.Count());
		
		if (template != null)
		{
            Transform myTrans = transform;
            for (int i = 0; i < characters.Count(); i++)
            {
                ProfileDisplay item = Instantiate(template) as ProfileDisplay;
                // The slot events pass the profile name, which the handlers use to load or delete
                // that character.
                item.OnClick += OnClickProfile;
                item.OnDelete += OnClickDelete;
                item.SetLabel(characters[i]);
                GameObject go = item.gameObject;
                slots.Add(go);

                Transform t = go.transform;
                t.parent = myTrans;
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
            }

		    // The new-profile slot is added after the characters, so it ends up last in slots.
		    ProfileDisplay item2 = Instantiate(newProfileTemplate) as ProfileDisplay;
		    item2.OnClick += OnNewProfile;
            GameObject go2 = item2.gameObject;
            slots.Add(go2);

            Transform t2 = go2.transform;
            t2.parent = myTrans;
            t2.localPosition = Vector3.zero;
            t2.localRotation = Quaternion.identity;
            t2.localScale = Vector3.one;
        }

        // Put the "next" and "down" bindings for the buttons
        for (int i = 0; i < slots.Count; i++)
        {
            // Each slot points up to the previous slot, down to the next and left to defaultKey;
            // with characters A and B the chain runs A, B, new-profile slot.
            UIAutoButtonKey ub = (slots[i]).GetComponent<ReferenceObject>().GetComponent<UIAutoButtonKey>();
            if (i > 0)
                ub.upTarget = slots[i - 1].GetComponent<ReferenceObject>().GetComponent<UIAutoButtonKey>();
            if (i < slots.Count - 1)
                ub.downTarget = slots[i + 1].GetComponent<ReferenceObject>().GetComponent<UIAutoButtonKey>();
            ub.leftTarget = defaultKey;
        }
        // Up from the first slot stays on it, while the last slot and defaultKey point at each
        // other, so down from the bottom reaches defaultKey and up from defaultKey returns to the
        // last slot.
        UIAutoButtonKey first = slots.First().GetComponent<ReferenceObject>().GetComponent<UIAutoButtonKey>();
        first.upTarget = first;

        UIAutoButtonKey last = slots.Last().GetComponent<ReferenceObject>().GetComponent<UIAutoButtonKey>();
        last.downTarget = defaultKey;

        defaultKey.upTarget = last;
        
        

		// Asks components on this GameObject that have a Reposition method to lay out the new
		// children.
		SendMessage("Reposition");
	}

    void OnClickProfile(string profile)
    {
        Debug.Log("Clicked on profile " + profile);
        CharPrefs.Load(profile);
        PlayerPrefs.SetString("DefaultCharacter", profile);
        Debug.Log("Saved default profile with name: " + PlayerPrefs.GetString("DefaultCharacter"));
        menuActions.LoadPlayScene();
    }

    void OnClickDelete(string profile)
    {
        Debug.Log("Clicked delete on profile " + profile);
        string confirmMsg = String.Format(T.UI("Are you sure you wish to delete character [FF0000]{0}[-]?"), profile);
        // Only the yes callback acts: it deletes the character, rebuilds the list and clears
        // DefaultCharacter if it named the deleted profile; no does nothing.
        menuActions.Confirm(confirmMsg, () =>
        {
            CharPrefs.DeleteCharacter(profile);
            Refresh();
            string defaultProfile = PlayerPrefs.GetString("DefaultCharacter");
            if (defaultProfile == profile)
            {
                Debug.Log("Deleted default profile with name: " + PlayerPrefs.GetString("DefaultCharacter"));
                PlayerPrefs.DeleteKey("DefaultCharacter");
            }
        }, () => { });
        
    }

    void OnNewProfile(string str)
    {
        Debug.Log("Clicked new profile");
        errorLabel.text = string.Empty;
        // After clearing any old error, passes the click on to components on this GameObject that
        // handle OnClick.
        SendMessage("OnClick");
    }

    /// <summary>
    /// Works like UICreateProfile.CreateProfile but leaves DefaultCharacter unchanged; on failure
    /// the exception message is shown in errorLabel.
    /// </summary>
    void OnCreateProfile()
    {
        try
        {
            CharPrefs.Create(newProfileNameInput.text);
            menuActions.LoadPlayScene();
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
            errorLabel.text = ex.Message;
            
        }
       
    }
}
