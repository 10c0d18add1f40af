// Stand-in for NGUI's tweens (NGUI not available here): UITweener and TweenPosition/Rotation/Scale/Color, moved over time in Update, onFinished run at the end.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mStartTime;
	float mDuration;
	float mAmountPerDelta = 1000f;
	float mFactor;
	static UITweener sCurrent;

	// Factor change per second; its sign is the play direction.
	float amountPerDelta {
		get {
			if (duration == 0f) return 1000f;
			if (mDuration != duration) {
				mDuration = duration;
				mAmountPerDelta = Math.Abs(1f / duration) * (mAmountPerDelta < 0f ? -1f : 1f);
			}
			return mAmountPerDelta;
		}
	}

	void Start () { Update(); }

	void OnDisable () { mStarted = false; }

	void Update ()
	{
		float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? RealTime.time : Time.time;
		if (!mStarted) {
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;

		// The factor grows linearly and reaches OnUpdate with no animation curve, unlike NGUI,
		// whose tweens sample an animation curve that by default eases in and out.
		mFactor += amountPerDelta * delta;
		if (style == Style.Loop) {
			if (mFactor > 1f) mFactor -= (float)Math.Floor(mFactor);
		} else if (style == Style.PingPong) {
			if (mFactor > 1f) {
				mFactor = 1f - (mFactor - (float)Math.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			} else if (mFactor < 0f) {
				mFactor = -mFactor;
				mFactor -= (float)Math.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f)) {
			mFactor = mFactor < 0f ? 0f : (mFactor > 1f ? 1f : mFactor);
			OnUpdate(mFactor, true);
			enabled = false;
			if (sCurrent != this) {
				UITweener before = sCurrent;
				sCurrent = this;
				EventDelegate.Execute(new List<EventDelegate>(onFinished));
				sCurrent = before;
			}
		} else {
			OnUpdate(mFactor < 0f ? 0f : (mFactor > 1f ? 1f : mFactor), false);
		}
	}

	public void Play (bool forward)
	{
		mAmountPerDelta = Math.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		if (!enabled) {
			enabled = true;
			mStarted = false;
		}
		Update();
	}

	public void PlayForward () { Play(true); }

	public void PlayReverse () { Play(false); }

	// Back to the start of the current direction (factor 0 forward, 1 in reverse); the delay runs again.
	public void ResetToBeginning ()
	{
		mStarted = false;
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		OnUpdate(mFactor, false);
	}

	public void AddOnFinished (EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }

	protected abstract void OnUpdate (float factor, bool isFinished);

	// Adds (or reuses) the tween on go and restarts it from factor 0 with the given duration.
	protected static T Begin<T> (GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.duration = duration;
		comp.mDuration = duration;
		comp.delay = 0f;
		comp.mAmountPerDelta = duration > 0f ? Math.Abs(1f / duration) : 1000f;
		comp.style = Style.Once;
		comp.onFinished.Clear();
		comp.enabled = true;
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate (float factor, bool isFinished) { transform.localPosition = from * (1f - factor) + to * factor; }
}

// from/to are Euler angles, each axis lerped (so 0 -> 360 makes a full turn).
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate (float factor, bool isFinished) { transform.localRotation = Quaternion.Euler(from * (1f - factor) + to * factor); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate (float factor, bool isFinished) { transform.localScale = from * (1f - factor) + to * factor; }

	public static TweenScale Begin (GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		if (duration <= 0f) {
			comp.OnUpdate(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

// Colours the UIWidget (label or sprite) on the same object.
public class TweenColor : UITweener
{
	public Color from = new Color { r = 1f, g = 1f, b = 1f, a = 1f };
	public Color to = new Color { r = 1f, g = 1f, b = 1f, a = 1f };

	protected override void OnUpdate (float factor, bool isFinished)
	{
		// Only a UIWidget is coloured in this stub, unlike NGUI's TweenColor, which can also
		// colour a Light or a renderer's material; an object without a UIWidget is left unchanged.
		UIWidget widget = GetComponent<UIWidget>();
		if (widget == null) return;
		float f = factor;
		widget.color = new Color { r = from.r + (to.r - from.r) * f, g = from.g + (to.g - from.g) * f, b = from.b + (to.b - from.b) * f, a = from.a + (to.a - from.a) * f };
	}
}
