using UnityEngine;

/// <summary>
/// Glow effect for trident
/// Attach this to your trident
/// </summary>

public class TridentGlow : MonoBehaviour
{
    private Material material;
    public float offsetSpeed = 1f;

    void Start()
    {
        material = gameObject.renderer.sharedMaterial; //get material 
    }

    void Update()
    {
        float offset = Mathf.Repeat(Time.time * offsetSpeed * 0.075f, 1.0f); //wrap texture offset between 0.0 and 1
        material.SetTextureOffset("_MainTex", new Vector2(offset, 0)); 
    }
}
