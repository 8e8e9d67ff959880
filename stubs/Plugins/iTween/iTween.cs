// Stand-in of the iTween animation library: FadeFrom and Hash, a fade of a GameObject's alpha run as a component on it.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	float delay, time, elapsed;
	readonly List<Fade> fades = new List<Fade>();

	/// <summary>One coloured part of the faded object: sets its colour and remembers the alpha it returns to.</summary>
	class Fade
	{
		public System.Func<Color> get;
		public System.Action<Color> set;
		public float from, to;
	}

	/// <summary>Builds the argument table from name, value pairs.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Sets the alpha of target and its children to args["alpha"] at once, then after args["delay"] seconds
	/// returns it to the alpha it had over args["time"] seconds (defaults: no delay, one second).</summary>
	public static void FadeFrom(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.delay = Number(args, "delay", 0f);
		tween.time = Number(args, "time", 1f);
		float alpha = Number(args, "alpha", 0f);
		foreach (Transform t in target.GetComponentsInChildren<Transform>(true))
		{
			GUITexture texture = t.GetComponent<GUITexture>();
			if (texture != null)
				tween.Add(() => texture.color, c => texture.color = c, alpha);
			Renderer renderer = t.GetComponent<Renderer>();
			if (renderer != null)
				tween.Add(() => renderer.material.color, c => renderer.material.color = c, alpha);
			Light light = t.GetComponent<Light>();
			if (light != null)
				tween.Add(() => light.color, c => light.color = c, alpha);
		}
	}

	static float Number(Hashtable args, string key, float defaultValue)
	{
		return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : defaultValue;
	}

	void Add(System.Func<Color> get, System.Action<Color> set, float alpha)
	{
		Fade fade = new Fade { get = get, set = set, from = alpha, to = get().a };
		fades.Add(fade);
		SetAlpha(fade, alpha);
	}

	static void SetAlpha(Fade fade, float alpha)
	{
		Color c = fade.get();
		c.a = alpha;
		fade.set(c);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay)
			return;
		float t = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
		foreach (Fade fade in fades)
			SetAlpha(fade, Mathf.Lerp(fade.from, fade.to, t));
		if (t >= 1f)
			Destroy(this);
	}
}
