/*
 * Holds inspector references to a pet inventory panel's buttons, name label and item storage.
 */
using UnityEngine;

public class PetInventoryAccess : MonoBehaviour
{
    public UIButtonMessage buttonCancel;
    public UIButtonMessage buttonOk;
    public UILabel petName;
    public UIInventoryItemStorage storage;
}
