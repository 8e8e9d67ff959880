/*
 * Removes only this component, not its GameObject, as soon as it wakes.
 */
using UnityEngine;

public class IfChartboost : MonoBehaviour
{
	void Awake() {
		Destroy(this);
	}
}
