/*
 * A one-way fade. DoFade creates a tagged object with this component and a GUITexture of the given
 * colour, then raises its alpha to full over fadeLength and leaves the screen covered. The object
 * stays until FadeBack is called on the component, which fades alpha back to zero and destroys the
 * object and its texture.
 */
using UnityEngine;
using System.Collections;

public class FadeDie : MonoBehaviour 
{
	static GameObject fade;

    public static void DoFade(Color color, float fadeLength)
    {
        Texture2D tex = new Texture2D(1, 1);
        tex.SetPixel(0, 0, color);
        tex.Apply();

        fade = new GameObject("Fade");
        fade.tag = "Fade";
        fade.layer = 24;
        fade.AddComponent<FadeDie>();
        fade.AddComponent<GUITexture>();
        fade.transform.position = new Vector3(0.5f, 0.5f, 1000.0f);
        fade.guiTexture.texture = tex;
        FadeDie fadeScript = fade.GetComponent<FadeDie>();
        fadeScript.StartCoroutine(fadeScript.DoFade(fadeLength));
    }

    IEnumerator DoFade(float fadeLength)
    {
        Color col = guiTexture.color;
        col.a = 0.0f;
        guiTexture.color = col;

        float time = 0.0f;
        while (time < fadeLength)
        {
            time += Time.deltaTime;
            col.a = Mathf.InverseLerp(0.0f, fadeLength, time);
            guiTexture.color = col;
            yield return 0;
        }
        // Alpha is pinned to 1 because the last step can overshoot.
        col.a = 1.0f;
        guiTexture.color = col;
        yield return 0;
    }

    public void FadeBack(float fadeLength)
    {
        StartCoroutine(DoFadeBack(fadeLength, true));
    }

    IEnumerator DoFadeBack(float fadeLength, bool destroyTexture)
    {
        Color col = guiTexture.color;

        float time = 0.0f;
        while (time < fadeLength)
        {
            time += Time.deltaTime;
            col.a = Mathf.InverseLerp(fadeLength, 0.0f, time);
            guiTexture.color = col;
            yield return 0;
        }
        col.a = 0.0f;
        guiTexture.color = col;
        yield return 0;

        Destroy(gameObject);
        if (destroyTexture)
        {
            Destroy(guiTexture.texture);
        }
    }
}
