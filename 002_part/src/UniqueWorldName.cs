/*
 * On enable, fills the label with the first name of the form My World N, with N counting up from
 * 1, that no listed world has; if My World 1 and 2 exist, the result is My World 3.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UniqueWorldName : MonoBehaviour
{
    public WorldManager worldManager;

    public UILabel label;

    void OnEnable()
    {
        var worlds = worldManager.List();
        HashSet<string> worldNames = new HashSet<string>(worlds.Select(w => w.name));

        int id = 2;
        string name = "My World 1";
        while (worldNames.Contains(name))
        {
            name = "My World " + id;
            id++;
        };
        label.text = name;
    }
}
