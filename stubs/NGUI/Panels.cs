// Stand-in of NGUI 2.x panels and scrolling (UIPanel, UIDrawCall, UIRoot, UIDraggablePanel, UIScrollBar, UIDraggableCamera, SpringPanel).
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, HardClip, AlphaClip, SoftClip }
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = Vector4.zero;

	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }
	/// <summary>The clipped area: x, y its centre and z, w its size, in the panel's space.</summary>
	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }
	public Transform cachedTransform { get { return transform; } }

	/// <summary>NGUI rebuilds the panel's draw calls here; nothing is drawn.</summary>
	public void Refresh() { }

	/// <summary>Moves the panel while its clip area stays on the screen: the contents scroll by the offset.</summary>
	internal void MoveBy(Vector3 offset)
	{
		transform.localPosition += offset;
		mClipRange.x -= offset.x;
		mClipRange.y -= offset.y;
	}
}

public class UIRoot : MonoBehaviour
{
	public bool automatic = true;
	public int manualHeight = 720;

	public int activeHeight { get { return automatic ? Screen.height : manualHeight; } }
}

public class UIScrollBar : MonoBehaviour
{
	public delegate void OnScrollBarChange(UIScrollBar sb);

	[SerializeField] float mScroll;
	[SerializeField] float mSize = 1f;
	public OnScrollBarChange onChange;

	public float scrollValue
	{
		get { return mScroll; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mScroll == v) return;
			mScroll = v;
			if (onChange != null) onChange(this);
		}
	}
	public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }

	/// <summary>Tells the listeners the current value again.</summary>
	public void ForceUpdate()
	{
		if (onChange != null) onChange(this);
	}
}

/// <summary>A panel dragged by touch: it moves by the drag, keeps momentum after release, and follows its scroll bar.</summary>
public class UIDraggablePanel : IgnoreTimeScale
{
	public Vector3 scale = new Vector3(1f, 0f, 0f);
	public float scrollWheelFactor = 0f;
	public float momentumAmount = 35f;
	public UIScrollBar horizontalScrollBar;
	public UIScrollBar verticalScrollBar;
	public Vector3 currentMomentum = Vector3.zero;

	UIPanel mPanel;
	bool mPressed, mStarted;
	Vector3 mStartPosition;
	Vector4 mStartClip;

	public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }
	/// <summary>The project's addition: true while the panel is held or still gliding.</summary>
	public bool isMoving { get { return mPressed || currentMomentum.magnitude > 0.01f || GetComponent<SpringPanel>() != null && GetComponent<SpringPanel>().enabled; } }

	/// <summary>Public in the project's copy: remembers the top position and listens to the scroll bars.</summary>
	public void Start()
	{
		if (mStarted) return;
		mStarted = true;
		mStartPosition = transform.localPosition;
		if (panel != null) mStartClip = panel.clipRange;
		if (verticalScrollBar != null) { verticalScrollBar.onChange -= OnScrollBar; verticalScrollBar.onChange += OnScrollBar; }
		if (horizontalScrollBar != null) { horizontalScrollBar.onChange -= OnScrollBar; horizontalScrollBar.onChange += OnScrollBar; }
	}

	/// <summary>How far the contents reach beyond the clip area, per axis (zero when they fit).</summary>
	Vector2 Overflow()
	{
		if (panel == null) return Vector2.zero;
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform);
		return new Vector2(Mathf.Max(0f, b.size.x - panel.clipRange.z), Mathf.Max(0f, b.size.y - panel.clipRange.w));
	}

	void OnScrollBar(UIScrollBar sb)
	{
		Start();
		Vector2 overflow = Overflow();
		Vector3 target = transform.localPosition;
		if (sb == verticalScrollBar) target.y = mStartPosition.y + sb.scrollValue * overflow.y;
		if (sb == horizontalScrollBar) target.x = mStartPosition.x - sb.scrollValue * overflow.x;
		Move(target - transform.localPosition);
	}

	void Move(Vector3 offset)
	{
		if (panel != null) panel.MoveBy(offset);
		else transform.localPosition += offset;
	}

	/// <summary>Back to where the contents started: their top left at the clip area's top left.</summary>
	public void ResetPosition()
	{
		Start();
		currentMomentum = Vector3.zero;
		transform.localPosition = mStartPosition;
		if (panel != null) panel.clipRange = mStartClip;
		UpdateScrollbars(false);
	}

	/// <summary>Sets the scroll bars from the panel's position; the bounds are measured anew each time.</summary>
	public void UpdateScrollbars(bool recalculateBounds)
	{
		Start();
		Vector2 overflow = Overflow();
		if (verticalScrollBar != null)
		{
			float scrolled = transform.localPosition.y - mStartPosition.y;
			float v = overflow.y > 0f ? scrolled / overflow.y : 0f;
			SetBar(verticalScrollBar, v);
		}
		if (horizontalScrollBar != null)
		{
			float scrolled = mStartPosition.x - transform.localPosition.x;
			float v = overflow.x > 0f ? scrolled / overflow.x : 0f;
			SetBar(horizontalScrollBar, v);
		}
	}

	void SetBar(UIScrollBar sb, float value)
	{
		sb.onChange -= OnScrollBar;
		sb.scrollValue = value;
		sb.onChange += OnScrollBar;
	}

	public void Press(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		mPressed = pressed;
		if (pressed) currentMomentum = Vector3.zero;
	}

	/// <summary>Moves the panel by the current touch's drag along the scale's axes.</summary>
	public void Drag()
	{
		if (!enabled || !gameObject.activeInHierarchy || UICamera.currentTouch == null) return;
		Vector2 delta = UICamera.currentTouch.delta;
		Vector3 offset = Vector3.Scale(new Vector3(delta.x, delta.y, 0f), scale);
		currentMomentum = Vector3.Lerp(currentMomentum, offset * (momentumAmount * 0.02f), 0.67f);
		Move(offset);
		UpdateScrollbars(false);
	}

	public void Scroll(float delta)
	{
		if (!enabled || !gameObject.activeInHierarchy || scrollWheelFactor == 0f) return;
		Move(scale * (delta * scrollWheelFactor));
		UpdateScrollbars(false);
	}

	void LateUpdate()
	{
		if (mPressed || currentMomentum == Vector3.zero) return;
		float delta = UpdateRealTimeDelta();
		Move(currentMomentum * delta);
		currentMomentum = currentMomentum * System.MathF.Exp(-9f * delta);
		if (currentMomentum.magnitude < 0.01f) currentMomentum = Vector3.zero;
		UpdateScrollbars(false);
	}
}

/// <summary>A camera dragged by touch: it moves against the drag, so the view follows the finger.</summary>
public class UIDraggableCamera : IgnoreTimeScale
{
	public Vector2 scale = Vector2.one;
	public float scrollWheelFactor = 0f;
	bool mPressed;

	public void Press(bool isPressed) { if (enabled && gameObject.activeInHierarchy) mPressed = isPressed; }

	public void Drag(Vector2 delta)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		transform.localPosition -= new Vector3(delta.x * scale.x, delta.y * scale.y, 0f);
	}

	public void Scroll(float delta)
	{
		if (!enabled || !gameObject.activeInHierarchy || scrollWheelFactor == 0f) return;
		transform.localPosition -= new Vector3(scale.x, scale.y, 0f) * (delta * scrollWheelFactor);
	}
}

/// <summary>Glides a panel to a target position, easing in at the given strength, then turns itself off.</summary>
public class SpringPanel : IgnoreTimeScale
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		float delta = UpdateRealTimeDelta();
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - System.MathF.Exp(-strength * delta));
		if ((after - target).magnitude < 0.01f) { after = target; enabled = false; }
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.MoveBy(after - before);
		else transform.localPosition = after;
	}
}
