/*
 * Every unloadEvery seconds, starting one interval after Start, calls Resources.UnloadUnusedAssets
 * if the settings allow it, checking the flag again on each pass.
 */
using UnityEngine;
using System.Collections;

public class UnloadResources : MonoBehaviour 
{
    public float unloadEvery;
    public GameSettings settings;

    void Start()
    {
        StartCoroutine(Unload());
    }

    IEnumerator Unload()
    {
        while (true)
        {
            yield return new WaitForSeconds(unloadEvery);
            if (settings.allowUnload)
            {
                Debug.Log("Unload Unused Assets");
                Resources.UnloadUnusedAssets();
            }
        }
    }
}
