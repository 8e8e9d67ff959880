using UnityEngine;

public class WatchVideo : MonoBehaviour
{
	public GameObject target;
	
	public string successMessage;
	
	public string failMessage;
			
	void Watch()
	{
	}
}
