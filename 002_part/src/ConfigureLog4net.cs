/*
 * At start, routes the logger's output to the Unity console in both build types; release builds
 * also log one line naming a custom level.
 */
using Blocksters.Logger;

using UnityEngine;

public class ConfigureLog4net : MonoBehaviour
{
    private void Start()
    {
        if (Debug.isDebugBuild)
        {
            LogManager.Configure(new UnityAppender());
        }
        else
        {
            LogManager.Configure(new UnityAppender());
            Level level = new Level(10000, "CUSTOM", "CUSTOM");
            Debug.Log("Initialized Logging system " + level.DisplayName);
        }
    }
}
