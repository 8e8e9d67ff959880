/*
 * Fills a message window every time it is enabled. It sets the message text and configures the ok,
 * accept and cancel buttons. Each ButtonTarget shows or hides its button and, when visible, sets
 * the button's caption and points its UIButtonMessage at target and function.
 */
using System;
using UnityEngine;

public class MessageWindowModifier : MonoBehaviour
{
	[Serializable]
	public class ButtonTarget {
		public GameObject button;
		public GameObject target;
		public string function;
		public string text;
		public bool visible;
		
		[SerializeField]
		UILabel label;
		[SerializeField]
		UIButtonMessage message;
		
		public void Activate()
		{
			button.SetActive(visible);
			// A hidden button keeps its previous caption and target settings, because they are
			// only written when visible.
			if(visible == true)
			{
				label.text = text;
				message.target = target;
				message.functionName = function;	
			}
		}
	}
	
	public string message;
	[SerializeField]
	UILabel messageLabel;
	
	public ButtonTarget ok;
	public ButtonTarget accept;
	public ButtonTarget cancel;
	
	void OnEnable ()
	{
		messageLabel.text = message;
		
		ok.Activate();
		accept.Activate();
		cancel.Activate();
	}
	
	
}
