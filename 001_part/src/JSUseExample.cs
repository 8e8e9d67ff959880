/*
 * Draws a Connect button that sends ConnectToPlaySertivce to this GameObject, and logs the
 * PlayerConnectd and PlayerDisconected messages when they arrive.
 */
using System;
using UnityEngine;

[Serializable]
public class JSUseExample: MonoBehaviour
{
		public virtual void OnGUI ()
		{
				if (GUI.Button (new Rect (10, 70, 200, 70), "Connect")) {
						// SendMessage with its default options logs an error if no component on
						// this object handles the message.
						gameObject.SendMessage ("ConnectToPlaySertivce");		
				}
		}

		public virtual void PlayerConnectd ()
		{
				Debug.Log ("Player Connected Event received");
		}

		public virtual void PlayerDisconected ()
		{
				Debug.Log ("Player Disconected Event received");
		}
}
