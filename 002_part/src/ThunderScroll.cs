using UnityEngine;
using System.Collections;

/// <summary>
/// ThunderScroll
/// 
/// The uv scrolling displays the texture in the specified layer as an animation. 
/// If you loop between four offsets you can create strong lightning effect.
/// </summary>

public class ThunderScroll : MonoBehaviour
{
    public Material material;
    public float speed = 0.05f;

    void OnEnable()
    {
        StartCoroutine(Scroll());
    }

    IEnumerator Scroll()
    {
        while (true)
        {
            // offset 2
            yield return new WaitForSeconds(speed);
            material.SetTextureOffset("_MainTex", new Vector2(0.2f, 0));

            // offset 3
            yield return new WaitForSeconds(speed);
            material.SetTextureOffset("_MainTex", new Vector2(0.4f, 0));

            // offset 4
            yield return new WaitForSeconds(speed);
            material.SetTextureOffset("_MainTex", new Vector2(0.6f, 0));

            // offset 5
            yield return new WaitForSeconds(speed);
            material.SetTextureOffset("_MainTex", new Vector2(0.8f, 0));
            
            // offset 6
            yield return new WaitForSeconds(speed);
            material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0));
        }
    }
}
