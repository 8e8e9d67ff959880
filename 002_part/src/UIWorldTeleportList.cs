/*
 * On each enable, rebuilds a table of UIWorldItem entries for the worlds whose mode matches
 * TerrainLoader.Mode, then lays the table out and scales the background to the entries' bounds.
 */
using Blocksters.Terrain;
using UnityEngine;

/// <summary>
/// Simple script showing how to dynamically fill the grid with items.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Bed List")]
[RequireComponent(typeof(UITable))]
public class UIWorldTeleportList : MonoBehaviour
{
    public UIWorldItem template;
    public WorldManager worldManager;
    public UIWidget background;

    void ReloadWorlds()
    {
        Helper.DestroyChildren(gameObject);

        if (template != null)
        {
            Bounds bounds = new Bounds();

            Transform myTransform = transform;

            foreach (WorldManager.WorldDescription desc in worldManager.List())
            {
                // Worlds of any other mode are left out of the list.
                if (desc.mode == TerrainLoader.Mode)
                {
                    UIWorldItem item = Instantiate(template) as UIWorldItem;
                    Transform t = item.transform;
                    t.parent = myTransform;
                    t.localScale = Vector3.one;
                    item.SetWorld(desc);
                }
            }

            // Repositioning comes before measuring so the bounds reflect the final layout of the
            // entries.
            GetComponent<UITable>().Reposition();
            bounds = NGUIMath.CalculateRelativeWidgetBounds(myTransform);

            if (background != null)
                background.transform.localScale = bounds.size;
        }
    }

    void OnEnable()
    {
        ReloadWorlds();
    }
}
