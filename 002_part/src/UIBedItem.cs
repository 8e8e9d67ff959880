/*
 * List entry that shows a bed's name and, when clicked, teleports to that bed through the tagged
 * TeleportTool found at Start.
 */
using Blocksters.Terrain;
using UnityEngine;

public class UIBedItem : MonoBehaviour
{
    public Bed bed;
    public UILabel label;
    public TeleportTool bedLocator;

    void Start()
    {
        bedLocator = GameObject.FindGameObjectWithTag("TeleportTool").GetComponent<TeleportTool>();
    }

    public void SetBed(Bed bed)
    {
        this.bed = bed;
        label.text = bed.name;
    }

    void OnClick()
    {
        bedLocator.TeleportToBed(bed);
    }
}
