/*
 * Image effect that, when image effects and depth textures are supported, builds a material from
 * the shader, enables the camera depth texture, sends the three depth settings and blits each
 * opaque frame through the material.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class RepairVoxelTerrainRT : MonoBehaviour
{
	
	private bool isSupported;
	
	public Shader shader;
	
	private Material material;
	
	public float maxTotalDepth = 0.04f;
	public float minChosenDepth = 0.02f;
	public float nearestDepth = 0.02f;
	
    private static Material CreateMaterial (Shader shader)
	{
        if (shader == null) {
			Debug.LogWarning("failed to use shader");
            return null;
        }
        return new Material(shader) { hideFlags = HideFlags.HideAndDontSave };
    }
	
    private void CreateMaterials ()
	{
		if (material == null)
			material = CreateMaterial(shader);
		
    }

    private static void DestroyMaterial (Material mat)
	{
        if (mat) {
            // Clearing mat only clears the parameter, but Unity's equality reports a destroyed
            // object as null, so CreateMaterials rebuilds the material on the next enable.
            DestroyImmediate(mat);
            mat = null;
        }
    }

	void OnDisable ()
	{
		DestroyMaterial(material);
	}
	
	void SetMaterialValues (Material material)
	{
		material.SetFloat("_MaxTotalDepth", maxTotalDepth);
		material.SetFloat("_MinChosenDepth", minChosenDepth);
		material.SetFloat("_NearestDepth", nearestDepth);
	}

	void OnEnable ()
	{		
        if (!SystemInfo.supportsImageEffects || !SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.Depth)) {
			Debug.LogWarning("failed to support image effects");
            isSupported = false;
            enabled = false;
            return;
        }
		
		CreateMaterials();
		
		if (material == null) {
			Debug.LogWarning("failed to create material");
			isSupported = false;
			enabled = false;
			return;
		}
		
		isSupported = true;
		
		camera.depthTextureMode |= DepthTextureMode.Depth;
		// Settings are sent only here, so changes made while enabled take effect on the next
		// enable.
		SetMaterialValues(material);
	}

    /// <summary>
    /// ImageEffectOpaque runs the effect after opaque geometry and before transparent objects.
    /// </summary>
    [ImageEffectOpaque]
    void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		if (!isSupported) {
			enabled = false;
			return;
		}
		
		Graphics.Blit(source, destination, material);
	}
}
