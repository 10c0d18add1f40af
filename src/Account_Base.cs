using System;
using UnityEngine;

/// <summary>
/// An account kind (Account_Local and the like): login, the leaderboard and achievement screens,
/// and where the game data is saved.
/// </summary>
public abstract class Account_Base {

	public abstract void Login(Action<bool> callBack);

	public abstract void Logout();

	public abstract void ShowLeaderboardUI();

	public abstract void ShowAchievementsUI();

	public abstract void SaveGameData_Local_Only();

	public abstract void SaveGameData(Action<bool> callBack);

	public abstract void LoadGameData(Action<Account_GameData> callBack);

	public virtual void Test_OnCloudInitAction(bool success)
	{
	}

	public virtual void Test_OnCloudDataReceivedAction()
	{
	}
}
