/*
 * Destroys its object in creative mode, checking in Awake and on every enable.
 */
using UnityEngine;

using Blocksters.Terrain.chunk;

public class IfNotCreative : MonoBehaviour 
{
	void Awake () 
    {
        Kill(gameObject);
	}

    void OnEnable()
    {
        Kill(gameObject);
    }

    /// <summary>
    /// Any caller can use this on any Object; it returns true when the destroy was queued.
    /// </summary>
    public static bool Kill(Object obj)
    {
        if (TerrainLoader.Mode == WorldMode.Creative)
        {
            Destroy(obj);
            return true;
        }
        return false;
    }
}
