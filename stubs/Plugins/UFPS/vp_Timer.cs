// Stand-in of UFPS's vp_Timer: callbacks scheduled in game time, run by a hidden object's Update.
using System.Collections.Generic;
using UnityEngine;

public class vp_Timer : MonoBehaviour
{
	public delegate void Callback();

	class Event
	{
		public Callback callback;
		public float due, interval;
		public int left;
	}

	static vp_Timer runner;
	readonly List<Event> events = new List<Event>();

	/// <summary>Calls callback after delay seconds, iterations times in all, interval seconds apart (0 = the delay again).</summary>
	public static void At(float delay, Callback callback, int iterations, float interval)
	{
		if (runner == null)
		{
			GameObject host = new GameObject("Timers");
			DontDestroyOnLoad(host);
			runner = host.AddComponent<vp_Timer>();
		}
		runner.events.Add(new Event { callback = callback, due = Time.time + delay, interval = interval > 0f ? interval : delay, left = Mathf.Max(1, iterations) });
	}

	void Update()
	{
		foreach (Event e in events.ToArray())
		{
			if (Time.time < e.due)
				continue;
			e.left--;
			if (e.left <= 0)
				events.Remove(e);
			else
				e.due += e.interval;
			e.callback();
		}
	}
}
