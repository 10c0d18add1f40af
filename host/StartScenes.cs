using System;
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
		// First, as its Awake loads the save that the others read.
		Account_Manager account = Add<Account_Manager>("AccountManager");
		account.leaderBoard_Single_ShotDerby = GPGSlds.leaderboard_board_01;
		account.leaderBoard_Multi_ShotDerby = GPGSlds.leaderboard_board_02;

		GameObject manager = Obj("SceneManager");
		manager.tag = "SceneManager";
		SceneControl control = manager.AddComponent<SceneControl>();
		BuildPopups(manager);
		BuildSound(manager);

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

	// The popup manager and its popups, under the persistent SceneManager. The popups of later screens
	// are plain objects here until their screens are built.
	static void BuildPopups(GameObject manager)
	{
		PopupManager popups = Add<PopupManager>("PopupManager", manager);

		GameObject normal = Obj("Popup_Normal", popups.gameObject, false);
		Popup_Normal popupNormal = normal.AddComponent<Popup_Normal>();
		popupNormal.PopupMsg = Label("Label_Msg", normal);
		Button("Btn_Check", normal, popupNormal, "Button_Check");
		popups._popup_Normal_Type_1 = normal;

		GameObject setting = Obj("Popup_Setting", popups.gameObject, false);
		Popup_Setting popupSetting = setting.AddComponent<Popup_Setting>();
		popupSetting.Spr_ON_Music = PopupSprite("Spr_ON_Music", setting, "music_on");
		popupSetting.Spr_OFF_Music = PopupSprite("Spr_OFF_Music", setting, "music_off");
		popupSetting.Spr_ON_Sound = PopupSprite("Spr_ON_Sound", setting, "sound_on");
		popupSetting.Spr_OFF_Sound = PopupSprite("Spr_OFF_Sound", setting, "sound_off");
		Button("Btn_Music", setting, popupSetting, "Button_Music_Click");
		Button("Btn_Sound", setting, popupSetting, "Button_Sound_Click");
		Button("Btn_Setting_Close", setting, popupSetting, "Button_Setting_Resume_Click");
		popups._popup_Setting = setting;

		GameObject exit = Obj("Popup_Confirm_Exit", popups.gameObject, false);
		Label("Label_Msg", exit, "Exit the game?");
		Button("Btn_Exit_OK", exit, popups, "Button_popup_Confirm_Exit_OK");
		Button("Btn_Exit_Cancel", exit, popups, "Button_popup_Confirm_Exit_Cancel");
		popups._popup_Confirm_Exit = exit;

		// Read by the Back key on every press.
		popups._popup_Reward_Ad = Obj("Popup_Reward_Ad", popups.gameObject, false);
		popups._popup_Log_In = Obj("Popup_Log_In", popups.gameObject, false);
		popups._popup_Log_Off = Obj("Popup_Log_Off", popups.gameObject, false);
		Popup_Pause_InGame pause = Add<Popup_Pause_InGame>("_popup_Pause_InGame", popups.gameObject, false);
		pause.PopupMsg = Label("Label", pause.gameObject, "PAUSE");
		popups._popup_Pause_InGame = pause.gameObject;
		Button("Btn_Resume", pause.gameObject, pause, "Button_Resume");
		Button("Btn_Restart", pause.gameObject, pause, "Button_Restart");
		Button("Btn_PauseLobby", pause.gameObject, pause, "Button_Lobby");
		Button("Btn_Exit", pause.gameObject, pause, "Button_Exit");
	}

	static GameObject PopupSprite(string name, GameObject parent, string spriteName)
	{
		UISprite sprite = Add<UISprite>(name, parent);
		sprite.spriteName = spriteName;
		return sprite.gameObject;
	}

	// The lobby music and the effects, each clip a blank placeholder named after its use.
	static void BuildSound(GameObject manager)
	{
		Sound_Manager_Simple simple = Add<Sound_Manager_Simple>("Sound_Manager_Simple", manager);
		simple.source_BGM = Add<AudioSource>("Source_BGM", simple.gameObject);
		simple.source_Effect = Add<AudioSource>("Source_Effect", simple.gameObject);
		simple.bgm_Lobby_New = Clip("bgm_Lobby");

		Sound_Manager sound = Add<Sound_Manager>("Sound_Manager", manager);
		sound.source_BGM = Add<AudioSource>("Source_BGM", sound.gameObject);
		sound.source_Effect = Add<AudioSource>("Source_Effect", sound.gameObject);
		sound.source_BGM2 = Add<AudioSource>("Source_BGM2", sound.gameObject);
		sound.bgm_InGame = Clip("bgm_InGame");
		sound.bgm_Win = Clip("bgm_Win");
		sound.bgm_Lose = Clip("bgm_Lose");
		sound.bgm_Fever = Clip("bgm_Fever");
		foreach (SoundClipType type in Enum.GetValues(typeof(SoundClipType)))
			sound.soundInfoList.Add(new SoundClipInfo { clipType = type, clip = Clip(type.ToString().Replace("SoundClipType_", "")) });
	}

	static AudioClip Clip(string name)
	{
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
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
