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
	public void IncreamentDailyMission(MissionType missionType)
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

	public void FindMatch_GameCenterApple()
	{
	}

	public void __OnPlayerDisconnected(string playerID)
	{
	}

	// test hooks (Test_Mgr)
	public void Test_OnAuthFinished(bool success)
	{
	}

	public void Test_Net_OnMatchStart()
	{
	}

	public void Test_Net_MatchInfo()
	{
	}

	public void Test_Net_StartButton()
	{
	}

	public void Test_Net_SyncGameStart()
	{
	}

	public void Test_Net_GameStart()
	{
	}

	public void Test_Net_Shoot()
	{
	}

	public void Test_Net_Move()
	{
	}

	public void Test_Net_ChangeState()
	{
	}

	public void Test_Net_SimpleAction()
	{
	}

	public void test_ShotDerby_Ended()
	{
	}

	public void test_ShotDerby_Rematch()
	{
	}
}
