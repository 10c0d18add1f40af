using System.Linq;
using UnityEngine;

// The two-player shot derby's waiting room and the developer test panel, for the lobby of _Game_Scn_GameMain.
public static partial class Scenes
{
	// The waiting room (inactive until the shot derby panel opens it) under lobbyRoot, and the opponent
	// disconnected popup that Account_Manager loads. Call it after the shot derby panel (UI_ShotDerby) and its
	// in-game screen (UI_ShotDerbyIngame) are built: the room hides the one and shows the other.
	public static void BuildWaitingRoom(GameObject lobbyRoot)
	{
		UI_WaitingRoom room = Add<UI_WaitingRoom>("UI_WaitingRoom", lobbyRoot, false);
		GameObject go = room.gameObject;

		room.root_Search = Obj("Root_Search", go);
		Label("Label_Search", room.root_Search, "Searching for an opponent...");

		room.root_Match = Obj("Root_Match", go, false);
		room.label_Host = Label("Label_Host", room.root_Match);
		room.label_Guest = Label("Label_Guest", room.root_Match);
		room.button_Start = Button("Btn_Room_Start", room.root_Match, room, "ButtonDelegate_Start", false).gameObject;

		UISprite nemo = Add<UISprite>("Sprite_Nemo", go);
		nemo.spriteName = "nemo";
		room.Sprite_Nemo = nemo.gameObject;

		room.root_NetworkError = Obj("Root_NetworkError", go, false);
		Label("Label_NetworkError", room.root_NetworkError, "Network error");
		Button("Btn_NetworkError_Check", room.root_NetworkError, room, "ButtonDelegate_NetworkErrorCheck");

		Button("Btn_Room_Back", go, room, "ButtonDelegate_Back");
		room.button_Retry = Button("Btn_Room_Retry", go, room, "ButtonDelegate_Retry", false).gameObject;

		room.ui_Shotderby = Live<UI_ShotDerby>();
		UI_ShotDerbyIngame ingame = Live<UI_ShotDerbyIngame>();
		if (ingame != null)
			room.root_ShotDerbyIngame = ingame.gameObject;

		UI_EnemyDisconnectedPopUp popup = Add<UI_EnemyDisconnectedPopUp>("UI_EnemyDisconnectedPopUp");
		Label("Label_Msg", popup.gameObject, "Your opponent has left the game.");
		Button("Btn_EnemyDisconnected_Yes", popup.gameObject, popup, "ButtonDelegate_Yes");
		EngineHost.RegisterResource("UI_EnemyDisconnectedPopUp", popup.gameObject);
	}

	// The developer panel (Test_Mgr, Test_UILabel_Hide) under lobbyRoot, the UI root of _Game_Scn_GameMain's lobby:
	// its two on/off buttons and label stay shown, each on/off button shows or hides its panel of test buttons; its
	// hooks find the first scene's "AccountManager". uiAccount is the lobby's UI_Account.
	public static void BuildTestPanel(GameObject lobbyRoot, GameObject uiAccount)
	{
		GameObject go = Obj("Test_Mgr", lobbyRoot);
		Test_Mgr test = go.AddComponent<Test_Mgr>();
		Test_UILabel_Hide hide = go.AddComponent<Test_UILabel_Hide>();
		test.UIAccountObj = uiAccount;

		hide.Test_OnOff_Lables = Obj("Test_OnOff_Lables", go, false);
		Button("Btn_Test_UI_01_ON_OFF", hide.Test_OnOff_Lables, test, "Test_UI_01_ON_OFF");
		Button("Btn_Test_UI_02_ON_OFF", hide.Test_OnOff_Lables, test, "Test_UI_02_ON_OFF");
		hide.Test_Lables = Obj("Test_Lables", go, false);
		test.Test_Label = Label("Test_Label", hide.Test_Lables, "TEST");

		// Sign-in, cloud, coins and the save.
		test.Test_UI_01_Object = Obj("Test_UI_01", go, false);
		foreach (string method in new[] { "Test_GameCenter_Init", "Test_GameCenter_Init_Success", "Test_GameCenter_Init_Failed",
			"Test_Cloud_Init", "Test_Cloud_Init_Success", "Test_Cloud_Init_Fail", "Test_Cloud_Data_Received", "Test_PlayNow",
			"TestCoin", "Test_Google_Play_01", "Test_Google_Play_02", "Delete_All_PlayerPrefs" })
			Button("Btn_" + method, test.Test_UI_01_Object, test, method);

		// The shot derby match's network events.
		test.Test_UI_02_Object = Obj("Test_UI_02", go, false);
		foreach (string method in new[] { "Test_Net_OnMatchStart", "Test_Net_MatchInfo", "Test_Net_StartButton", "Test_Net_SyncGameStart",
			"Test_Net_GameStart", "Test_Net_Shoot", "Test_Net_Move", "Test_Net_ChangeState", "Test_Net_SimpleAction",
			"Test_Network_Player_Disconnected", "Test_Network_Enemy_Disconnected", "Test_ShotDerby_Ended", "Test_ShotDerby_Rematch" })
			Button("Btn_" + method, test.Test_UI_02_Object, test, method);
	}

	static T Live<T>() where T : Component
	{
		return EngineHost.AllObjects().Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
	}
}
