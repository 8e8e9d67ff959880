/*
 * Spawns floating labels at hitLablePos whenever the watched stat changes, using the heal label
 * and color for gains and the hit label and color for losses. Start waits one frame and then one
 * second before subscribing, and skips subscribing in Island mode, so no labels appear then.
 */
using System.Collections;
using UnityEngine;
using Blocksters.Terrain.chunk;

public class HealthChangeDisplay : MonoBehaviour
{
    public CharacterAttributeScaled stat;
    public GameObject hitLable;
    public GameObject healLable;
    public Transform hitLablePos;

    public Color hitColor = Color.red;
    public Color healColor = Color.green;

    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(1);
        if (TerrainLoader.Mode != WorldMode.Island)
        {
            stat.OnValueChanged += OnChanged;
        }
    }

    private void OnChanged(float adj)
    {
        // Zero changes and an inactive anchor produce no label.
        if (adj != 0 && hitLablePos.gameObject.activeInHierarchy)
        {
            if (adj > 0)
            {
                GameObject tempLable = Instantiate(healLable, hitLablePos.position, hitLablePos.rotation) as GameObject;
				tempLable.transform.parent = hitLablePos;
				// Gains use one decimal, so 2.5 shows "+2.5".
				tempLable.SendMessage("SetLable", "+" + adj.ToString("F1"), SendMessageOptions.DontRequireReceiver);
                tempLable.SendMessage("SetColor", healColor, SendMessageOptions.DontRequireReceiver);
            }
            else if (adj < 0)
            {
                GameObject tempLable = Instantiate(hitLable, hitLablePos.position, hitLablePos.rotation) as GameObject;
				tempLable.transform.parent = hitLablePos;
				// Losses are rounded to whole numbers, so -3.6 shows "-4".
				tempLable.SendMessage("SetLable", adj.ToString("F0"), SendMessageOptions.DontRequireReceiver);
                tempLable.SendMessage("SetColor", hitColor, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
