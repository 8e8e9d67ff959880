/*
 * Removes its entire game object as soon as it wakes.
 */
using UnityEngine;

class SteamManager: MonoBehaviour
{
	void Awake ()
	{
		Destroy (gameObject);
	}
}
