/*
 * Keeps the last colour received through OnColorChange and draws it each GUI pass as a #RRGGBB
 * label to the right of the main camera's centre.
 */
using UnityEngine;

public class ExampleColorReceiver : MonoBehaviour {

	private Color color;
	
	void OnColorChange (HSBColor color)
	{
		this.color = color.ToColor();
	}
	
	void OnGUI ()
	{
		Rect rect = Camera.mainCamera.pixelRect;
		
		Rect hexRect = new Rect(rect.center.x + rect.height / 6.0f + 50, rect.center.y, 100, 100);

		GUI.Label(hexRect, "#" + ToHex(color.r) + ToHex(color.g) + ToHex(color.b));
	}

	string ToHex(float n)
	{
		// Each channel in the range 0 to 1 is scaled to 0–255, truncated and padded to two hex
		// digits. For example, 0.5 becomes 127, which gives "7F", and 0.02 becomes 5, which gives
		// "05".
		return ((int)(n * 255)).ToString("X").PadLeft(2, '0');
	}
}
