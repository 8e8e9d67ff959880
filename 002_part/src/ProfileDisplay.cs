using UnityEngine;

/// <summary>
/// Shows one character profile's name and raises click or delete events carrying the label's
/// current text, which acts as the profile identifier.
/// </summary>
public class ProfileDisplay : MonoBehaviour
{
	public UILabel label;
	public delegate void OnClickDelegate (string str);
	public event OnClickDelegate OnClick;
	public event OnClickDelegate OnDelete;
	
	void Start ()
	{

	}

	public void SetLabel (string str)
	{
		label.text = str;
	}

	public void OnCharacterClick ()
	{
		if (OnClick != null) OnClick(label.text);
	}

	public void OnDeleteClick ()
	{
		if (OnDelete != null) OnDelete(label.text);
	}
}
