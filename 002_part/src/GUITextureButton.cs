/*
 * Sends message to recipient every frame the left button is held with the custom cursor over this
 * GUITexture.
 */
using UnityEngine;

public class GUITextureButton : MonoBehaviour {
	
	public GameObject recipient;
	public string message;

	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (Input.GetMouseButton(0) && guiTexture.HitTest(UICustomCursor.current.Position))
        {
            recipient.SendMessage(message);
        }
	}
}
