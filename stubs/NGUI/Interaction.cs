// Stand-in of NGUI 2.x interaction scripts (buttons, button message and tween, checkbox, input, slider), as modified by the project.
using System;
using UnityEngine;
using AnimationOrTween;

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	/// <summary>The project's addition: raised when the button is released after a press.</summary>
	public event Action OnClick;

	void OnPress(bool isPressed)
	{
		if (enabled && !isPressed && OnClick != null) OnClick();
	}
}

public class UIButton : UIButtonColor
{
	public Color disabledColor = Color.grey;
	[SerializeField] Color mDefaultColor = Color.white;
	[SerializeField] bool mColorTaken;

	/// <summary>A button takes clicks while its collider is on.</summary>
	public bool isEnabled
	{
		get { Collider col = GetComponent<Collider>(); return col != null && col.enabled; }
		set
		{
			Collider col = GetComponent<Collider>();
			if (col == null || col.enabled == value) return;
			col.enabled = value;
			UpdateColor(value, false);
		}
	}

	/// <summary>Tints the target widget with its own colour, or with disabledColor.</summary>
	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		UIWidget widget = go.GetComponent<UIWidget>();
		if (widget == null) return;
		if (!mColorTaken) { mDefaultColor = widget.color; mColorTaken = true; }
		widget.color = shouldBeEnabled ? mDefaultColor : disabledColor;
	}
}

public class UIButtonScale : MonoBehaviour { }

/// <summary>Sends functionName to the target (or this object) with this object as argument, on the chosen event.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	void OnPress(bool isPressed)
	{
		if (enabled && (isPressed && trigger == Trigger.OnPress || !isPressed && trigger == Trigger.OnRelease)) Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject go = target != null ? target : gameObject;
		if (includeChildren)
			foreach (Transform t in go.GetComponentsInChildren<Transform>())
				t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>Plays the tweens of its target (or this object) when clicked, pressed or hovered, as set.</summary>
public class UIButtonTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int tweenGroup = 0;
	public Trigger trigger = Trigger.OnClick;
	public Direction playDirection = Direction.Forward;
	public bool resetOnPlay = false;
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
	public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
	public bool includeChildren = false;

	UITweener[] mTweens;

	/// <summary>Public in the project's copy, so that scripts can press the button.</summary>
	public void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) Play(true);
	}

	void OnPress(bool isPressed)
	{
		if (enabled && (trigger == Trigger.OnPress || trigger == (isPressed ? Trigger.OnPressTrue : Trigger.OnPressFalse))) Play(isPressed);
	}

	void OnActivate(bool isActive)
	{
		if (enabled && trigger == Trigger.OnActivate) Play(isActive);
	}

	void OnHover(bool isOver)
	{
		if (enabled && (trigger == Trigger.OnHover || trigger == (isOver ? Trigger.OnHoverTrue : Trigger.OnHoverFalse))) Play(isOver);
	}

	void Update()
	{
		if (disableWhenFinished == DisableCondition.DoNotDisable || mTweens == null) return;
		bool properDirection = true;
		foreach (UITweener tw in mTweens)
		{
			if (tw.tweenGroup != tweenGroup) continue;
			if (tw.enabled) return;
			if ((int)tw.direction != (int)disableWhenFinished) properDirection = false;
		}
		if (properDirection) NGUITools.SetActive(tweenTarget != null ? tweenTarget : gameObject, false);
		mTweens = null;
	}

	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		if (!NGUITools.GetActive(go))
		{
			if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
			NGUITools.SetActive(go, true);
		}
		mTweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
		foreach (UITweener tw in mTweens)
		{
			if (tw.tweenGroup != tweenGroup) continue;
			if (!tw.enabled && ifDisabledOnPlay != EnableCondition.EnableThenPlay && !NGUITools.GetActive(tw.gameObject)) continue;
			if (playDirection == Direction.Toggle) tw.Toggle();
			else tw.Play(playDirection == Direction.Forward ? forward : !forward);
			if (resetOnPlay) tw.Reset();
		}
	}
}

/// <summary>An on/off box; within a radio group (radioButtonRoot) checking one unchecks the others.</summary>
public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	public bool startsChecked = true;
	public Transform radioButtonRoot;
	public bool optionCanBeNone = false;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public OnStateChange onStateChange;

	bool mChecked = true;
	bool mStarted;

	public bool isChecked
	{
		get { return mChecked; }
		set { if (radioButtonRoot == null || value || optionCanBeNone || !mStarted) Set(value); }
	}

	void Awake() { mChecked = startsChecked; }

	void Start()
	{
		if (eventReceiver == null) eventReceiver = gameObject;
		mChecked = !startsChecked;
		mStarted = true;
		Set(startsChecked);
	}

	void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}

	void Set(bool state)
	{
		if (!mStarted)
		{
			mChecked = state;
			startsChecked = state;
			return;
		}
		if (mChecked == state) return;
		if (radioButtonRoot != null && state)
			foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
				if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
		mChecked = state;
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		if (onStateChange != null) onStateChange(mChecked);
	}
}

/// <summary>A text field: keeps its text in its label; when selected, Return submits it to functionName.</summary>
public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public UILabel label;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";
	[SerializeField] string mText = "";

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			if (label != null) label.text = mText;
		}
	}

	/// <summary>Whether the field has the keyboard: it is the selected object.</summary>
	public bool selected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (!value && UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
			else if (value) UICamera.selectedObject = gameObject;
		}
	}

	/// <summary>Virtual in the project's copy, so that a derived field can fill its label on enable.</summary>
	protected virtual void OnEnable()
	{
		if (label != null && string.IsNullOrEmpty(mText)) mText = label.text;
	}

	void OnSelect(bool isSelected)
	{
		if (isSelected) current = this;
		else if (current == this) current = null;
	}

	void Update()
	{
		if (selected && Input.GetKeyDown(KeyCode.Return)) Submit();
	}

	void Submit()
	{
		if (label != null) mText = label.text;
		current = this;
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		if (!string.IsNullOrEmpty(functionName)) receiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
		selected = false;
	}
}

/// <summary>A value between 0 and 1; each change is sent to functionName on the event receiver.</summary>
public class UISlider : IgnoreTimeScale
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	[SerializeField] float rawValue = 1f;

	public float sliderValue
	{
		get { return rawValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (rawValue == v) return;
			rawValue = v;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, rawValue, SendMessageOptions.DontRequireReceiver);
		}
	}
}
