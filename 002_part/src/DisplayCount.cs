/*
 * Shows in a label how many of one item, given by name and data byte, the inventory holds. It
 * refreshes on enable, and Refresh can be called again after changes.
 */
using UnityEngine;

public class DisplayCount : MonoBehaviour
{
    [SerializeField]
    private InventoryCollector inventory;
    [SerializeField]
    private string item;
    [SerializeField]
    private byte data;
    [SerializeField]
    private UILabel count;

    #region Callbacks

    private void OnEnable()
    {
        inventory = inventory ?? GameObject.FindGameObjectWithTag("Inventory").GetComponent<InventoryCollector>();
        Refresh();
    }

	#endregion

    #region Public

    public void Refresh()
    {
        count.text = inventory.Count(item, data).ToString();
    }

	#endregion
}
