// Stand-in of the Unity engine: immediate-mode GUI and GUI elements. Nothing is drawn; a button answers
// true in the OnGUI pass after the loop injected a click on its text (EngineLoop.ClickButton), and the texts
// that the last OnGUI pass put on the screen are kept (EngineLoop.GuiTexts).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		internal static string clicked;
		internal static List<string> shown = new List<string>(), lastShown = new List<string>();
		internal static void EndFrame() { clicked = null; lastShown = shown; shown = new List<string>(); }
		internal static bool Clicked(string text) { Show(text); return text != null && text == clicked; }
		internal static void Show(string text) { if (!string.IsNullOrEmpty(text)) shown.Add(text); }

		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }
		public static GUISkin skin { get; set; } = new GUISkin();
		public static bool Button(Rect position, string text) { return Clicked(text); }
		public static bool Button(Rect position, Texture image) { return Clicked(image != null ? image.name : null); }
		public static void Label(Rect position, string text) { Show(text); }
		public static void Label(Rect position, string text, GUIStyle style) { Show(text); }
		public static void Box(Rect position, string text) { Show(text); }
		public static void Box(Rect position, string text, GUIStyle style) { Show(text); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Show(content.text); }
		public static void DrawTexture(Rect position, Texture image) { }
		public static int SelectionGrid(Rect position, int selected, GUIContent[] contents, int xCount, GUIStyle style)
		{
			return SelectionGrid(position, selected, System.Array.ConvertAll(contents, c => c.text), xCount);
		}
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			int i = System.Array.IndexOf(texts, clicked);
			return i >= 0 ? i : selected;
		}
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(text); }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Show(text); }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Clicked(text) ? !value : value; }
		/// <summary>
		/// Always returns the value it was given, since nothing here can drag the slider.
		/// </summary>
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(string style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(string style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
	}

	public sealed class GUILayoutOption { }
	public class GUISkin : Object { }
	public class GUIStyle
	{
		/// <summary>
		/// Gives a fresh default style whatever the name, unlike Unity, which looks the name up in
		/// the current skin.
		/// </summary>
		public static implicit operator GUIStyle(string name) { return new GUIStyle(); }
		/// <summary>
		/// Always 20, unlike Unity, which measures the content at the given width.
		/// </summary>
		public float CalcHeight(GUIContent content, float width) { return 20f; }
	}
	public class GUIContent
	{
		public string text { get; set; }
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
	}

	public static class GUIUtility
	{
		static int nextControl;
		/// <summary>
		/// Gives a new number at every call, unlike Unity, which gives a control the same ID in
		/// each pass when calls come in the same order.
		/// </summary>
		public static int GetControlID(int hint, FocusType focus) { return ++nextControl; }
		public static int hotControl { get; set; }
	}
	public enum FocusType { Native, Keyboard, Passive }

	public class Event
	{
		/// <summary>
		/// One object for the whole run, starting as Repaint, unlike Unity, where this is the event
		/// being handled and null outside OnGUI.
		/// </summary>
		public static Event current { get; } = new Event();
		public EventType type { get; set; } = EventType.Repaint;
		public Vector2 mousePosition { get; set; }
		public EventType GetTypeForControl(int controlID) { return type; }
		public void Use() { type = EventType.Used; }
	}
	public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8, Used = 12 }

	public class GUIElement : Behaviour
	{
		public bool HitTest(Vector3 screenPosition) { return this is GUITexture t && t.pixelInset.Contains(screenPosition); }
	}

	public class GUITexture : GUIElement
	{
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture { get; set; }
		public Rect pixelInset { get; set; }
	}

	public class GUIText : GUIElement
	{
		public string text { get; set; } = "";
	}
}
