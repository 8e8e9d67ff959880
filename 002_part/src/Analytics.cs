/*
 * Game analytics: each event and error goes to the log, its parameters written as they are given
 * ("key:value").
 */
using UnityEngine;

public static class Analytics
{
	public static void LogEvent(string name, params string[] parameters)
	{
		Debug.Log("ANALYTICS: " + name + (parameters != null && parameters.Length > 0 ? " " + string.Join(", ", parameters) : string.Empty));
	}

	public static void LogError(string message, string detail, string source)
	{
		Debug.LogError("ANALYTICS ERROR: " + message + " (" + source + "): " + detail);
	}
}
