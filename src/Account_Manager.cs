using System;
using UnityEngine;
using System.Collections.Generic;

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
	public List<GameCenter_Achievement> GameCenter_Achievement_List;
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

	public Account_Base getAccountBaseObj()
	{
		return null;
	}

	public void Login(AccountType accountType, Action<bool> callBack)
	{
	}

	public void Logout()
	{
	}

	public void SaveGameData(Action<bool> callBack = null)
	{
	}

	public void SaveGameData_Local_Only(Action<bool> callBack = null)
	{
	}

	public void IncrementCoin(int coin)
	{
	}

	public void IncreamentDailyMission(MissionType missionType)
	{
	}

	public void ShowAchievementsUI()
	{
	}

	public void IncrementAchievement(string achievementID, float progress, Action<bool> callBack)
	{
	}

	public void UnlockAchievement(string achievementID, float progress, Action<bool> callBack)
	{
	}

	public void ReportScore_Shotderby(int score, string leaderBoardID)
	{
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
