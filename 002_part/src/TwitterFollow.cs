/*
 * Component whose Follow method only logs the configured userId.
 */
using UnityEngine;

public class TwitterFollow : MonoBehaviour
{
	public string userId;
	
	public void Follow()
	{
		Debug.Log("Following user "+userId+" in twitter");
	}
}
