/*
 * At start, moves the player to a randomly chosen entry of startPosition. The array must not be
 * empty.
 */
using UnityEngine;

public class MenuStartPosition : MonoBehaviour {
	public Transform player;
	public Vector3[] startPosition;
	
	void Start () {
		player.transform.position = startPosition[Random.Range(0,startPosition.Length)];
	}
}
