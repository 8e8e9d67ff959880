/*
 * Writes the names of every item in the assigned databases to the log as one message at start.
 */
using UnityEngine;
using System.Text;

public class ItemLogger : MonoBehaviour {
	
	public InvDatabase[] databases;
	
	// Use this for initialization
	void Start () {
		StringBuilder b = new StringBuilder();
		b.AppendLine("Item list");
		foreach (InvDatabase database in databases) {
			foreach (InvBaseItem item in database.items) {
				b.AppendLine(item.name);
			}
		}
		Debug.Log(b.ToString());
	}
}
