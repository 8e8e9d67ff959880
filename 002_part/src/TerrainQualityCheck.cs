using UnityEngine;

/// <summary>
/// On Awake, limits an IntPreference's maximum to the terrain material's available detail: ifSpec
/// with both normal and specular atlases, ifNormal with only a normal atlas.
/// </summary>
public class TerrainQualityCheck : MonoBehaviour
{
	public Material terrainMat;
	public int ifSpec;
	public int ifNormal;
	
	IntPreference pref;
	void Awake()
	{
		// The IntPreference must be on the same object, or setting max fails.
		pref = gameObject.GetComponent<IntPreference>();
		if (terrainMat != null) 
		{
			// With neither atlas, or a specular atlas without a normal one, max is left at its
			// existing value.
			if (terrainMat.GetTexture("_NormalAtlas") != null && terrainMat.GetTexture("_SpecAtlas") != null)
			{
				pref.max = ifSpec;
			}
			else if (terrainMat.GetTexture("_NormalAtlas") != null && terrainMat.GetTexture("_SpecAtlas") == null)
			{
				pref.max = ifNormal;
			}
			else if (terrainMat.GetTexture("_NormalAtlas") == null && terrainMat.GetTexture("_SpecAtlas") == null)
			{
			}
		}
	}
}
