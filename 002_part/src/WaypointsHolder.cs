/*
 * Holds an ordered patrol route of Waypoint components and draws it in the editor as line
 * segments. An empty list is filled at start from the direct children, in hierarchy order.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaypointsHolder : MonoBehaviour {
	public Color color = new Color(0f, 1f, 0f, 0.5f);
	public List<Waypoint> waypoints = new List<Waypoint>();
	public bool colorizeWaypoints = true;
	
	// Use this for initialization
	void Start () {
		
		if (waypoints.Count == 0) {
			int count = transform.GetChildCount ();
			for (int i = 0; i < count; i++) {
				Transform child = transform.GetChild (i);
				waypoints.Add (child.gameObject.GetComponent <Waypoint> ());
			}
		}
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = color;
		if (waypoints.Count > 0)
		{
			for (int i = 0; i < waypoints.Count-1; i++)
			{
				if (waypoints[i] != null && waypoints[i+1] != null)
				{
					Gizmos.DrawLine(waypoints[i].gameObject.transform.position, waypoints[i+1].gameObject.transform.position);
					
					if (colorizeWaypoints)
					{	
						// Each segment tints its end point, so the first waypoint keeps its own
						// color.
						waypoints[i+1].color = color;
					}
				}
			}
		}
	}

}
