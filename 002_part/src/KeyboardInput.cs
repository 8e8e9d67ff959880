/*
 * Runs a text field on an NGUI label, with the focus held in UICamera.selectedObject. Selecting
 * the field either opens the touch keyboard on iOS and Android or switches IME composition on
 * elsewhere. Update polls the touch keyboard, and OnInput handles typed characters on other
 * platforms. Both paths write to mText, redraw through UpdateLabel, and on Enter or Done send
 * functionName to eventReceiver, with the static current pointing at the sender during the call.
 * Deselecting puts the default text and colour back when the field is empty.
 */
using UnityEngine;

/// <summary>
/// Simple input field example. For something more complicated I strongly recommend uScript.
/// </summary>

[AddComponentMenu("NGUI/UI/Input (Basic)")]
public class KeyboardInput : MonoBehaviour
{
	/// <summary>
	/// Non-null only while the submit message is being sent, so the receiver can tell which field
	/// submitted.
	/// </summary>
	public static KeyboardInput current;
	
	public UILabel label;
	public int maxChars = 0;
	public string caratChar = "|";
	public bool isPassword = false;
	public Color activeColor = Color.white;

	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	protected string mText = string.Empty;
	string mDefaultText = string.Empty;
	Color mDefaultColor = Color.white;
	TouchScreenKeyboard mKeyboard;

	/// <summary>
	/// Input field's current value.
	/// </summary>

	public string text
	{
		// While selected the label also holds the caret, so mText is returned instead of the label
		// text.
		get
		{
			if (selected)
			{
				return mText;
			}
			else
			{
				return (label != null) ? label.text : string.Empty;
			}
		}
		set
		{
			mText = value;
			
			if (label != null)
			{
				label.supportEncoding = false;
				// The caret is appended only while selected; mText itself never holds it.
				label.text = selected ? value + caratChar : value;
                label.showLastPasswordChar = selected;
			}
		}
	}

	/// <summary>
	/// Whether the input field is currently selected.
	/// </summary>

	public bool selected
	{
		get
		{
			return UICamera.selectedObject == gameObject;
		}
		// Setting false clears the selection only when this object owns it, so another field's
		// focus is left alone.
		set
		{
			if (!value && (UICamera.selectedObject == gameObject))
			{
				UICamera.selectedObject = null;
			}
			else if (value)
			{
				UICamera.selectedObject = gameObject;
			}
		}
	}

	/// <summary>
	/// Intiliaze defaults.
	/// </summary>

	protected void Init ()
	{
		if (label == null)
		{
			label = GetComponentInChildren<UILabel>();
		}
		if (label != null)
		{
			// The label's starting text and colour become the placeholder restored on deselect;
			// OnSelect compares against this text to start from an empty string.
			mDefaultText = label.text;
			mDefaultColor = label.color;
			label.supportEncoding = false;
		}
	}

	void Start ()
	{
		Init();
	}

	void OnSelect (bool isSelected)
	{
		if (label != null && enabled && gameObject.active)
		{
			if (isSelected)
			{
				// Text equal to the placeholder counts as empty, so typing does not append to it.
				mText = (label.text == mDefaultText) ? "" : label.text;
				label.color = activeColor;

				if (isPassword) label.password = true;

				if (Application.platform == RuntimePlatform.IPhonePlayer ||
					Application.platform == RuntimePlatform.Android)
				{
					mKeyboard = TouchScreenKeyboard.Open(mText);
				}
				else
				{
					Input.imeCompositionMode = IMECompositionMode.On;
					Transform trans = label.cachedTransform;
					Vector3 pos = label.pivotOffset;
					// The cursor is placed at the label's pivot raised by its height, turned into
					// screen space for the IME candidate window.
					pos.y += label.relativeSize.y;
					pos = trans.TransformPoint(pos);
					Input.compositionCursorPos = UICamera.currentCamera.WorldToScreenPoint(pos);
					UpdateLabel();
				}
			}
			else if (mKeyboard != null)
			{
				// With a touch keyboard open, deselecting just hides it; mText and the label keep
				// their text until Update sees Done.
				mKeyboard.active = false;
			}
			else
			{
				if (string.IsNullOrEmpty(mText))
				{
					label.text = mDefaultText;
					label.color = mDefaultColor;
					if (isPassword) label.password = false;
				}
				else label.text = mText;
                label.showLastPasswordChar = false;
                
				Input.imeCompositionMode = IMECompositionMode.Off;
			}
		}
	}
	
	void Update ()
	{
		if (mKeyboard != null)
		{
			// The keyboard owns the text while it is open, so any difference replaces mText
			// entirely.
			string text = mKeyboard.text;

			if (mText != text)
			{
				mText = text;
				UpdateLabel();
			}

			if (mKeyboard.done)
			{
				// mKeyboard is cleared before the message is sent, so the Done state is handled
				// once.
				mKeyboard = null;
				current = this;
				if (eventReceiver == null) eventReceiver = gameObject;
				eventReceiver.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
				current = null;
				selected = false;
			}
		}
	}

	void OnInput (string input)
	{
		if (selected && enabled && gameObject.active)
		{
			// iOS and Android sending the input this way causes duplicate entries
			if (Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.Android)
				return;

			// Input may hold several characters in one call; Enter stops processing, so later
			// characters are dropped and the label is not redrawn.
			for (int i = 0, imax = input.Length; i < imax; ++i)
			{
				char ch = input[i];

				if (ch == 8) // Backspace
				{
					// Char 8 is backspace; on an empty string it does nothing.
					if (mText.Length > 0) mText = mText.Substring(0, mText.Length - 1);
				}
				else if (ch == '\r' || ch == '\n') // Enter
				{
					current = this;
					if (eventReceiver == null) eventReceiver = gameObject;
					eventReceiver.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
					current = null;
					selected = false;
					return;
				}
				else mText += ch;
			}
			UpdateLabel();
		}
	}

	void UpdateLabel ()
	{
		// A maxChars of 0 or less means no limit; the cut happens on mText, so extra characters
		// are lost for good.
		if (maxChars > 0)
		{
			if (mText.Length > maxChars)
			{
				mText = mText.Substring(0, maxChars);
			}
		}
		
		if (label.font != null)
		{
			string processedText = selected ? (mText + Input.compositionString + caratChar) : mText;
			// Wrapped text has its width divided by the x scale, because lineWidth is measured in
			// scaled units.
			processedText = label.font.WrapText(processedText, label.lineWidth / label.cachedTransform.localScale.x, 10, true);
			
			if (!label.multiLine)
			{
				string[] split = processedText.Split('\n');
				// Single-line labels keep only the last wrapped line, so the end of long input
				// stays visible.
				processedText = (split.Length > 0) ? split[split.Length - 1] : string.Empty;
			}
			label.text = processedText;
            label.showLastPasswordChar = selected;
			// When the field's text (mText while selected) is exactly one lowercase letter or a
			// space, mText becomes the key's display name: "q" becomes "Q" and " " becomes
			// "Space". The label already shows the raw character this frame.
			if (text == " ") {
				mText = "Space";
			}
			if (text == "q") {
				mText = "Q";
			}
			if (text == "w") {
				mText = "W";
			}
			if (text == "e") {
				mText = "E";
			}
			if (text == "r") {
				mText = "R";
			}
			if (text == "t") {
				mText = "T";
			}
			if (text == "y") {
				mText = "Y";
			}
			if (text == "u") {
				mText = "U";
			}
			if (text == "i") {
				mText = "I";
			}
			if (text == "o") {
				mText = "O";
			}
			if (text == "p") {
				mText = "P";
			}
			if (text == "a") {
				mText = "A";
			}
			if (text == "s") {
				mText = "S";
			}
			if (text == "d") {
				mText = "D";
			}
			if (text == "f") {
				mText = "F";
			}
			if (text == "g") {
				mText = "G";
			}
			if (text == "h") {
				mText = "H";
			}
			if (text == "j") {
				mText = "J";
			}
			if (text == "k") {
				mText = "K";
			}
			if (text == "l") {
				mText = "L";
			}
			if (text == "z") {
				mText = "Z";
			}
			if (text == "x") {
				mText = "X";
			}
			if (text == "c") {
				mText = "C";
			}
			if (text == "v") {
				mText = "V";
			}
			if (text == "b") {
				mText = "B";
			}
			if (text == "n") {
				mText = "N";
			}
			if (text == "m") {
				mText = "M";
			}
		}
	}
}
