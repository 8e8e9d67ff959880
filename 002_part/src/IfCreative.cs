/*
 * Destroys its object outside creative mode, checking at Start and on every enable.
 */
using UnityEngine;

using Blocksters.Terrain.chunk;

public class IfCreative : MonoBehaviour
{	
	void Start ()
    {
        if (TerrainLoader.Mode != WorldMode.Creative)
        {
            Destroy(gameObject);
        }
	}

    void OnEnable()
    {
        if (TerrainLoader.Mode != WorldMode.Creative)
        {
            Destroy(gameObject);
        }
    }
}
