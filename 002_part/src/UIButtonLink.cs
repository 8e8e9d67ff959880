/*
 * A button that opens its url when clicked.
 */
using UnityEngine;

public class UIButtonLink : MonoBehaviour
{
	public string url;

	void OnClick()
	{
		if (!string.IsNullOrEmpty(url)) Application.OpenURL(url);
	}
}
