using UnityEngine;

// The tutorial's scene.
public static partial class Scenes
{
	static partial void RegisterTutorial()
	{
		EngineHost.RegisterScene("_Game_Scn_Tutorial", () => { });
	}
}
