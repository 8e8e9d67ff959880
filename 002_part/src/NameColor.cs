/*
 * Sets the attached UILabel's colour to angryNameColor when ChangeNameColor is invoked.
 */
using UnityEngine;

public class NameColor : MonoBehaviour {
	private UILabel name;
	public Color angryNameColor;

	void Start () {
		name     = GetComponent<UILabel>();
	}

	void ChangeNameColor ()
	{
	    name.color = angryNameColor;
	}
	
}
