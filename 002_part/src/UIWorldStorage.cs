/*
 * Lists the saved worlds as WorldDisplay slots, most recently accessed first, followed by an
 * optional new-world item, and lets the user open or delete a world. Each enable rebuilds the list
 * and focuses the first slot; Refresh also links the slots' UIAutoButtonKey navigation with
 * defaultKey. slots keeps the created objects in display order for that linking and for focus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Blocksters.Terrain;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/UI Item Storage")]
public class UIWorldStorage : MonoBehaviour
{
    public List<GameObject> slots = new List<GameObject>();

    public WorldManager worldManager;
    public MenuActions menuActions;

    public WorldDisplay template;
    public Transform newWorld;

    public GameObject tweenForward, tweenReverse;
    public UIWidget background;
    public UIAutoButtonKey defaultKey;

    public void ClearList()
    {
        Helper.DestroyChildren(gameObject);
        slots.Clear();
    }

    void OnEnable()
    {
        Refresh();
        SetFocus();
    }

    public void SetFocus()
    {
        Debug.Log("Setting focus to first world");
        if (!NGUITools.GetActive(gameObject)) return;
        if (slots.Count > 0 && slots[0] != null)
        {
            var btn = slots[0].GetComponentInChildren<UIAutoButtonKey>();
            UIAutoButtonKey.currentDefault = btn;
            btn.Select();
        }
    }

    public void Refresh()
    {
        ClearList();
        var worlds = worldManager.List();
        // Sorts by lastAccessTime descending: comparing w2 to w1 puts a world accessed at time 9
        // before one accessed at time 5.
        worlds.Sort((w1, w2) => w2.lastAccessTime.CompareTo(w1.lastAccessTime));

        if (template != null)
        {

            Transform myTrans = transform;

            for (int i = 0; i < worlds.Count; i++)
            {
                WorldDisplay item = Instantiate(template) as WorldDisplay;
                GameObject go = item.gameObject;
                slots.Add(go);

                Transform t = go.transform;
                t.parent = myTrans;
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
                // Each slot reports clicks and delete requests back with its world description.
                item.OnClick += OnClickWorld;
                item.OnDelete += OnDeleteWorld;

                item.ShowWorld(worlds[i]);
            }
        }

        // The new-world item is added last, so it takes the bottom of the navigation chain.
        if (newWorld != null)
        {
            Transform myTrans = transform;
            Transform item = Instantiate(newWorld) as Transform;
            item.parent = myTrans;
            item.localPosition = Vector3.zero;
            item.localRotation = Quaternion.identity;
            item.localScale = Vector3.one;
            slots.Add(item.gameObject);

        }

        // Put the "next" and "down" bindings for the buttons
        for (int i = 0; i < slots.Count; i++)
        {
            // Null slots are skipped and not linked to; each other slot points up to the previous
            // slot, down to the next and left to defaultKey.
            if (slots[i] != null)
            {
                UIAutoButtonKey ub = (slots[i]).GetComponent<ReferenceObject>().GetComponent<UIAutoButtonKey>();
                if (i > 0 && slots[i - 1] != null)
                    ub.upTarget = slots[i - 1].GetComponent<ReferenceObject>().GetComponent<UIAutoButtonKey>();
                if (i < slots.Count - 1 && slots[i + 1] != null)
                    ub.downTarget = slots[i + 1].GetComponent<ReferenceObject>().GetComponent<UIAutoButtonKey>();
                ub.leftTarget = defaultKey;
            }
        }
        // Up from the first slot stays on it; the last slot and defaultKey point at each other to
        // close the loop.
        if (slots.First() != null)
        {
            UIAutoButtonKey first = slots.First().GetComponent<ReferenceObject>().GetComponent<UIAutoButtonKey>();
            first.upTarget = first;
        }

        if (slots.Last() != null)
        {
            UIAutoButtonKey last = slots.Last().GetComponent<ReferenceObject>().GetComponent<UIAutoButtonKey>();
            last.downTarget = defaultKey;

            defaultKey.upTarget = last;
        }

        // Asks components on this GameObject that have a Reposition method to lay out the rebuilt
        // children.
        SendMessage("Reposition");
    }

    void OnClickWorld(WorldManager.WorldDescription desc)
    {
        menuActions.LoadWorld(desc.name);
        // After the load starts, the click is passed on to this GameObject's OnClick handlers,
        // with no error if there are none.
        SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    void OnDeleteWorld(WorldManager.WorldDescription desc)
    {
        string confirmMsg = string.Format(T.UI("Are You sure to delete world: [00FF00]{0}[-]? This can't be undone!!!"), desc.name);

        // Runs only when the user confirms: the world is deleted by name and the list rebuilt;
        // declining does nothing.
        System.Action yesAction = () =>
        {
            worldManager.Delete(desc.name);
            Refresh();
        };

        menuActions.Confirm(confirmMsg, yesAction, () => { });
    }
}
