using System;
using UnityEngine;

// The scenes the game loads by name, built in code as the missing scene files' stand-in: each builder makes
// the objects the code looks up or binds, sets the inspector fields it reads and wires each button.
public static partial class Scenes
{
	public const string Splash = "_Game_Scn_Splash";

	public static void RegisterAll()
	{
		EngineHost.RegisterScene(Splash, BuildSplash);	// build index 0
		EngineHost.RegisterScene("_Game_Scn_FirstMain", BuildFirstMain);
		EngineHost.RegisterScene("_Menu_Only_FirstMain", BuildMenuOnly);
		RegisterMatch();
		RegisterTutorial();
		RegisterShotDerby();
	}

	// Each part of the game registers its scenes in its own file.
	static partial void RegisterMatch();
	static partial void RegisterTutorial();
	static partial void RegisterShotDerby();

	// A new object, under parent when one is given.
	public static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform, false);
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	// A button object wired to target.method, as NGUI's inspector would.
	public static UIButton Button(string name, GameObject parent, MonoBehaviour target, string method, bool active = true)
	{
		UIButton button = Add<UIButton>(name, parent, active);
		button.onClick.Add(new EventDelegate(target, method));
		return button;
	}

	public static UILabel Label(string name, GameObject parent, string text = "", bool active = true)
	{
		UILabel label = Add<UILabel>(name, parent, active);
		label.text = text;
		return label;
	}
}
