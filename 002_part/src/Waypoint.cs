/*
 * Draws each waypoint in the editor as a sphere of its colour. Icons above it show whether it has
 * a delay ("coffee"), a function call ("action"), both (the two icons side by side) or neither (no
 * icon).
 */
using UnityEngine;

public class Waypoint : MonoBehaviour {	
	public Color color;
	public float radius = 0.25f;
	public float delay;
	public string callFunction;
	public float callTime;

    void OnDrawGizmos()
    {
		Gizmos.color = color;
		Gizmos.DrawSphere (transform.position, radius);
		
		if(delay != 0.0f && callFunction == string.Empty)
		{
			Gizmos.DrawIcon (new Vector3(transform.position.x, transform.position.y + (radius * 1.5f), transform.position.z), "coffee", true);
		}
		else if(delay == 0.0f && callFunction != string.Empty)
		{
			Gizmos.DrawIcon (new Vector3(transform.position.x, transform.position.y + (radius * 1.5f), transform.position.z), "action", true);
		}
		else if(delay != 0.0f && callFunction != string.Empty)
		{
			// The two icons are offset half a unit in opposite directions on x and z so they do
			// not overlap.
			Gizmos.DrawIcon (new Vector3(transform.position.x - 0.5f, transform.position.y + (radius * 1.5f), transform.position.z + 0.5f), "coffee", true);
			Gizmos.DrawIcon (new Vector3(transform.position.x + 0.5f, transform.position.y + (radius * 1.5f), transform.position.z - 0.5f), "action", true);
		}        
    }
}
