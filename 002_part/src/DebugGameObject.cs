/*
 * Logs each lifecycle callback as a warning tied to this gameObject, so the log shows when each
 * one fires.
 */
using UnityEngine;
public class DebugGameObject : MonoBehaviour
{
	void Awake()
	{
		Debug.LogWarning("Awake", gameObject);
	}

	void OnEnable()
	{
		Debug.LogWarning("OnEnable", gameObject);
	}

	void Start()
	{
		Debug.LogWarning("Start", gameObject);
	}

	void OnDisable()
	{
		Debug.LogWarning("OnDisable", gameObject);
	}
}
