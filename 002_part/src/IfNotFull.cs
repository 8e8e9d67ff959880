using UnityEngine;
using Blocksters.Terrain.chunk;

/// <summary>
/// Activates or deactivates a gameObject if attribute is not full or not
/// </summary>
public class IfNotFull : MonoBehaviour
{
	public CharacterAttributeScaled stat;
	
	// Use this for initialization
	void Start ()
    {
		stat.OnValueChanged += OnChanged;
		OnChanged(0);
	}

	void OnDestroy ()
	{
		stat.OnValueChanged -= OnChanged;
    }
	void OnChanged (float adj)
	{ 
		gameObject.SetActiveRecursively(stat.value<stat.maxValue);
	}
}
