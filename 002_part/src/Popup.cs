/*
 * Draws an immediate-mode popup list. A mouse-down inside the button opens it, the list is drawn
 * over the button as a one-column selection grid, and the next mouse-up closes it. The caller
 * keeps showList and listEntry between calls through the ref parameters. List must run for every
 * GUI event so that both events are seen.
 */
using UnityEngine;

public class Popup {
	// Compute a fixed random seed used to identify our popup, by hashing the "PopupList" string.  You can use any string you like here, but it must 
	// be unique, otherwise it might clash with the ID of another control.
	static int popupListHash = "PopupList".GetHashCode();

	static public bool List (Rect position, ref bool showList, ref int listEntry, GUIContent buttonContent, GUIContent[] listContent, GUIStyle listStyle)
	{
		// Uses the built-in "button" and "box" styles for the label and the list background.
		return List (position, ref showList, ref listEntry, buttonContent, listContent, (GUIStyle) "button", "box", listStyle);
	}

	static public bool List (Rect position, ref bool showList, ref int listEntry, GUIContent buttonContent, GUIContent[] listContent, GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle listStyle)
	{
		// Get a unique ID for our popup control (so we can find out if it is the one that is active)
		int controlID = GUIUtility.GetControlID(popupListHash, FocusType.Passive);
		bool done = false;

		// Determine what we should do depending on the type of the event we are currently handling
		switch (Event.current.GetTypeForControl(controlID))
		{
			// A mouse-down event inside the button means we show our popup list
			case EventType.MouseDown:
				if (position.Contains(Event.current.mousePosition))
				{
					GUIUtility.hotControl = controlID;
					showList = true;
				}
				break;

			// A mouse-up event while the list is visible completes the selection
			case EventType.MouseUp:
				if (showList) {
					done = true;
				}
				break;
		}

		// Render our normal button in its usual position
		GUI.Label (position, buttonContent, buttonStyle);

		if (showList) {
			// The height is one row of the first entry times the number of entries, so listContent
			// must not be empty.
			Rect listRect = new Rect(position.x, position.y, position.width, listStyle.CalcHeight(listContent[0], 1f) * listContent.Length);
			GUI.Box(listRect, string.Empty, boxStyle);
			listEntry = GUI.SelectionGrid (listRect, listEntry, listContent, 1, listStyle);
		}
		if (done) {
			showList = false; // We've completed our popup action, so close the popup for next time
		}
		// Return false if the user is still required to make a selection, or true if they've just clicked an item   
		return done;
	}
}
