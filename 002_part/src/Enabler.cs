/*
 * Mirrors this component's enabled state onto enableWith and all its children.
 */
using UnityEngine;

public class Enabler : MonoBehaviour
{
	public GameObject enableWith;

	private void OnEnable()
	{
		this.enableWith.SetActiveRecursively(true);
	}

	private void OnDisable()
	{
		if (this.enableWith != null)
		{
			this.enableWith.SetActiveRecursively(false);
		}
	}
}
