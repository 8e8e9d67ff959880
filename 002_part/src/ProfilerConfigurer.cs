/*
 * Turns the profiler on at start, writing to logFile.
 */
using UnityEngine;

public class ProfilerConfigurer : MonoBehaviour {
	public string logFile = "profiler.log";
	// Use this for initialization
	void Start () {
		Profiler.logFile = logFile;
		Profiler.enabled = true;
	}
}
