using System;
using UnityEngine;
using System.Collections.Generic;
using GooglePlayGames;

/// <summary>
/// The account (on the "AccountManager" object): login, the game data and its saves, missions, achievements,
/// leaderboards and the shot derby match state.
/// </summary>
public class Account_Manager : MonoBehaviour {

	public class GameCenter_Achievement
	{
		public string id_GooglePlay;
		public string description;
		public int coin;
		public float addPercent;
		public float currPercent;
		public bool isCompleted;
	}

	public static Account_Manager instance;

	// login
	public bool isLogined;
	public AccountType loginedAccountType;
	public int PlayerPrefs_BeforeLogin;

	// game data
	public Account_GameData gameData;
	public Account_GameData_Switcher gameData_Switcher;

	// achievements, leaderboards
	public List<GameCenter_Achievement> GameCenter_Achievement_List = new List<GameCenter_Achievement>();
	public string leaderBoard_Single_ShotDerby;
	public string leaderBoard_Multi_ShotDerby;

	// shot derby multi mode
	public NetworkHandler_Shotderby handler;
	public bool bIsHost;
	public bool bIsGuest;
	public bool isReceivedStartSync;
	public bool isReMatchShotDerby;
	public bool isShotDerbyEnded;
	public int shootDerbyCourtNum_Multi;

	// where the game data is saved
	private Account_Base account;

	void Awake () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(this.gameObject);

			// The local account loads the save at once, so every screen reads the same gameData.
			// With no save yet the fresh data stays, and writing it back saves it.
			gameData = new Account_GameData();
			gameData_Switcher = new Account_GameData_Switcher();
			account = new Account_Local();
			account.LoadGameData(null);
			account.SaveGameData_Local_Only();

			// Game Center match events come on the main thread.
			GameCenter_RTM.Instance.ActionMatchStarted += OnMatchStarted;
			GameCenter_RTM.Instance.ActionDataReceived += OnDataReceived;
			GameCenter_RTM.Instance.ActionPlayerDisconnected += __OnPlayerDisconnected;
		} else {
			enabled = false;
			Destroy (gameObject);
		}
	}

	public Account_Base getAccountBaseObj()
	{
		return account;
	}

	/// <summary>
	/// Local login always succeeds; Account_Local.Login never calls back, so the answer is given here.
	/// Google Play answers through its sign-in; the data stays with the local account.
	/// </summary>
	public void Login(AccountType accountType, Action<bool> callBack)
	{
		if (accountType == AccountType.AccountType_Local)
		{
			account.Login(null);
			isLogined = true;
			loginedAccountType = AccountType.AccountType_Local;
			if (callBack != null)
				callBack(true);
		}
		else if (accountType == AccountType.AccountType_GooglePlay)
		{
			PlayGamesPlatform.Instance.Authenticate((bool success) =>
			{
				if (success)
				{
					isLogined = true;
					loginedAccountType = AccountType.AccountType_GooglePlay;
					gameData.Is_History_Login_GPG = true;
				}
				if (callBack != null)
					callBack(success);
			});
		}
		else if (callBack != null)
		{
			callBack(false);
		}
	}

	public void Logout()
	{
		account.Logout();
		isLogined = false;
		loginedAccountType = AccountType.AccountType_None;
	}

	public void SaveGameData(Action<bool> callBack = null)
	{
		account.SaveGameData(callBack);
	}

	public void SaveGameData_Local_Only(Action<bool> callBack = null)
	{
		account.SaveGameData_Local_Only();
		if (callBack != null)
			callBack(true);
	}

	public void IncrementCoin(int coin)
	{
		gameData.coin += coin;
		SaveGameData(null);
	}

	/// <summary>
	/// dailyMissionList holds one mission per MissionType, in the enum's order; the count stops at its goal.
	/// </summary>
	public void IncrementDailyMission(MissionType missionType)
	{
		Account_Mission mission = gameData.dailyMissionList[(int)missionType];
		if (mission.curCount < mission.rewardCount)
			mission.curCount++;
	}

	public void ShowAchievementsUI()
	{
		PlayGamesPlatform.Instance.ShowAchievementsUI();
	}

	public void IncrementAchievement(string achievementID, float progress, Action<bool> callBack)
	{
		PlayGamesPlatform.Instance.IncrementAchievement(achievementID, (int)progress, callBack);
	}

	public void UnlockAchievement(string achievementID, float progress, Action<bool> callBack)
	{
		PlayGamesPlatform.Instance.ReportProgress(achievementID, 100.0, callBack);
	}

	public void ReportScore_Shotderby(int score, string leaderBoardID)
	{
		PlayGamesPlatform.Instance.ReportScore(score, leaderBoardID, null);
	}

	/// <summary>
	/// Looks for the other player of a two-player shot derby; the one who searched first hosts.
	/// </summary>
	public void FindMatch_GameCenterApple()
	{
		isShotDerbyEnded = false;
		GameCenter_RTM.Instance.FindMatch(2, 2);
	}

	void OnMatchStarted(bool isHost, string otherAlias)
	{
		Debug.Log("[Account_Manager] match with " + otherAlias);
		bIsHost = isHost;
		bIsGuest = !isHost;

		// The open waiting room announces this player now, as it does on entering with a role.
		if (UI_WaitingRoom.instance != null)
		{
			UI_WaitingRoom.instance.SendMessage("MatchInit");
		}
	}

	/// <summary>
	/// Packets go to the shot derby handler while a match is on, and are dropped otherwise.
	/// </summary>
	void OnDataReceived(byte[] data)
	{
		if (handler != null)
		{
			handler.ReceivePacket(data);
		}
	}

	public void SendPacket(byte[] data)
	{
		GameCenter_RTM.Instance.SendDataToAll(data);
	}

	/// <summary>
	/// The other player left: the match is over. While it was on (the waiting room or the round),
	/// the opponent disconnected popup shows, and a round ends with the disconnect result.
	/// </summary>
	public void __OnPlayerDisconnected(string playerID)
	{
		Debug.Log("[Account_Manager] player disconnected " + playerID);
		GameCenter_RTM.Instance.Disconnect();
		bIsHost = false;
		bIsGuest = false;
		isReMatchShotDerby = false;

		if (handler == null || isShotDerbyEnded == true)
		{
			return;
		}

		Instantiate(Resources.Load("UI_EnemyDisconnectedPopUp") as GameObject);

		if (GameLogic_Shotderby.instance != null)
		{
			GameLogic_Shotderby.instance.Finish_MultiMode_Enemy_Disconnected();
		}
		handler = null;
	}

	// test hooks (Test_Mgr): each fakes a sign-in answer or a network event, as if it came in.
	public void Test_OnAuthFinished(bool success)
	{
		Debug.Log("[Account_Manager] Game Center sign-in " + (success ? "ok" : "failed"));
		if (success)
		{
			isLogined = true;
			loginedAccountType = AccountType.AccountType_AppleGameCenter;
		}
	}

	public void Test_Net_OnMatchStart()
	{
		OnMatchStarted(true, "Test_Enemy");
	}

	public void Test_Net_MatchInfo()
	{
		OnDataReceived(NetworkHandler_Shotderby.MakePacket(NetworkHandler_Shotderby.PacketType.PacketType_MatchInfo, "Test_Enemy", 0));
	}

	public void Test_Net_StartButton()
	{
		OnDataReceived(NetworkHandler_Shotderby.MakePacket(NetworkHandler_Shotderby.PacketType.PacketType_StartButton));
	}

	public void Test_Net_SyncGameStart()
	{
		OnDataReceived(NetworkHandler_Shotderby.MakePacket(NetworkHandler_Shotderby.PacketType.PacketType_SimpleAction, (int)SimpleAction.SimpleAction_StartSync));
	}

	// This side starts, as the host's start button does.
	public void Test_Net_GameStart()
	{
		if (UI_WaitingRoom.instance != null)
		{
			UI_WaitingRoom.instance.ButtonDelegate_Start();
		}
	}

	// The enemy shoots from where it stands.
	public void Test_Net_Shoot()
	{
		GameLogic_Shotderby logic = GameLogic_Shotderby.instance;
		if (logic.playerEnemy == null)
		{
			return;
		}
		Vector3 goalPos = logic.goal.transform.position;
		Vector3 shootPos = logic.playerEnemy.transform.position;
		OnDataReceived(NetworkHandler_Shotderby.MakePacket(NetworkHandler_Shotderby.PacketType.PacketType_Shoot,
			goalPos.x, goalPos.y, goalPos.z, shootPos.x, shootPos.y, shootPos.z, false, 0, false));
	}

	public void Test_Net_Move()
	{
		GameLogic_Shotderby logic = GameLogic_Shotderby.instance;
		if (logic.playerEnemy == null)
		{
			return;
		}
		int moveIndex = UnityEngine.Random.Range(0, logic.shootPosArray.Length);
		OnDataReceived(NetworkHandler_Shotderby.MakePacket(NetworkHandler_Shotderby.PacketType.PacketType_Move, moveIndex));
	}

	public void Test_Net_ChangeState()
	{
		OnDataReceived(NetworkHandler_Shotderby.MakePacket(NetworkHandler_Shotderby.PacketType.PacketType_ChangeState, (int)PlayerState_ShotDerby.ShotDerby_Dribble));
	}

	public void Test_Net_SimpleAction()
	{
		OnDataReceived(NetworkHandler_Shotderby.MakePacket(NetworkHandler_Shotderby.PacketType.PacketType_SimpleAction, (int)SimpleAction.SimpleAction_ShotDerbyEnd));
	}

	// The round is over: a disconnect from now on shows nothing.
	public void test_ShotDerby_Ended()
	{
		isShotDerbyEnded = true;
	}

	// The next waiting room starts again with the same player, without searching.
	public void test_ShotDerby_Rematch()
	{
		isReMatchShotDerby = true;
	}
}
