using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's saved progress and settings (saved through Account_GameData_Switcher).
/// </summary>
public class Account_GameData {

	public int coin;
	public int Insert_Coin;
	public StateDictionary.TeamID myTeamID;
	public StateDictionary.LeagueType curLeague;
	public int curRound;
	public PlayerAbilityInfoSet abilitySet;
	public List<string> getCoinList;
	public List<Account_Mission> dailyMissionList;
	public string lastLoginTime;
	public int shotderbySingleBestScore;
	public int shotderbyMultiWinPoint;
	public bool tutorialComplete;

	public int Ranking_Score;
	public int Latest_Selected_Idx;
	public int Numbers_Total_Win;
	public int Numbers_Total_Lost;
	public int Numbers_Total_Draw;
	public List<Data_SingleMode_Team> Data_SingleMode_Team_List;

	public bool Is_Music_ON;
	public bool Is_Sound_ON;
	public float Volume_Music;
	public float Volume_Sound;
	public bool Is_History_Login_GPG;

	public int Extra_Var_01;
	public int Extra_Var_02;
	public int Extra_Var_03;
	public int Extra_Var_04;
	public int Extra_Var_05;
	public int Extra_Var_06;
	public int Extra_Var_07;
	public int Extra_Var_08;
	public int Extra_Var_09;
	public int Extra_Var_10;

	/// <summary>
	/// Fresh data for a first start or a reset: ten single mode teams (the save keeps ten), the
	/// default abilities, one daily mission per MissionType, no country picked yet, sound and music on.
	/// </summary>
	public Account_GameData() {
		myTeamID = StateDictionary.TeamID.SOUTH_TEAM;
		abilitySet = new PlayerAbilityInfoSet();
		getCoinList = new List<string>();

		dailyMissionList = new List<Account_Mission>();
		foreach(MissionType missionType in System.Enum.GetValues(typeof(MissionType))) {
			Account_Mission mission = new Account_Mission();
			mission.displayeStr = missionType.ToString().Replace('_', ' ');
			mission.rewardCount = 5;
			mission.rewardCoin = 100;
			dailyMissionList.Add(mission);
		}

		Latest_Selected_Idx = -1;
		Data_SingleMode_Team_List = new List<Data_SingleMode_Team>();
		for(int i = 0; i < 10; ++i) {
			Data_SingleMode_Team_List.Add(new Data_SingleMode_Team(i));
		}

		Is_Music_ON = true;
		Is_Sound_ON = true;
		Volume_Music = 1f;
		Volume_Sound = 1f;
	}
}
