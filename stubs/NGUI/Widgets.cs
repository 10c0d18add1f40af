// Stand-in for NGUI's widgets and helpers (NGUI not available here): plain state for labels, sprites, buttons, sliders, scroll views, UI cameras; RealTime, Localization.
using System.Collections.Generic;
using UnityEngine;

// NGUI's UIWidget (flattened: UIRect/UIBasicSprite folded in): the colour a TweenColor drives, and the width.
public class UIWidget : MonoBehaviour
{
	public Color color = new Color { r = 1f, g = 1f, b = 1f, a = 1f };
	int mWidth = 100;

	public int width {
		get { return mWidth; }
		set { mWidth = value < 2 ? 2 : value; }
	}
}

public class UILabel : UIWidget
{
	string mText = "";

	public string text {
		get { return mText; }
		set { mText = value ?? ""; }
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
	float mFillAmount = 1f;

	public float fillAmount {
		get { return mFillAmount; }
		set { mFillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}

// A tap is the "OnClick" message sent to the button's GameObject (host: SendMessage("OnClick")).
public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	bool mIsEnabled = true;
	string mNormalSprite;

	// Disabled buttons ignore taps; the component being disabled counts as disabled too.
	public bool isEnabled {
		get { return enabled && mIsEnabled; }
		set { mIsEnabled = value; }
	}

	// The sprite shown in the normal state: written through to the UISprite on the same object.
	public string normalSprite {
		get { return mNormalSprite; }
		set {
			mNormalSprite = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null) sprite.spriteName = value;
		}
	}

	void OnClick ()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;

	public float value {
		get { return mValue; }
		set { mValue = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}

public class UISlider : UIProgressBar { }

// Nothing drags the view here, so resetting puts the content back where it was when the view woke.
public class UIScrollView : MonoBehaviour
{
	Vector3 mStartPosition;

	void Awake () { mStartPosition = transform.localPosition; }

	public void ResetPosition () { transform.localPosition = mStartPosition; }
}

public class UICamera : MonoBehaviour { }

// Unscaled time, unaffected by Time.timeScale.
public static class RealTime
{
	public static float time { get { return Time.unscaledTime; } }
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public static class Localization
{
	public static string language { get; set; }
}
