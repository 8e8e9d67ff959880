/*
 * Holds a storage slot, a product key and the label and icon for its price.
 */
using UnityEngine;

public class UnlockSlot : MonoBehaviour
{
    public UIStorageSlot uiSlot;
    public string sku;
    public UILabel priceLabel;
    public UISprite priceIcon;

    void OnEnable()
    {

    }

    void OnDisable()
    {
    }

    public void OnClicked(UIItemSlot uislot)
    {

    }

}
