/*
 * Turns one typed line into an action on EngineHost: waiting runs simulated seconds, click sends
 * NGUI's OnClick to a named active object, key presses a KeyCode and runs past the hold, and
 * screen prints what is visible. The caller passes one line at a time, and the result tells it
 * whether to read another.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// The typed commands of the start. Run returns false when the run is to end (quit, or the game quit).
public static class Commands
{
	public static bool Run(string line)
	{
		// Splitting on single spaces and dropping empties lets words be split by any run of
		// spaces; an empty or all-space line gives no words and keeps the run going.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		switch (words[0])
		{
		case "wait":
			EngineHost.RunSeconds(Seconds(words, 1, 1f));
			break;
		case "click":
			// The name is rejoined with single spaces, so a name that holds double spaces never
			// matches.
			Click(string.Join(" ", words.Skip(1)));
			break;
		case "key":
			KeyCode key;
			if (words.Length < 2 || !Enum.TryParse(words[1], true, out key))
			{
				EngineHost.Output("unknown key " + (words.Length > 1 ? words[1] : ""));
				break;
			}
			// The hold defaults to one fixed step, and the run lasts one step beyond it: a 0.5 s
			// hold with a 0.02 s step runs 0.52 s.
			float hold = Seconds(words, 2, Time.fixedDeltaTime);
			EngineHost.PressKey(key, hold);
			EngineHost.RunSeconds(hold + Time.fixedDeltaTime);
			break;
		case "screen":
			Screen_();
			break;
		case "quit":
			return false;
		default:
			EngineHost.Output("commands: wait S | click NAME | key KEY [S] | screen | quit");
			break;
		}
		// Every command other than quit still ends the run if the game asked to quit while it ran.
		return !EngineHost.QuitRequested;
	}

	static float Seconds(string[] words, int at, float otherwise)
	{
		float s;
		// A missing or unparsable word gives the default, so "wait" alone waits 1 s; the invariant
		// culture always reads 0.5 with a dot.
		return words.Length > at && float.TryParse(words[at], NumberStyles.Float, CultureInfo.InvariantCulture, out s) ? s : otherwise;
	}

	// Taps the active button object NAME as NGUI does: the OnClick message, which runs its onClick delegates.
	static void Click(string name)
	{
		// When several active objects share the name, the first in AllObjects' order is the one
		// clicked.
		GameObject go = EngineHost.AllObjects().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		if (go == null)
		{
			EngineHost.Output("no active button " + name);
			return;
		}
		EngineHost.Output("[click] " + name);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		EngineHost.Frame();
	}

	public static string Path(Transform t)
	{
		// Joins names from the root down, e.g. UI_InGame/Hud/Time_Min.
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}

	static void Screen_()
	{
		EngineHost.Output("language " + Localization.language);
		foreach (GameObject go in EngineHost.AllObjects().Where(o => o.activeInHierarchy))
		{
			UILabel label = go.GetComponent<UILabel>();
			// Labels and sprites print only when enabled with nonzero alpha; buttons and sliders
			// print whatever their state.
			if (label != null && label.enabled && label.color.a > 0f)
				EngineHost.Output("label  " + Path(go.transform) + " : " + label.text);
			if (go.GetComponent<UIButton>() != null)
				EngineHost.Output("button " + Path(go.transform));
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null && sprite.enabled && sprite.color.a > 0f)
				EngineHost.Output("sprite " + Path(go.transform) + " : " + sprite.spriteName
					+ (sprite.fillAmount < 1f ? " (fill " + Number(sprite.fillAmount) + ")" : ""));
			UIProgressBar bar = go.GetComponent<UIProgressBar>();
			if (bar != null)
				EngineHost.Output("slider " + Path(go.transform) + " : " + Number(bar.value));
		}
		foreach (string drawn in GUI.DrawnLastFrame)
			EngineHost.Output("gui    " + drawn);
	}

	static string Number(float value)
	{
		return value.ToString("0.00", CultureInfo.InvariantCulture);
	}
}
