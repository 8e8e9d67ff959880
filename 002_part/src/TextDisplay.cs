/*
 * At start, shows the text asset's contents in the label, inserted into Format wherever {0}
 * appears.
 */
using UnityEngine;

public class TextDisplay : MonoBehaviour {
	public TextAsset text;
	public string Format;
	
	public UILabel lable;
	// Use this for initialization
	void Start () {
		lable.text = string.Format(Format, text.text);
	}
}
