/*
 * Logs every block type name with its list index as two-digit hex, in one message.
 */
using UnityEngine;

public class BlockLogger : MonoBehaviour {
	// Use this for initialization
	void Start () {
		int index = 0;
		string lines = string.Empty;
		foreach(var b in Blocksters.Terrain.chunk.BlockTypes.blocks) {
			lines = lines + string.Format("{0} = 0x{1:x2}\n", b.name, index);
			index++;
		}
		Debug.Log(lines);
	}
}
