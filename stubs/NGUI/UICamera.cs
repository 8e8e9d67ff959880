// Stand-in of NGUI 2.x UICamera, as modified by the project: the touch and selection state that the scripts read.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>One mouse button or finger: where it is, how far it moved, what it pressed and drags.</summary>
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject current;
		public GameObject pressed;
		public GameObject dragged;
	}

	/// <summary>The project's addition: the selection of key and pad navigation, which can remember what was last selected.</summary>
	public class KeySelection : MonoBehaviour
	{
		public bool saveLastSelected;
		public GameObject lastSelected;
	}

	public float touchDragThreshold = 40f;

	static UICamera mCurrent;
	static Camera mCurrentCamera;
	static GameObject mSelected;
	static readonly List<GameObject> mHighlighted = new List<GameObject>();

	/// <summary>The touch of the event being handled; the mouse when none is.</summary>
	public static MouseOrTouch currentTouch = new MouseOrTouch();
	/// <summary>-1…-3 the mouse buttons, 0 and up the fingers; the project uses -101…-106 for pad and key clicks.</summary>
	public static int currentTouchID = -1;
	public static Vector2 lastTouchPosition = Vector2.zero;
	public static GameObject hoveredObject;
	public static GameObject fallThrough;
	public static KeySelection currentSelected;

	/// <summary>The UI camera handling the event: the one set, else the first in the scene.</summary>
	public static UICamera current
	{
		get
		{
			if (mCurrent == null) mCurrent = FindObjectOfType<UICamera>();
			return mCurrent;
		}
		set { mCurrent = value; }
	}

	public static Camera currentCamera
	{
		get
		{
			if (mCurrentCamera == null && current != null) mCurrentCamera = current.GetComponent<Camera>();
			return mCurrentCamera;
		}
		set { mCurrentCamera = value; }
	}

	/// <summary>The selected widget: it gets OnSelect(false) when left and the new one OnSelect(true).</summary>
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = value;
			if (old != null) old.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
			currentSelected = value != null ? value.GetComponent<KeySelection>() : null;
			if (value != null) value.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>The project's addition: marks a widget as highlighted (or not), as hovering does.</summary>
	public static void Highlight(GameObject go, bool highlighted)
	{
		if (go == null) return;
		if (highlighted) { if (!mHighlighted.Contains(go)) mHighlighted.Add(go); }
		else mHighlighted.Remove(go);
		go.SendMessage("OnHover", highlighted, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>The project's addition: takes the highlight off every highlighted widget.</summary>
	public static void ClearHighlights()
	{
		foreach (GameObject go in mHighlighted.ToArray())
			if (go != null) go.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
		mHighlighted.Clear();
	}

	void Awake()
	{
		if (mCurrent == null) mCurrent = this;
	}

	void OnDestroy()
	{
		if (mCurrent == this) mCurrent = null;
	}
}
