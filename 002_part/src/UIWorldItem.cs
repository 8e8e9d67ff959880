/*
 * List entry that shows a world's name and, when clicked, asks the WorldTeleportTool found by tag
 * at Start to teleport to that world by name.
 */
using Blocksters.Terrain;
using UnityEngine;

public class UIWorldItem : MonoBehaviour
{
    public WorldManager.WorldDescription worldDesc;
    public UILabel label;
    public WorldTeleportTool teleportTool;

    void Start()
    {
        teleportTool = GameObject.FindGameObjectWithTag("WorldTeleportTool").GetComponent<WorldTeleportTool>();
    }

    public void SetWorld(WorldManager.WorldDescription desc)
    {
        this.worldDesc = desc;
        label.text = desc.name;
    }

    void OnClick()
    {
        teleportTool.TeleportTo(worldDesc.name);
    }
}
