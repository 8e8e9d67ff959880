/*
 * Keeps a single software cursor that hides while navigating by keys or pad and sits over the
 * selected widget instead of the mouse. SetPosition records the selection, scrolls its draggable
 * panel when the widget lies outside the clip area, and starts a coroutine that keeps the cursor
 * on the selection each frame. Following ends when the cursor becomes visible, a touch arrives,
 * the cursor locks, or the selection vanishes. The static helpers all work through current and
 * selection, so Awake must run before any of them is called.
 */
using UnityEngine;
using System.Collections;

public class UICustomCursor : MonoBehaviour
{
	#region EVENTS
	public static event System.Action<GameObject> OnSelectionLost;
	#endregion EVENTS

	#region PUBLIC STATIC MEMBERS
	/// <summary>
	/// Current instance.
	/// </summary>
	public static UICustomCursor current = null;

	/// <summary>
	/// Set by the first instance's Awake; every later instance destroys its own game object, so
	/// only one cursor exists.
	/// </summary>
	public static bool hasInit;
	/// <summary>
	/// Cleared by each DelayDeltaCheck and set again one second later: after startup, after locking
	/// or unlocking, and after level loads.
	/// </summary>
	public static bool allowDelta;
	/// <summary>
	/// Widget the cursor follows; non-null while the follow coroutine runs, and cleared when it
	/// ends or Stop is called.
	/// </summary>
	public static GameObject selection;
	#endregion PUBLIC STATIC MEMBERS

	#region PUBLIC MEMBERS
	/// <summary>
	/// Hot spot for the cursor. Inverted, so a hot spot of (0,0) will be in the top left of the cursor's image.
	/// </summary>
	public Vector2 hotSpot = Vector2.zero;
	#endregion PUBLIC MEMBERS

	#region PUBLIC PROPERTIES
	/// <summary>
	/// Get or set the cursor's image (or animation).
	/// </summary>

	public Texture Image
	{
		get
		{
			return _image;
		}
		set
		{
			_image = value;
			_size = (_image != null) ? new Vector2(_image.width, _image.height) : Vector2.zero;
			// The system cursor is hidden whenever an image is assigned; this setter never shows
			// it again.
			if (_image != null) UnityEngine.Screen.showCursor = false;
		}
	}

	/// <summary>
	/// Size of the cursor's image in pixels.
	/// </summary>

	public Vector2 Size { get { return _size; } }

	public Vector2 Position
	{
		get
		{
			return _position;
		}
		set
		{
			// The hot spot is added on write, so reads return the shifted point: with hotSpot
			// (4,-2), assigning (100,200) reads back (104,198).
			_position = value + hotSpot;
		}
	}

	public Vector3 Position3D { get { return new Vector3(_position.x, _position.y, 0); } }

	public Vector2 LastPosition { get; private set; }

	public Vector2 Delta { get { return _delta; } }

	/// <summary>
	/// Gets or sets whether the cursor is visible.
	/// </summary>

	public bool Visible
	{
		get
		{
			return _visible;
		}
		set
		{
			if (_visible != value)
			{
				_visible = value;
				// With a custom image the system cursor stays hidden whatever Visible is.
				if (_image == null && Screen.showCursor != _visible) Screen.showCursor = _visible;
			}
		}
	}

	/// <summary>
	/// Gets or sets whether the cursor is locked to the center of the screen.
	/// </summary>

	public bool Locked
	{
		get
		{
			return _locked;
		}
		set
		{
			_locked = value;
			if (Screen.lockCursor != _locked) Screen.lockCursor = _locked;
			// Locking pins the cursor to screen center; unlocking parks it at float.MinValue, far
			// off screen, as Release does.
			if (_locked) Position = CenterScreenPosition();
			else Position = new Vector2(float.MinValue, float.MinValue);
			Visible = _visible;
			StartCoroutine(DelayDeltaCheck());
		}
	}
	#endregion PUBLIC PROPERTIES

	#region PRIVATE MEMBERS
	[SerializeField]
	private Texture _image = null;

	[SerializeField]
	private bool _locked = false;

	[SerializeField]
	private bool _visible = true;

	private Vector2 _position = new Vector2();

	private Vector2 _size = Vector2.zero;

	private Vector2 _delta = Vector2.zero;
	#endregion PRIVATE MEMBERS

	#region PUBLIC STATIC METHODS
	public static Vector2 GetScreenPosition()
	{
		return new Vector2(Input.mousePosition.x, Input.mousePosition.y);
	}

	public static Vector2 CenterScreenPosition()
	{
		// Shifting halves with integer truncation: a 1366x767 screen gives (683, 383).
		return new Vector2(Screen.width >> 1, Screen.height >> 1);
	}
	#endregion PUBLIC STATIC METHODS

	#region PRIVATE METHODS
	private void Awake()
	{
		if(hasInit)
		{
			DestroyImmediate(gameObject);
			return;
		}

		// Touches stop producing mouse events, so touch reaches this cursor only through
		// Input.touchCount.
		Input.simulateMouseWithTouches = false;
		// Passes the serialized values through the property setters so their side effects on the
		// system cursor apply at startup.
		Image = _image;
		Locked = _locked;
		Visible = _visible;
		if (_image == null && Screen.showCursor != _visible) Screen.showCursor = _visible;
		if(current == null) current = this;
		// Release writes through current, so current must be assigned first.
		Release();

		hasInit = true;
		StartCoroutine(DelayDeltaCheck());
	}

	void OnLevelWasLoaded(int level)
	{
		StartCoroutine(DelayDeltaCheck());
	}

	IEnumerator DelayDeltaCheck()
	{
		allowDelta = false;
		yield return new WaitForSeconds(1.0f);
		allowDelta = true;
	}

	void OnGUI()
	{
		// Any touch makes the cursor visible, which also ends the follow loop.
		if (Input.touchCount > 0) current.Visible = true;
	}

	public static void SetPosition(GameObject obj)
	{
		// Acts only while the cursor is hidden, that is during key or pad navigation; null objects
		// are ignored.
		if (current.Visible == false && obj != null)
		{
			if (UICamera.currentSelected != null && UICamera.currentSelected.saveLastSelected)
			{
				UICamera.currentSelected.lastSelected = obj;
			}

			// A null selection means no follow coroutine is running, so only one is started
			// however often this is called.
			if (selection == null)
			{
				current.StartCoroutine(current.SetPositionCoroutine());
			}

			selection = obj;

			Vector3 p = ToScreenSpace(selection);

			UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(selection);

			// The panel is scrolled only when it exists, is not already moving, and the widget's
			// screen point lies outside its clip area.
			if (drag != null && drag.panel != null &&
				drag.isMoving == false &&
				IsPointOver(drag.panel, p) == false)
			{
				CenterPanelOver(selection, drag);
			}

			// Move the cursor to the object
			current.Position = (Vector2)p;
		}
	}

	/// <summary>
	/// Called when the followed widget is gone: picks the child of its object nearest the
	/// momentum-adjusted panel center and calls ActivateKey toward it, Left for a point right of
	/// center on a horizontal panel, else Right; Down for a point above center on a vertical one,
	/// else Up.
	/// </summary>
	static void LostSelection(UIAutoButtonKey selection)
	{
		GameObject obj = selection.gameObject;
		UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(obj);

		if (drag == null) return;
		if (drag.panel == null) return;
		// Calculate the panel's center in world coordinates
		Vector4 clip = drag.panel.clipRange;
		Transform panelTrans = drag.panel.cachedTransform;

		Vector3 center = panelTrans.localPosition;
		center.x += clip.x;
		center.y += clip.y;
		// The clip offset is added in local space and converted through the parent, giving the
		// world center of the visible area.
		center = panelTrans.parent.TransformPoint(center);

		// Offset this value by the momentum
		Vector3 offset = center -  drag.currentMomentum * (drag.momentumAmount * 0.1f);
		drag.currentMomentum = Vector3.zero;

		float closest = float.MaxValue;
		Transform t = obj.transform;
		Transform best = obj.transform;

		for (int b = 0, i = t.childCount; b < i; ++b)
		{
			Transform trans = t.GetChild(b);

			float dist = Vector3.SqrMagnitude(trans.position - offset);

			if (dist < closest)
			{
				closest = dist;
				best = trans;
			}
		}

		if (best != null)
		{
			Vector3 local = panelTrans.InverseTransformPoint(best.position);
			Vector3 localOffset = panelTrans.InverseTransformPoint(center);

			localOffset = local - localOffset;

			// When both axes can scroll, the horizontal test wins.
			if (drag.scale.x != 0)
			{
				if (localOffset.x > 0)
					selection.ActivateKey( KeyCode.LeftArrow );
				else
					selection.ActivateKey( KeyCode.RightArrow );
			}
			else if (drag.scale.y != 0)
			{
				if (localOffset.y > 0)
					selection.ActivateKey( KeyCode.DownArrow );
				else
					selection.ActivateKey( KeyCode.UpArrow );
			}
		}
	}

	/// <summary>
	/// Springs the panel so that the child of obj nearest the momentum-adjusted center moves to the
	/// center of the clip area.
	/// </summary>
	public static void CenterPanelOver(GameObject obj, UIDraggablePanel drag)
	{
		// Calculate the panel's center in world coordinates
		Vector4 clip = drag.panel.clipRange;
		Transform panelTrans = drag.panel.cachedTransform;

		Vector3 center = panelTrans.localPosition;
		center.x += clip.x;
		center.y += clip.y;
		center = panelTrans.parent.TransformPoint(center);

		// Offset this value by the momentum
		Vector3 offset = center - drag.currentMomentum * (drag.momentumAmount * 0.1f);
		drag.currentMomentum = Vector3.zero;

		float closest = float.MaxValue;
		Transform t = obj.transform;
		Transform best = obj.transform;

		for (int b = 0, i = t.childCount; b < i; ++b)
		{
			Transform trans = t.GetChild(b);

			float dist = Vector3.SqrMagnitude(trans.position - offset);

			if (dist < closest)
			{
				closest = dist;
				best = trans;
			}
		}

		if (best != null)
		{
			Vector3 local = panelTrans.InverseTransformPoint(best.position);
			Vector3 localOffset = panelTrans.InverseTransformPoint(center);

			localOffset = local - localOffset;

			// Disable certain axes
			if (drag.scale.x == 0f) localOffset.x = 0f;
			if (drag.scale.y == 0f) localOffset.y = 0f;
			if (drag.scale.z == 0f) localOffset.z = 0f;

			// Spring the panel to this calculated position
			SpringPanel.Begin(drag.gameObject, panelTrans.localPosition - localOffset, 8f);
		}
	}

	IEnumerator SetPositionCoroutine()
	{
		UIAutoButtonKey lastSelected = null;

		while (_visible == false)
		{
			if (Input.touchCount > 0)
			{
				Release();
				break;
			}

			if (lastSelected != selection) lastSelected = selection.GetComponent<UIAutoButtonKey>();

			// Positions are sampled after the frame ends, so they reflect this frame's transforms.
			yield return new WaitForEndOfFrame();

			// Selection becomes null when the widget is destroyed or Stop runs; following
			// continues only if LostSelection led to a new selection.
			if (selection == null)
			{
				if (lastSelected != null) LostSelection(lastSelected);

				if(selection == null) break;
			}

			if (_locked) break;

			Position = ToScreenSpace(selection);
		}

		// Clearing it lets the next SetPosition start a fresh coroutine.
		selection = null;
	}

	/// <summary>
	/// Disable and reset the position of the cursor.
	/// </summary>

	public static void Release()
	{
		current.Position = new Vector2(float.MinValue, float.MinValue);
	}

	public static void Center()
	{
		current.Position = CenterScreenPosition();
	}

	public static void Stop()
	{
		// The running follow loop sees the null after its frame, calls LostSelection with the last
		// key component and may exit.
		selection = null;
	}


	public static Vector3 ToScreenSpace(GameObject obj)
	{
		// Uses the nearest Camera on obj or its parents; without one, returns the screen origin.
		Camera viewer = obj.GetComponentInParent<Camera>();
		if (viewer == null) return Vector3.zero; // Not in any camera's view

		BoxCollider box = obj.collider as BoxCollider;

		// Targets the box collider's center in world space, so the cursor lands on the collider's
		// middle rather than the pivot.
		Vector3 position = obj.transform.position + obj.transform.localToWorldMatrix.MultiplyVector(box.center);

		// Is in camera's view
		return viewer.WorldToScreenPoint(position);
	}

	/// <summary>
	/// Determine whether the cursor is currently over the panel. It's better to use UICamera.hoveredObject instead.
	/// </summary>
	/// <param name="panel">Panel.</param>
	/// <returns>The over.</returns>

	public static bool IsOver(UIPanel panel)
	{
		if (current == null) return false;
		// Tests the stored position, which already includes the hot spot.
		return IsPointOver(panel, current.Position);
	}

	public static bool IsPointOver(UIPanel panel, Vector3 position)
	{
		if (panel == null)
			{
			Debug.LogWarning("null panel");

			return false;
			}

		// Screen bounds
		Vector4 clipRange = panel.clipRange;
		Vector3 center = (panel.transform.position + panel.transform.localToWorldMatrix.MultiplyVector(new Vector3(clipRange.x, clipRange.y, 0f)));

		float cx = clipRange.z;

		// A clip size of zero or less falls back to half the screen; halved again below, a
		// 1280-wide screen gives a half-width of 320.
		if (cx <= 0f) cx = Screen.width * .5f;

		float cy = clipRange.w;

		if (cy <= 0f) cy = Screen.height * .5f;

		Vector3 halfSize = new Vector3(cx, cy, 0f) * .5f;
		// Clip sizes are in local units, so they are scaled to world before projecting.
		halfSize.Scale(panel.transform.lossyScale);

		// Projects through UICamera.currentCamera; the test is inclusive on all four edges.
		Vector3 min = UICamera.currentCamera.WorldToScreenPoint(center - halfSize);
		Vector3 max = UICamera.currentCamera.WorldToScreenPoint(center + halfSize);

		return position.x >= min.x && position.y >= min.y && position.x <= max.x && position.y <= max.y;
	}
	#endregion PRIVATE METHODS
}
