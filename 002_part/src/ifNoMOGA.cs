/*
 * At the end of the frame it is enabled in, deactivates its game object tree when ControllerCheck
 * reports no controller.
 */
using System.Collections;
using UnityEngine;
using Blocksters.Logger;

public class ifNoMOGA : MonoBehaviour
{
    void OnEnable()
    {
        StartCoroutine(Enable());
    }

    IEnumerator Enable()
    {
        yield return new WaitForEndOfFrame();

        if (!ControllerCheck.hasController)
            gameObject.SetActiveRecursively(false);
    }
}
