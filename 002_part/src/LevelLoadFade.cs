/*
 * Fades the screen to a solid colour, loads a level asynchronously under that cover, then fades
 * back and removes itself. The static entry point builds a 1x1 texture of the colour, puts it on a
 * new GUITexture object that survives the load, and starts the coroutine. An optional progress-bar
 * prefab can show load progress, and afterLoad runs only when the coroutine reaches its end.
 */
using UnityEngine;
using System.Collections;

public class LevelLoadFade : MonoBehaviour
{
	private UISlider slider;
	private UILabel lable;
    
    public static void FadeAndLoadLevel (string level, Color color, float fadeLength, float fadeBackLength, GameObject progressBar)
    {
        // The empty delegate lets DoFade call afterLoad without a null check.
        FadeAndLoadLevel(level, color, fadeLength, fadeBackLength, progressBar, delegate() {});
	}

    public static void FadeAndLoadLevel (string level, Color color, float fadeLength, float fadeBackLength, GameObject progressBar, System.Action afterLoad)
    {
		Texture2D colorTex = new Texture2D(1, 1);
		colorTex.SetPixel(0, 0, color);
		colorTex.Apply();
		
		GameObject fadeGo = new GameObject("Fade");
		fadeGo.layer = 24;
		fadeGo.AddComponent<LevelLoadFade>();
		fadeGo.AddComponent<GUITexture>();
		fadeGo.transform.position = new Vector3(0.5f, 0.5f, 1000f);
		fadeGo.guiTexture.texture = colorTex;
		
		LevelLoadFade fade = fadeGo.GetComponent<LevelLoadFade>();
		fade.StartCoroutine(fade.DoFade(level, fadeLength, fadeBackLength, progressBar, afterLoad));
	}
	
	IEnumerator DoFade (string level, float fadeLength, float fadeBackLength, GameObject progressBar, System.Action afterLoad)
	{
		DontDestroyOnLoad(gameObject);
		Color col = guiTexture.color;
		col.a = 0;
		guiTexture.color = col;
		float time = 0;
		while (time < fadeLength)
		{
			time += Time.deltaTime;
			// InverseLerp maps the elapsed time to alpha in the range 0 to 1, e.g. 0.25 s of a 0.5
			// s fade gives 0.5; the clamp stops any overshoot past 1.
			col.a = Mathf.InverseLerp(0, fadeLength, time);
			guiTexture.color = col;
			yield return 0;
		}
		// Forcing alpha to 1 covers a final frame that ends short of the full length.
		col.a = 1;
		guiTexture.color = col;
		yield return 0;
		if (progressBar != null)
		{
			// The prefab must carry LoadWithProgress, which supplies the slider and label updated
			// during the load.
			GameObject load = (GameObject)Instantiate(progressBar, transform.position, transform.rotation);
			LoadWithProgress progress = load.GetComponent<LoadWithProgress> ();
			slider = progress.slider;
			lable = progress.lable;
		}
		AsyncOperation async = Application.LoadLevelAsync(level);
		while (!async.isDone)
		{			
			if (progressBar != null)
			{
				slider.sliderValue = async.progress;
				// Progress 0.9 shows as "90%".
				lable.text = Mathf.Round(async.progress * 100) + "%";
			}
			yield return new WaitForEndOfFrame();
		}
        yield return new WaitForEndOfFrame();
		time = 0;
		while (time < fadeBackLength)
		{
			time += Time.deltaTime;
			// The reversed bounds make alpha fall from 1 to 0 as time grows.
			col.a = Mathf.InverseLerp(fadeBackLength, 0, time);
			guiTexture.color = col;
			yield return 0;
		}
		col.a = 0;
		guiTexture.color = col;
        yield return new WaitForSeconds(1);
		Destroy(gameObject);
		Resources.UnloadUnusedAssets ();
		Destroy(guiTexture.texture);
        afterLoad();
    }
}
