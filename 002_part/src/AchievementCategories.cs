/*
 * Builds a vertical column of category tabs from the manager's categories and keeps the manager's
 * content table in step with the chosen tab. Awake makes one tab prefab per category (skipping
 * Hide), routes each tab's radio event to OnRadio with the category name, and links the tabs'
 * up/down navigation into a loop. Awake reads manager.Categories(), so the manager's static
 * achievement table must already be filled when this object wakes. OnEnable moves the cursor back
 * to the remembered tab and reloads its category, and OnRadio refills the manager's content,
 * hiding it until the end-of-frame coroutine lays it out again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchievementCategories : MonoBehaviour
{
    public AchievementManager manager;
    public UIDraggablePanel dragPanel;
    public int padding = 30;
    
    private GameObject first;
    private string lastRadio;
    
	void Awake ()
    {
        // Clears old children so the first child used below is the first generated tab.
        Helper.DestroyChildren(gameObject, false);
        // Running offset for each tab, so with padding 30 the tabs sit at y 0, -30, -60 and so on.
        int height = 0;
        List<UIAutoButtonKey> autoButtons = new List<UIAutoButtonKey>();
        ICollection<Achievement.Category> cate = manager.Categories();
        foreach(Achievement.Category category in cate)
        {
            if(category == Achievement.Category.Hide) continue;
            
            GameObject go = (GameObject)Instantiate(manager.categoryPrefab);
            go.transform.parent = transform;
            go.transform.localPosition = new Vector3(0, -height, 0);
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.identity;
            height += padding;
            
            UILabel label = go.GetComponentInChildren<UILabel>();
            label.text = category.ToString();
            
            UIRadioEvent revent = go.GetComponentInChildren<UIRadioEvent>();
            revent.eventReceiver = gameObject;
            revent.functionName = "OnRadio";
            revent.value = category.ToString();

            UICheckbox checkbox = go.GetComponentInChildren<UICheckbox>();
            // Every tab shares this transform as its radio root, so checking one tab unchecks the
            // others.
            checkbox.radioButtonRoot = transform;

            UIAutoButtonKey autoButton = go.GetComponent<UIAutoButtonKey>();
            if(autoButton != null)
                autoButtons.Add(autoButton);
        }
        // Needs at least one non-hidden category, or there is no child to mark as checked and
        // selected.
        first = transform.GetChild(0).gameObject;
        first.GetComponentInChildren<UICheckbox>().startsChecked = true;
        first.GetComponent<UIAutoButtonKey>().defaultSelected = true;

        // Seeds the remembered category so the first OnEnable has something to load.
        lastRadio = first.GetComponentInChildren<UIRadioEvent>().value;

        // Wraps navigation at both ends: with tabs A, B, C, A goes up to C and down to B, B goes
        // up to A and down to C, and C goes up to B and down to A. A single tab points to itself
        // both ways.
        for(int i = 0; i < autoButtons.Count; i++)
        {
            UIAutoButtonKey autoButton = autoButtons[i];
            if(i > 0)
            {
                UIAutoButtonKey upTarget = autoButtons[i - 1];
                UIAutoButtonKey downTarget = i < autoButtons.Count - 1 ? autoButtons[i + 1] : autoButtons[0];
                autoButton.upTarget = upTarget;
                autoButton.downTarget = downTarget;
            }
            else // first button
            {
                UIAutoButtonKey downTarget = autoButtons.Count > 1 ? autoButtons[i+1] : autoButton;
                UIAutoButtonKey upTarget = autoButtons[autoButtons.Count-1];
                autoButton.upTarget = upTarget;
                autoButton.downTarget = downTarget;
            }
        }
	}
    
    void OnEnable()
    {
        if(first != null)
        {
            UIAutoButtonKey.currentDefault = first.GetComponent<UIAutoButtonKey>();
            UICustomCursor.SetPosition(first);
        }
        OnRadio(lastRadio);
    }
    
    void OnRadio(string value)
    {
        // Stores the tab under the cursor so OnEnable later restores both the default button and
        // the cursor to it.
        first = UICustomCursor.selection;
        lastRadio = value;
        Achievement.Category cat = Helper.ParseEnum<Achievement.Category>(lastRadio);
        manager.LoadCategory(cat);
        // The content stays hidden until the coroutine re-enables and repositions it after the new
        // rows are in place.
        manager.contents.gameObject.SetActive(false);
        StartCoroutine(_ResetScrollbar());
    }
    
    /// <summary>
    /// Waits until the end of the frame, so the table is repositioned and the scroll bar reset to
    /// the top only after this frame's row changes.
    /// </summary>
    IEnumerator _ResetScrollbar()
    {
        yield return new WaitForEndOfFrame();
        manager.contents.gameObject.SetActive(true);
        manager.contents.Reposition();
        dragPanel.verticalScrollBar.scrollValue = 0;
        dragPanel.verticalScrollBar.ForceUpdate();
        dragPanel.UpdateScrollbars(true);
    }
}
