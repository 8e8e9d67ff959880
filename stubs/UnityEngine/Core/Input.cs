// Stand-in of the Unity engine: Input. There is no device: it answers from the state that the host's
// typed commands or a test set through EngineLoop. Axes and buttons follow Unity's default input manager and
// the buttons that the project's input settings define (EngineLoop.DefineButton).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> previous = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static readonly HashSet<string> buttons = new HashSet<string>();
		static HashSet<string> previousButtons = new HashSet<string>(), buttonsDown = new HashSet<string>(), buttonsUp = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Vector3 mouse, accel;
		internal static Touch[] touchList = new Touch[0];

		static readonly Dictionary<string, KeyCode[]> defaultButtons = new Dictionary<string, KeyCode[]>
		{
			{ "Fire1", new[] { KeyCode.LeftControl, KeyCode.Mouse0 } },
			{ "Fire2", new[] { KeyCode.LeftAlt, KeyCode.Mouse1 } },
			{ "Fire3", new[] { KeyCode.LeftCommand, KeyCode.Mouse2 } },
			{ "Jump", new[] { KeyCode.Space } },
			{ "Submit", new[] { KeyCode.Return } },
			{ "Cancel", new[] { KeyCode.Escape } },
		};
		/// <summary>The project's own buttons and axes: a positive key and, for an axis, a negative one.</summary>
		internal static readonly Dictionary<string, KeyCode[]> definedButtons = new Dictionary<string, KeyCode[]>();

		internal static void Clear()
		{
			held.Clear(); previous.Clear(); down.Clear(); up.Clear();
			buttons.Clear(); previousButtons.Clear(); buttonsDown.Clear(); buttonsUp.Clear();
			axes.Clear(); mouse = accel = Vector3.zero; touchList = new Touch[0];
		}

		internal static void BeginFrame()
		{
			down = new HashSet<KeyCode>(held.Except(previous));
			up = new HashSet<KeyCode>(previous.Except(held));
			previous = new HashSet<KeyCode>(held);
			buttonsDown = new HashSet<string>(buttons.Except(previousButtons));
			buttonsUp = new HashSet<string>(previousButtons.Except(buttons));
			previousButtons = new HashSet<string>(buttons);
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
		/// <summary>
		/// A name that no KeyCode member matches after the spaces are removed gives KeyCode.None,
		/// so GetKey and GetKeyDown answer false; Unity throws an ArgumentException for an unknown
		/// key name.
		/// </summary>
		static KeyCode KeyFromName(string name)
		{
			string compact = name.Replace(" ", "");
			return System.Enum.TryParse(compact, true, out KeyCode k) ? k : KeyCode.None;
		}

		/// <summary>
		/// A button name that is neither set, a default button nor a defined one gives false; Unity
		/// throws an ArgumentException for a button that is not set up.
		/// </summary>
		static bool Button(string name, HashSet<string> named, HashSet<KeyCode> keys)
		{
			return named.Contains(name) || defaultButtons.TryGetValue(name, out KeyCode[] k) && k.Any(keys.Contains)
				|| definedButtons.TryGetValue(name, out KeyCode[] d) && keys.Contains(d[0]);
		}
		public static bool GetButton(string name) { return Button(name, buttons, held); }
		public static bool GetButtonDown(string name) { return Button(name, buttonsDown, down); }
		public static bool GetButtonUp(string name) { return Button(name, buttonsUp, up); }

		/// <summary>
		/// Axes jump straight to -1, 0 or 1 with no smoothing, so GetAxisRaw answers the same as
		/// GetAxis, and an unknown axis name gives 0; Unity smooths GetAxis and throws for an axis
		/// that is not set up.
		/// </summary>
		public static float GetAxis(string name)
		{
			if (axes.TryGetValue(name, out float v)) return v;
			switch (name)
			{
				case "Horizontal": return Keys(KeyCode.RightArrow, KeyCode.D) - Keys(KeyCode.LeftArrow, KeyCode.A);
				case "Vertical": return Keys(KeyCode.UpArrow, KeyCode.W) - Keys(KeyCode.DownArrow, KeyCode.S);
				default:
					if (definedButtons.TryGetValue(name, out KeyCode[] d) && d.Length > 1) return Keys(d[0], d[0]) - Keys(d[1], d[1]);
					return GetButton(name) ? 1f : 0f;
			}
		}
		public static float GetAxisRaw(string name) { return GetAxis(name); }
		static float Keys(KeyCode a, KeyCode b) { return held.Contains(a) || held.Contains(b) ? 1f : 0f; }

		public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains(KeyCode.Mouse0 + button); }
		public static Vector3 mousePosition { get { return mouse; } }
		public static Vector3 acceleration { get { return accel; } }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool simulateMouseWithTouches { get; set; } = true;
		public static string[] GetJoystickNames() { return new string[0]; }
		public static IMECompositionMode imeCompositionMode { get; set; }
		public static string compositionString { get { return ""; } }
		public static Vector2 compositionCursorPos { get; set; }
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum IMECompositionMode { Auto, On, Off }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		LeftCommand = 310,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		Mouse0 = 323, Mouse1, Mouse2,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
		JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11,
	}
}
