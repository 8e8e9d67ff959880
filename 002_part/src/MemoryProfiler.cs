/*
 * Every `seconds` seconds, logs the `count` objects that use the most runtime memory. It then logs
 * the managed heap size after a forced collection. The loop runs for as long as the component
 * lives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MemoryProfiler : MonoBehaviour {

	public int count = 10;
	public int seconds = 60;

	// Use this for initialization
	void Start () {
		print("Logging object count");
		StartCoroutine(loop());
	}

	IEnumerator<WaitForSeconds> loop() {
		while(true) {
			yield return new WaitForSeconds(seconds);
			DumpTop(count);
			print("From the gc" + System.GC.GetTotalMemory(true));
		}
	}

	void DumpTop (int n) {
        Object[] objectSet = Resources.FindObjectsOfTypeAll(typeof(Object));
        // Each size is queried once for sorting and again for the log line.
        IEnumerable<Object> topDescending = objectSet.OrderByDescending(i => Profiler.GetRuntimeMemorySize(i)).Take(n);
        foreach (Object obj in topDescending) {
            Debug.Log(string.Format("{0} {1} consumes {2} bytes", obj.GetType().Name, obj.name, Profiler.GetRuntimeMemorySize(obj)), obj);
        }
	}
}
