using UnityEngine;

/// <summary>
/// Tilts the object by a random angle between min and max degrees around z when it starts.
/// </summary>
public class RandomRotation : MonoBehaviour
{
	public float min = -10;
	public float max = 10;
	
	void Start ()
	{
		float rand = Random.Range (min, max);
		gameObject.transform.localRotation = Quaternion.Euler(0, 0, rand);
	}
}
