// Stand-in of NGUI 2.x tweening (IgnoreTimeScale, UITweener, TweenPosition/Color/Scale/Rotation, AnimationOrTween, TypewriterEffect).
using UnityEngine;

namespace AnimationOrTween
{
	public enum Trigger { OnClick, OnHover, OnPress, OnHoverTrue, OnHoverFalse, OnPressTrue, OnPressFalse, OnActivate }
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
	public enum EnableCondition { DoNothing = 0, EnableThenPlay, IgnoreDisabledState }
	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }
}

/// <summary>A script that measures the real time between its updates, whatever Time.timeScale is.</summary>
public class IgnoreTimeScale : MonoBehaviour
{
	float mRealTime = -1f;

	protected float UpdateRealTimeDelta()
	{
		float now = Time.realtimeSinceStartup;
		float delta = mRealTime < 0f ? 0f : now - mRealTime;
		mRealTime = now;
		return Mathf.Max(0f, delta);
	}
}

/// <summary>Moves a factor from 0 to 1 (or back) over duration seconds, after delay seconds, and applies it.</summary>
public abstract class UITweener : IgnoreTimeScale
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	public float delay = 0f;
	public bool ignoreTimeScale = true;
	public int tweenGroup = 0;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mAmountPerDelta = 1f;
	float mFactor = 0f;
	bool mStarted;
	float mStartTime;

	float amountPerDelta { get { return duration > 0f ? 1f / duration : 1000f; } }
	public float factor { get { return mFactor; } }
	public AnimationOrTween.Direction direction { get { return mAmountPerDelta < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; } }

	void Start() { Update(); }

	void Update()
	{
		float delta = ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;
		float time = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;
		// The part of this frame that lies after the delay.
		delta = Mathf.Min(delta, time - mStartTime);
		mAmountPerDelta = Mathf.Abs(amountPerDelta) * Mathf.Sign(mAmountPerDelta);
		mFactor += mAmountPerDelta * delta;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mAmountPerDelta = -mAmountPerDelta; }
			else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mAmountPerDelta = -mAmountPerDelta; }
		}

		if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor, true);
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
		else OnUpdate(mFactor, false);
	}

	/// <summary>Plays forward (to `to`) or backward (to `from`), from where the tween now is, after its delay.</summary>
	public void Play(bool forward)
	{
		mAmountPerDelta = forward ? Mathf.Abs(amountPerDelta) : -Mathf.Abs(amountPerDelta);
		mStarted = false;
		enabled = true;
	}

	/// <summary>Plays backward when it has moved from its start, else forward.</summary>
	public void Toggle()
	{
		Play(mFactor <= 0f);
	}

	/// <summary>Back to the start of the current direction.</summary>
	public void Reset()
	{
		mStarted = false;
		mFactor = mAmountPerDelta < 0f ? 1f : 0f;
		OnUpdate(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localPosition = from * (1f - factor) + to * factor; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = from * (1f - factor) + to * factor; }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localRotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor); }
}

/// <summary>Tweens the colour of the widget on this object (or below it).</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget widget = GetComponent<UIWidget>() ?? GetComponentInChildren<UIWidget>();
		if (widget != null) widget.color = Color.Lerp(from, to, factor);
	}
}

/// <summary>Shows its label's text a character at a time, then removes itself.</summary>
public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 40;

	UILabel mLabel;
	string mText;
	int mOffset;
	float mNextChar;

	void Update()
	{
		if (mLabel == null)
		{
			mLabel = GetComponent<UILabel>();
			if (mLabel == null) { Destroy(this); return; }
			mText = mLabel.text;
			mLabel.text = "";
		}
		while (mOffset < mText.Length && mNextChar <= Time.time)
		{
			float delay = 1f / Mathf.Max(1, charsPerSecond);
			char c = mText[mOffset];
			if (c == '.' || c == '\n' || c == '!' || c == '?') delay *= 4f;
			mNextChar = (mNextChar == 0f ? Time.time : mNextChar) + delay;
			mLabel.text = mText.Substring(0, ++mOffset);
		}
		if (mOffset >= mText.Length) Destroy(this);
	}
}
