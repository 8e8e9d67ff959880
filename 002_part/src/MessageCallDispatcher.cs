/*
 * Sends the named message to target each time this component is enabled.
 */
using UnityEngine;


public class MessageCallDispatcher : MonoBehaviour
{
	public GameObject target;
	public string function;

    void OnEnable() 
	{ 
		this.target.SendMessage(this.function);
    }
}
