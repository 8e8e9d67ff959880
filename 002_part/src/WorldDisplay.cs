/*
 * Shows one world in a list: ShowWorld stores the description, writes its name in white and picks
 * an icon, icon scale and background colour by world mode. The click and delete handlers raise
 * OnClick and OnDelete with the stored description, which UIWorldStorage subscribes to; with no
 * subscriber they do nothing.
 */
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using UnityEngine;

public class WorldDisplay : MonoBehaviour
{

    private WorldMode mode;

    public UILabel label;
    public UISlicedSprite typeSprite;
    public UISlicedSprite backgroundSprite;

    private WorldManager.WorldDescription desc;

    public delegate void OnClickDelegate(WorldManager.WorldDescription desc);

    public event OnClickDelegate OnClick, OnDelete;

    private void SetTypeIcon()
    {
        // Only Creative, Hardcore and Survival are handled; any other mode keeps the sprite, scale
        // and colour already set.
        switch (mode)
        {
            case WorldMode.Creative:
                typeSprite.spriteName = "Creative";
                typeSprite.gameObject.transform.localScale = new Vector3(1, .9f, 1);
                backgroundSprite.color = Color.green;
                break;
            case WorldMode.Hardcore:
                typeSprite.spriteName ="SkullDie";
                typeSprite.gameObject.transform.localScale = new Vector3(.9f, 1.0f, 1);
                backgroundSprite.color = Color.black;
                break;
            case WorldMode.Survival:
                typeSprite.spriteName = "ScrollColor";
                typeSprite.gameObject.transform.localScale = new Vector3(.8f, 1.0f, 1);
                backgroundSprite.color = Color.red;
                break;
        }
    }

    public void ShowWorld(WorldManager.WorldDescription desc)
    {
        this.desc = desc;
        // The mode is copied before SetTypeIcon, which reads it.
        this.mode = this.desc.mode;
        this.label.text = desc.name;
        this.label.color = Color.white;

        SetTypeIcon();
    }

    public void OnWorldClick()
    {
        if (OnClick != null)
           OnClick(desc);
    }

    public void OnWorldDeleteClick()
    {
        if (OnDelete != null)
            OnDelete(desc);
    }
}
