/*
 * Component whose Awake has an empty body, so it performs no work.
 */
using UnityEngine;

public class MonoSerializer : MonoBehaviour {
	void Awake () {
	}
}
