/*
 * Static toggle that finds an UnmountButton in the scene and shows or hides its button object,
 * doing nothing if either is missing.
 */
using UnityEngine;

public class UnmountButton : MonoBehaviour 
{
    public GameObject unmountButton;

    public static void UnmountButtonEnabled(bool isTrue)
    {
        UnmountButton unmountButton = FindObjectOfType(typeof(UnmountButton)) as UnmountButton;
        if (unmountButton != null && unmountButton.unmountButton != null)
            unmountButton.unmountButton.SetActive(isTrue);

    }
}
