using UnityEngine;

// The scenes of the start: the splash (build index 0), the title scene and the first menu.
public static partial class Scenes
{
	static void BuildSplash()
	{
		SplashController splash = Add<SplashController>("SplashController");
		splash.waitingTime_Logo = 1.5f;
		splash.waitingTime_Bg = 1f;
		splash.slider = Add<UISlider>("Slider", splash.gameObject, false);
		splash.Bg = Obj("Bg", splash.gameObject, false);
		splash.Splash_Message = Obj("Splash_Message", splash.gameObject, false);
		Label("Label", splash.Splash_Message, "Touch to start");
	}

	static void BuildFirstMain()
	{
		GameObject manager = Obj("SceneManager");
		manager.tag = "SceneManager";
		SceneControl control = manager.AddComponent<SceneControl>();

		Loading_Manager loader = Add<Loading_Manager>("Loading_Manager");
		loader.slider = Add<UISlider>("Slider", loader.gameObject, false);
		EngineHost.MarkAsset(loader.gameObject);
		control.prefab_LoadingManager = loader.gameObject;

		UI_TitleLogo_KillList killList = Add<UI_TitleLogo_KillList>("UI_TitleLogo_KillList");
		killList.UI_TitleLogoMain = Obj("UI_TitleLogoMain", null, false);
		Label("Title", killList.UI_TitleLogoMain, "BASKETBALL");
		UIButton play = Button("Btn_Play", killList.UI_TitleLogoMain, control, "loadingScene");
		play.onClick[0].parameters[0].value = "_Game_Scn_GameMain";
		killList._Kill_List = Obj("Scn_TitleLogo_Kill_List", null, false);

		Add<DisplayManager>("DisplayManager");
		Add<FpsCounter>("FpsCounter");
	}

	static void BuildMenuOnly()
	{
		UI_FirstMain menu = Add<UI_FirstMain>("UI_FirstMain");
		Button("Btn_Options", menu.gameObject, menu, "Button_MainMenu_Options");
		Button("Btn_Ranking", menu.gameObject, menu, "Button_MainMenu_Ranking");
		Button("Btn_Tutorial", menu.gameObject, menu, "Button_MainMenu_Tutorial");
		Button("Btn_MyTeam", menu.gameObject, menu, "Button_MainMenu_MyTeam");
		Button("Btn_Achievement", menu.gameObject, menu, "Button_MainMenu_Achivement");
	}
}
