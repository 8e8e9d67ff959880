// Stand-in of NGUI 2.x widgets (UIWidget, sprites, label, texture, atlas, font): they keep their values; nothing is drawn.
using System;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] Color mColor = Color.white;
	[SerializeField] Pivot mPivot = Pivot.Center;
	[SerializeField] int mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Transform cachedTransform { get { return transform; } }

	/// <summary>The widget's size before its transform's scale: one unit square for a sprite.</summary>
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	/// <summary>Where the pivot puts the widget's rectangle: x in [-1, 0], y in [0, 1] of its relative size.</summary>
	public Vector2 pivotOffset
	{
		get
		{
			Vector2 v = Vector2.zero;
			if (mPivot == Pivot.Top || mPivot == Pivot.Center || mPivot == Pivot.Bottom) v.x = -0.5f;
			else if (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) v.x = -1f;
			if (mPivot == Pivot.Left || mPivot == Pivot.Center || mPivot == Pivot.Right) v.y = 0.5f;
			else if (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) v.y = 1f;
			return v;
		}
	}
}

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UISlicedSprite : UISprite { }

public class UIFilledSprite : UISprite
{
	[SerializeField] float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] UIFont mFont;
	[SerializeField] int mLineWidth;
	[SerializeField] bool mMultiline = true;
	[SerializeField] bool mPassword;
	[SerializeField] bool mShowLastChar;
	[SerializeField] bool mEncoding = true;
	[SerializeField] Color mEffectColor = Color.black;
	/// <summary>The project's addition: whether the game translates this label's text. A translated label shows
	/// its text, as a key, in the current language of the game's translation (T.UI).</summary>
	public bool translate;

	public string text { get { return translate ? Translate(mText) : mText; } set { mText = value ?? ""; } }

	static MethodInfo translator;

	/// <summary>The project's copy of NGUI is compiled with the game and calls its T.UI; the stand-in, built apart
	/// from the game, finds T by name once the game is loaded.</summary>
	static string Translate(string key)
	{
		if (translator == null)
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				if (assembly.GetType("T") is Type t) { translator = t.GetMethod("UI"); break; }
		return translator == null || key == "" ? key : (string)translator.Invoke(null, new object[] { key, new object[0] });
	}

	public UIFont font { get { return mFont; } set { mFont = value; } }
	public int lineWidth { get { return mLineWidth; } set { mLineWidth = value; } }
	public bool multiLine { get { return mMultiline; } set { mMultiline = value; } }
	public bool password { get { return mPassword; } set { mPassword = value; } }
	public bool showLastPasswordChar { get { return mShowLastChar; } set { mShowLastChar = value; } }
	public bool supportEncoding { get { return mEncoding; } set { mEncoding = value; } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }

	/// <summary>The printed size of the text in units of the font's size (a line is one unit high).</summary>
	public override Vector2 relativeSize
	{
		get
		{
			UIFont f = mFont != null ? mFont : UIFont.Default;
			string shown = text;
			if (mFont != null && mLineWidth > 0) shown = f.WrapText(shown, mLineWidth / cachedTransform.localScale.x, mMultiline ? 0 : 1, mEncoding);
			Vector2 size = f.CalculatePrintedSize(shown, mEncoding, UIFont.SymbolStyle.None);
			return new Vector2(Mathf.Max(size.x, 1f / f.size), Mathf.Max(size.y, 1f));
		}
	}

	/// <summary>NGUI rebuilds the label's geometry here; the stand-in measures on demand, so nothing is left to do.</summary>
	public void Update() { }
}

public class UIAtlas : MonoBehaviour { }

/// <summary>A bitmap font with fixed glyphs: every character is half the font's size wide.</summary>
public class UIFont : MonoBehaviour
{
	public enum SymbolStyle { None, Uncolored, Colored }

	internal static readonly UIFont Default = new UIFont();
	public int size = 16;

	static readonly Regex ColorCode = new Regex(@"\[([0-9A-Fa-f]{6}|-)\]");

	float Width(string line, bool encoding)
	{
		if (encoding) line = ColorCode.Replace(line, "");
		return line.Length * size * 0.5f;
	}

	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		string[] lines = text.Split('\n');
		float widest = 0f;
		foreach (string line in lines) widest = Mathf.Max(widest, Width(line, encoding));
		return new Vector2(widest / size, lines.Length);
	}

	/// <summary>Breaks the text at spaces so each line fits maxWidth pixels; maxLineCount 0 means no limit.</summary>
	public string WrapText(string text, float maxWidth, int maxLineCount, bool encoding)
	{
		if (string.IsNullOrEmpty(text) || maxWidth <= 0f) return text ?? "";
		var sb = new StringBuilder();
		int lineCount = 0;
		foreach (string paragraph in text.Split('\n'))
		{
			string line = "";
			foreach (string word in paragraph.Split(' '))
			{
				string candidate = line.Length == 0 ? word : line + " " + word;
				if (line.Length > 0 && Width(candidate, encoding) > maxWidth)
				{
					if (!Append(sb, line, ref lineCount, maxLineCount)) return sb.ToString();
					line = word;
				}
				else line = candidate;
			}
			if (!Append(sb, line, ref lineCount, maxLineCount)) return sb.ToString();
		}
		return sb.ToString();
	}

	static bool Append(StringBuilder sb, string line, ref int lineCount, int maxLineCount)
	{
		if (maxLineCount > 0 && lineCount == maxLineCount) return false;
		if (lineCount > 0) sb.Append('\n');
		sb.Append(line);
		lineCount++;
		return true;
	}
}
