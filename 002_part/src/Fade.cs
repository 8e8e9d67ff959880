/*
 * Full-screen fades built on a temporary GameObject that carries this component and a GUITexture.
 * DoFade shows a one-pixel texture of the given colour, raises its alpha to full, holds it, then
 * lowers it again. DoTextureFade instead captures the current screen and fades that image out.
 * Both paths end in DoFadeBack, which destroys the object, any prefab spawned for the fade, and
 * the texture.
 */
using UnityEngine;
using System.Collections;

public class Fade : MonoBehaviour
{
    static GameObject fade;

    GameObject pref;

    public static void DoTextureFade(float wait, float backLenght)
    {
        fade = new GameObject("Fade");
        fade.AddComponent<Fade>();
        fade.AddComponent<GUITexture>();
		Fade fadeScript = fade.GetComponent<Fade>();
		fadeScript.StartCoroutine(fadeScript.TakeScreen(wait, backLenght));

        fade.tag = "FadeTexture";
        fade.layer = 24;
        fade.transform.position = new Vector3(0.5f, 0.5f, 0f);
    }

    IEnumerator TakeScreen (float wait, float backLenght)
    {
        // ReadPixels waits for the end of the frame so that the rendered image is complete.
        yield return new WaitForEndOfFrame();

        Texture2D tex = new Texture2D(Screen.width, Screen.height);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        tex.Apply();
        fade.guiTexture.texture = tex;

        yield return new WaitForSeconds(wait);
        StartCoroutine(DoFadeBack(backLenght, true, null));
    }

	public static void DoFade(Color color, float fadeLength, float fadeBackLenght, float backFadeStart, GameObject prefab)
	{
		Debug.Log("Starting fade");
		Texture2D tex = new Texture2D(1, 1);
		tex.SetPixel(0, 0, color);
		tex.Apply();

		fade = new GameObject("Fade");
        fade.tag = "Fade";
        fade.layer = 24;
		fade.AddComponent<Fade>();
		fade.AddComponent<GUITexture>();
		fade.transform.position = new Vector3(0.5f, 0.5f, 1000.0f);
		fade.guiTexture.texture = tex;
		Fade fadeScript = fade.GetComponent<Fade>();
		fadeScript.StartCoroutine(fadeScript.DoFade(fadeLength, fadeBackLenght, backFadeStart, prefab));
	}

	IEnumerator DoFade(float fadeLength, float fadeBackLenght, float backFadeStart, GameObject prefab)
	{
		Color col = guiTexture.color;
		col.a = 0.0f;
		guiTexture.color = col;
		if (prefab != null) 
        {
			pref = (GameObject)Instantiate(prefab, transform.position, transform.rotation);
		}

		float time = 0.0f;
		while (time < fadeLength) {
			time += Time.deltaTime;
			// Alpha follows elapsed time: with fadeLength 2, alpha is 0.25 after 0.5 s. The last
			// step can overshoot, so alpha is pinned to 1 afterwards; a fadeLength of 0 skips the
			// loop.
			col.a = Mathf.InverseLerp(0.0f, fadeLength, time);
			guiTexture.color = col;
			yield return 0;
		}
		col.a = 1.0f;
		guiTexture.color = col;
		
		// Keeps the screen fully covered for backFadeStart seconds.
		yield return new WaitForSeconds(backFadeStart);

        StartCoroutine(DoFadeBack(fadeBackLenght, true, pref));
	}

    IEnumerator DoFadeBack(float fadeLength, bool destroyTexture, GameObject pref)
    {
        Color col = guiTexture.color;

        float time = 0.0f;
        while (time < fadeLength)
        {
            time += Time.deltaTime;
            // Reversed bounds make alpha fall: with fadeLength 2, alpha is 0.75 after 0.5 s. Only
            // alpha changes.
            col.a = Mathf.InverseLerp(fadeLength, 0.0f, time);
            guiTexture.color = col;
            yield return 0;
        }
        col.a = 0.0f;
        guiTexture.color = col;
        yield return 0;

        if (pref != null)
        {
            Destroy(pref);
        }

        // Destroy is deferred to the end of the frame, so guiTexture is still reachable for
        // destroying its texture.
        Destroy(gameObject);
        if (destroyTexture)
        {
            Destroy(guiTexture.texture);
        }
    }
}
