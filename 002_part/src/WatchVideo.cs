using UnityEngine;

public class WatchVideo : MonoBehaviour
{
	public GameObject target;
	
	public string successMessage;
	
	public string failMessage;
			
	void Watch()
	{
		// No video ad service is reachable, so the video fails.
		Notify.Notification(failMessage, Color.red);
	}
}
