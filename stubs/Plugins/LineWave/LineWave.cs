// Stand-in of the LineWave effect script: a wavy or spiral line of a given length, which draws nothing here.
using UnityEngine;

public class LineWave : MonoBehaviour
{
	/// <summary>Length of the line, in world units.</summary>
	public float lengh = 1f;
	/// <summary>Whether the wave winds as a spiral rather than a flat wave.</summary>
	public bool spiral;
}
