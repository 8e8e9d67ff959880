/*
 * At the end of the frame it is enabled in, deactivates its game object tree when ControllerCheck
 * reports a controller.
 */
using System.Collections;
using UnityEngine;
using Blocksters.Logger;

public class ifMOGA : MonoBehaviour
{
    void OnEnable()
    {
        StartCoroutine(Enable());
    }

    IEnumerator Enable()
    {
        yield return new WaitForEndOfFrame();

        if(ControllerCheck.hasController)
            gameObject.SetActiveRecursively(false);
    }
}
