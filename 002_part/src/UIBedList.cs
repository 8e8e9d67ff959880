/*
 * On each enable, rebuilds a table with one UIBedItem per bed in the terrain's world, lays it out
 * and sizes the background to the entries.
 */
using Blocksters.Terrain;
using UnityEngine;

/// <summary>
/// Simple script showing how to dynamically fill the grid with items.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Bed List")]
[RequireComponent(typeof(UITable))]
public class UIBedList : MonoBehaviour
{
	public UIBedItem template;
    public TerrainLoader terrain;
    public UIWidget background;

    public void ReloadBeds()
    {
		Helper.DestroyChildren(gameObject);
		
        if (template != null)
        {
            Bounds bounds = new Bounds();

            Transform myTransform = transform;

            foreach (Bed bed in terrain.world.GetBeds())
            {
                UIBedItem item = Instantiate(template) as UIBedItem;
                Transform t = item.transform;
                t.parent = myTransform;
                t.localScale = Vector3.one;
                item.SetBed(bed);
            }

            // The table must reposition first so the bounds measured next cover the final layout
            // of the children; the background is then scaled to that size.
            GetComponent<UITable>().Reposition();
            bounds = NGUIMath.CalculateRelativeWidgetBounds(myTransform);

            if (background != null)
                background.transform.localScale = bounds.size;
        }
    }

    void OnEnable()
    {
        ReloadBeds();
    }
}
