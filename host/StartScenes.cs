/*
 * Builds the start-up scenes in code: the splash, the title scene (_Game_Scn_FirstMain) and the
 * first menu. BuildFirstMain creates the account manager first. It then creates the object tagged
 * SceneManager, which carries SceneControl with the popups and sound managers under it, and a
 * loading manager that SceneControl receives as its loading prefab. After those comes the title
 * screen, whose play button asks the controller to load _Game_Scn_GameMain. BuildMenuOnly finds
 * the SceneManager object by tag, so it needs the title scene's objects to exist already, and it
 * puts the menu under the controller's title kill list.
 */
using System;
using UnityEngine;

// The scenes of the start: the splash (build index 0), the title scene and the first menu.
public static partial class Scenes
{
	static void BuildSplash()
	{
		SplashController splash = Add<SplashController>("SplashController");
		// SplashController reads these two waits. The slider, background and message below are all
		// created inactive.
		splash.waitingTime_Logo = 1.5f;
		splash.waitingTime_Bg = 1f;
		splash.slider = Add<UISlider>("Slider", splash.gameObject, false);
		splash.Bg = Add<UISprite>("Bg", splash.gameObject, false).gameObject;
		// Bg holds the GameObject rather than the sprite, so the sprite is fetched back to set its
		// name.
		splash.Bg.GetComponent<UISprite>().spriteName = "splash_bg";
		splash.Splash_Message = Obj("Splash_Message", splash.gameObject, false);
		Label("Label", splash.Splash_Message, "Touch to start");
	}

	static void BuildFirstMain()
	{
		// First, as its Awake loads the save that the others read.
		Account_Manager account = Add<Account_Manager>("AccountManager");
		// Single-player shot derby scores go to board 01 and the multiplayer ones to board 02,
		// both taken from the GPGSIds constants.
		account.leaderBoard_Single_ShotDerby = GPGSIds.leaderboard_board_01;
		account.leaderBoard_Multi_ShotDerby = GPGSIds.leaderboard_board_02;

		GameObject manager = Obj("SceneManager");
		// BuildMenuOnly looks the controller up through this tag.
		manager.tag = "SceneManager";
		SceneControl control = manager.AddComponent<SceneControl>();
		// The popup and sound managers are built as children of the SceneManager object, so they
		// share its lifetime.
		BuildPopups(manager);
		BuildSound(manager);

		Loading_Manager loader = Add<Loading_Manager>("Loading_Manager");
		loader.slider = Add<UISlider>("Slider", loader.gameObject, false);
		// The loader object is marked with EngineHost and then handed to SceneControl as
		// prefab_LoadingManager.
		EngineHost.MarkAsset(loader.gameObject);
		control.prefab_LoadingManager = loader.gameObject;

		UI_TitleLogo_KillList killList = Add<UI_TitleLogo_KillList>("UI_TitleLogo_KillList");
		// Both the title root and the kill list are created at scene root with no parent, and both
		// start inactive.
		killList.UI_TitleLogoMain = Obj("UI_TitleLogoMain", null, false);
		Label("Title", killList.UI_TitleLogoMain, "BASKETBALL");
		// The persistent controller: on a return to this scene, the scene's own copy destroys itself.
		UIButton play = Button("Btn_Play", killList.UI_TitleLogoMain, SceneControl.instance != null ? SceneControl.instance : control, "loadingScene");
		// Button adds exactly one delegate just above, so index 0 is that delegate. Its first
		// parameter becomes the scene name, which makes a click call
		// loadingScene("_Game_Scn_GameMain").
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

		// Each popup follows the same order: create the object inactive, add its component and
		// children, then store the object in the matching PopupManager field.
		GameObject normal = Obj("Popup_Normal", popups.gameObject, false);
		Popup_Normal popupNormal = normal.AddComponent<Popup_Normal>();
		popupNormal.PopupMsg = Label("Label_Msg", normal);
		Button("Btn_Check", normal, popupNormal, "Button_Check");
		popups._popup_Normal_Type_1 = normal;

		GameObject setting = Obj("Popup_Setting", popups.gameObject, false);
		Popup_Setting popupSetting = setting.AddComponent<Popup_Setting>();
		// Each setting has an on and an off sprite, kept as separate objects in four fields of
		// Popup_Setting.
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

		// The rewarded video offered from the lobby's coins; a finished one opens no retry popup.
		popups._popup_Reward_Ad = RewardAd("Popup_Reward_Ad", popups, "Btn_RewardAd",
			"Button_popup_Reward_Ad_OK", "Button_popup_Reward_Ad_Cancel", "Watch a video for 300 coins?").gameObject;
		// Only the lobby offer sets Is_More_Coin; the continue offer keeps the component's default
		// value.
		popups._popup_Reward_Ad.GetComponent<Ad_Reward_Ctrl>().Is_More_Coin = true;
		popups._popup_Reward_Ad_For_Continue = RewardAd("Popup_Reward_Ad_For_Continue", popups, "Btn_ContinueAd",
			"Button_popup_Reward_Ad_For_Continue_OK", "Button_popup_Reward_Ad_For_Continue_Cancel",
			"Not enough coins. Watch a video for 300 coins?").gameObject;

		// Popup returns an inactive object with only a message label. Buttons are added
		// afterwards, and most of them call PopupManager methods.
		popups._popup_Stage_Clear = Popup("Popup_Stage_Clear", popups, "STAGE CLEAR! +500 coins");
		Button("Btn_StageClear_OK", popups._popup_Stage_Clear, popups, "Button_popup_Stage_Clear_OK");
		popups._popup_Retry_Stage = Popup("Popup_Retry_Stage", popups, "Continue for 100 coins?");
		Button("Btn_Retry_OK", popups._popup_Retry_Stage, popups, "Button_popup_Retry_Stage_OK");
		Button("Btn_Retry_Cancel", popups._popup_Retry_Stage, popups, "Button_popup_Retry_Stage_Cancel");
		popups._popup_Retry_Stage_Pause = Popup("Popup_Retry_Stage_Pause", popups, "Restart for 100 coins?");
		Button("Btn_RetryPause_OK", popups._popup_Retry_Stage_Pause, popups, "Button_popup_Retry_Stage_Pause_OK");
		Button("Btn_RetryPause_Cancel", popups._popup_Retry_Stage_Pause, popups, "Button_popup_Retry_Stage_Pause_Cancel");
		// No button is wired to the not-enough-coins popup here.
		popups._popup_Not_Enough_Money = Popup("Popup_Not_Enough_Money", popups, "Not enough coins");

		// The coin dialog's more-coin button calls the dialog itself rather than PopupManager.
		Dlg_Coin_Info coinInfo = Add<Dlg_Coin_Info>("Dlg_Coin_Info", popups.gameObject, false);
		coinInfo.Label_Current_Coin = Label("Label_Current_Coin", coinInfo.gameObject);
		coinInfo.OBJ_Button_More_Coin = Button("Btn_DlgMoreCoin", coinInfo.gameObject, coinInfo, "Button_More_Coin").gameObject;
		popups._Dlg_Coin_Info = coinInfo.gameObject;

		popups._popup_Log_In = Popup("Popup_Log_In", popups, "Log in?");
		Button("Btn_LogIn_Login", popups._popup_Log_In, popups, "Button_popup_Log_In_Login");
		Button("Btn_LogIn_Later", popups._popup_Log_In, popups, "Button_popup_Log_In_Later");
		popups._popup_Log_Off = Popup("Popup_Log_Off", popups, "Log off?");
		Button("Btn_LogOff_LogOff", popups._popup_Log_Off, popups, "Button_popup_Log_Off_LogOff");
		Button("Btn_LogOff_Cancel", popups._popup_Log_Off, popups, "Button_popup_Log_Off_Cancel");
		popups._popup_Overwrite_Warning = Popup("Popup_Overwrite_Warning", popups, "Overwrite the saved data?");
		Button("Btn_Overwrite_LogIn", popups._popup_Overwrite_Warning, popups, "Button_popup_Overwrite_Warning_LogIn");
		Button("Btn_Overwrite_Cancel", popups._popup_Overwrite_Warning, popups, "Button_popup_Overwrite_Warning_cancel");
		// Unlike the popups above, the pause popup's four buttons call Popup_Pause_InGame methods,
		// not PopupManager ones.
		Popup_Pause_InGame pause = Add<Popup_Pause_InGame>("_popup_Pause_InGame", popups.gameObject, false);
		pause.PopupMsg = Label("Label", pause.gameObject, "PAUSE");
		popups._popup_Pause_InGame = pause.gameObject;
		Button("Btn_Resume", pause.gameObject, pause, "Button_Resume");
		Button("Btn_Restart", pause.gameObject, pause, "Button_Restart");
		Button("Btn_PauseLobby", pause.gameObject, pause, "Button_Lobby");
		Button("Btn_Exit", pause.gameObject, pause, "Button_Exit");
	}

	// An inactive popup under the popup manager with its message.
	static GameObject Popup(string name, PopupManager popups, string message)
	{
		GameObject popup = Obj(name, popups.gameObject, false);
		Label("Label_Msg", popup, message);
		return popup;
	}

	// A rewarded-video popup: the offer (watch or not), and the waiting state with its cancel.
	static Ad_Reward_Ctrl RewardAd(string name, PopupManager popups, string prefix, string ok, string cancel, string offer)
	{
		// Button names come from prefix plus a suffix. For example, "Btn_RewardAd" gives
		// Btn_RewardAd_Watch, Btn_RewardAd_NotWatch and Btn_RewardAd_Cancel. The watch button
		// calls ok, while both the decline and the waiting-state cancel call the same cancel
		// method on PopupManager.
		Ad_Reward_Ctrl ad = Add<Ad_Reward_Ctrl>(name, popups.gameObject, false);
		ad.Msg_Default = Label("Msg_Default", ad.gameObject, offer).gameObject;
		ad.Msg_Waiting = Label("Msg_Waiting", ad.gameObject, "Loading the video...").gameObject;
		ad.Button_Watch_Reward = Button(prefix + "_Watch", ad.gameObject, popups, ok).gameObject;
		ad.Button_Not_Watch_Reward = Button(prefix + "_NotWatch", ad.gameObject, popups, cancel).gameObject;
		ad.Button_Cancel = Button(prefix + "_Cancel", ad.gameObject, popups, cancel).gameObject;
		return ad;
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
		// Each enum value gets one entry whose clip is named after the value with "SoundClipType_"
		// removed. For example, a value SoundClipType_Foo gives a clip named "Foo", and a name
		// without that prefix is kept whole.
		foreach (Sound_Manager_Simple.SoundClipType_Simple type in Enum.GetValues(typeof(Sound_Manager_Simple.SoundClipType_Simple)))
			simple.soundInfoList.Add(new Sound_Manager_Simple.SoundClipInfo_Simple { clipType = type, clip = Clip(type.ToString().Replace("SoundClipType_", "")) });

		Sound_Manager sound = Add<Sound_Manager>("Sound_Manager", manager);
		sound.source_BGM = Add<AudioSource>("Source_BGM", sound.gameObject);
		sound.source_Effect = Add<AudioSource>("Source_Effect", sound.gameObject);
		// Sound_Manager has a second music source that Sound_Manager_Simple lacks.
		sound.source_BGM2 = Add<AudioSource>("Source_BGM2", sound.gameObject);
		sound.bgm_InGame = Clip("bgm_InGame");
		sound.bgm_Win = Clip("bgm_Win");
		sound.bgm_Lose = Clip("bgm_Lose");
		sound.bgm_Fever = Clip("bgm_Fever");
		// The same naming rule as the simple manager's loop applies, here over every SoundClipType
		// value.
		foreach (SoundClipType type in Enum.GetValues(typeof(SoundClipType)))
			sound.soundInfoList.Add(new SoundClipInfo { clipType = type, clip = Clip(type.ToString().Replace("SoundClipType_", "")) });
	}

	static AudioClip Clip(string name)
	{
		// The clip carries only its name and no audio data.
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}

	static void BuildMenuOnly()
	{
		// On the title's kill list, so that it goes when the game main has loaded over it.
		SceneControl control = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneControl>();
		// FindGameObjectWithTag returns null when no object has the tag, so this scene must be
		// loaded while the title scene's SceneManager exists; otherwise GetComponent throws.
		UI_FirstMain menu = Add<UI_FirstMain>("UI_FirstMain", control.Scn_TitleLogo_Kill_List);
		Button("Btn_Options", menu.gameObject, menu, "Button_MainMenu_Options");
		Button("Btn_Ranking", menu.gameObject, menu, "Button_MainMenu_Ranking");
		Button("Btn_Tutorial", menu.gameObject, menu, "Button_MainMenu_Tutorial");
		Button("Btn_MyTeam", menu.gameObject, menu, "Button_MainMenu_MyTeam");
		Button("Btn_Achievement", menu.gameObject, menu, "Button_MainMenu_Achivement");
	}
}
