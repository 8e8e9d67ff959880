/*
 * Holds yes and no callbacks for a confirmation dialog; each click handler runs its callback, or
 * nothing when it is unset.
 */
using UnityEngine;

public class UIConfirm : MonoBehaviour
{
    public System.Action OnYes;
    public System.Action OnNo;
    public UILabel title, label;
    public GameObject yesButton, noButton, okButton;

    void OnClickYes()
    {
        if (OnYes != null)
            OnYes();
    }

    void OnClickNo()
    {
        if (OnNo != null)
            OnNo();
    }
}
