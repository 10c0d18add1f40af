/*
 * Account_Local is an Account_Base that keeps the player's save on the device in Unity
 * PlayerPrefs, stored as JSON. Its login, leaderboard and achievement members do nothing. To save,
 * it copies every field from Account_Manager.instance.gameData into the flat gameData_Switcher
 * object, serializes that object with Newtonsoft.Json and stores the text under the key
 * "version_first". To load, it reads that key, deserializes the text into a new switcher, puts it
 * on the manager and copies the values back into gameData. Both directions work on the singleton's
 * two shared objects, so neither may be null when a copy runs, and the two copy methods must list
 * the same fields or a value will not survive a save and load.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Because the data lives only in PlayerPrefs, there is no sign-in step, and the account methods
/// that need a platform service have empty bodies.
/// </summary>
public class Account_Local : Account_Base
{
    public Account_Local()
    {
    }

    /// <summary>
    /// Empty Unity message, so nothing is prepared when the component wakes; all state is read from
    /// Account_Manager.instance when a method runs.
    /// </summary>
    private void Awake()
    {
    }
    
    /// <summary>
    /// The body is empty, and callBack is not invoked here.
    /// </summary>
    public override void Login(Action<bool> callBack)
    {
    }

    public override void Logout()
    {
        // Passing null means no callback runs, because SaveGameData only invokes a non-null
        // callBack; the current data is still written to PlayerPrefs.
        SaveGameData(null);
    }

    public override void ShowLeaderboardUI()
    {
    }

    public override void ShowAchievementsUI()
    {
    }
    
    /// <summary>
    /// Copies gameData into gameData_Switcher field by field before serialization, so the JSON
    /// holds only the fields named here. A field added to the game data but not copied here is not
    /// saved.
    /// </summary>
    public void setGameData_To_Switcher()
    {
        Account_Manager.instance.gameData_Switcher.coin = Account_Manager.instance.gameData.coin;
        Account_Manager.instance.gameData_Switcher.myTeamID = Account_Manager.instance.gameData.myTeamID;
        Account_Manager.instance.gameData_Switcher.curLeague = Account_Manager.instance.gameData.curLeague;
        Account_Manager.instance.gameData_Switcher.curRound = Account_Manager.instance.gameData.curRound;
        Account_Manager.instance.gameData_Switcher.abilitySet = Account_Manager.instance.gameData.abilitySet;
        Account_Manager.instance.gameData_Switcher.getCoinList = Account_Manager.instance.gameData.getCoinList;
        Account_Manager.instance.gameData_Switcher.dailyMissionList = Account_Manager.instance.gameData.dailyMissionList;
        Account_Manager.instance.gameData_Switcher.lastLoginTime = Account_Manager.instance.gameData.lastLoginTime;
        Account_Manager.instance.gameData_Switcher.shotderbySingleBestScore = Account_Manager.instance.gameData.shotderbySingleBestScore;
        Account_Manager.instance.gameData_Switcher.shotderbyMultiWinPoint = Account_Manager.instance.gameData.shotderbyMultiWinPoint;
        Account_Manager.instance.gameData_Switcher.tutorialComplete = Account_Manager.instance.gameData.tutorialComplete;

        Account_Manager.instance.gameData_Switcher.Insert_Coin = Account_Manager.instance.gameData.Insert_Coin;
        Account_Manager.instance.gameData_Switcher.Ranking_Score = Account_Manager.instance.gameData.Ranking_Score;
        Account_Manager.instance.gameData_Switcher.Latest_Selected_Idx = Account_Manager.instance.gameData.Latest_Selected_Idx;
        Account_Manager.instance.gameData_Switcher.Numbers_Total_Win = Account_Manager.instance.gameData.Numbers_Total_Win;
        Account_Manager.instance.gameData_Switcher.Numbers_Total_Lost = Account_Manager.instance.gameData.Numbers_Total_Lost;
        Account_Manager.instance.gameData_Switcher.Numbers_Total_Draw = Account_Manager.instance.gameData.Numbers_Total_Draw;
        // The single-mode team list is spread over ten separate switcher fields, where entry i
        // goes to Data_SingleMode_Team_i (for example, entry 3 goes to Data_SingleMode_Team_3).
        // The list therefore needs at least ten entries, and any entry past index 9 is not saved.
        Account_Manager.instance.gameData_Switcher.Data_SingleMode_Team_0 = Account_Manager.instance.gameData.Data_SingleMode_Team_List[0];
        Account_Manager.instance.gameData_Switcher.Data_SingleMode_Team_1 = Account_Manager.instance.gameData.Data_SingleMode_Team_List[1];
        Account_Manager.instance.gameData_Switcher.Data_SingleMode_Team_2 = Account_Manager.instance.gameData.Data_SingleMode_Team_List[2];
        Account_Manager.instance.gameData_Switcher.Data_SingleMode_Team_3 = Account_Manager.instance.gameData.Data_SingleMode_Team_List[3];
        Account_Manager.instance.gameData_Switcher.Data_SingleMode_Team_4 = Account_Manager.instance.gameData.Data_SingleMode_Team_List[4];
        Account_Manager.instance.gameData_Switcher.Data_SingleMode_Team_5 = Account_Manager.instance.gameData.Data_SingleMode_Team_List[5];
        Account_Manager.instance.gameData_Switcher.Data_SingleMode_Team_6 = Account_Manager.instance.gameData.Data_SingleMode_Team_List[6];
        Account_Manager.instance.gameData_Switcher.Data_SingleMode_Team_7 = Account_Manager.instance.gameData.Data_SingleMode_Team_List[7];
        Account_Manager.instance.gameData_Switcher.Data_SingleMode_Team_8 = Account_Manager.instance.gameData.Data_SingleMode_Team_List[8];
        Account_Manager.instance.gameData_Switcher.Data_SingleMode_Team_9 = Account_Manager.instance.gameData.Data_SingleMode_Team_List[9];
        // The audio settings and the Is_History_Login_GPG flag travel in the same JSON as the
        // progress data, so one save stores them together.
        Account_Manager.instance.gameData_Switcher.Is_Music_ON = Account_Manager.instance.gameData.Is_Music_ON;
        Account_Manager.instance.gameData_Switcher.Is_Sound_ON = Account_Manager.instance.gameData.Is_Sound_ON;
        Account_Manager.instance.gameData_Switcher.Volume_Music = Account_Manager.instance.gameData.Volume_Music;
        Account_Manager.instance.gameData_Switcher.Volume_Sound = Account_Manager.instance.gameData.Volume_Sound;
        Account_Manager.instance.gameData_Switcher.Is_History_Login_GPG = Account_Manager.instance.gameData.Is_History_Login_GPG;

        // Extra_Var_01 through Extra_Var_10 are copied one to one, with the same numbers on both
        // sides.
        Account_Manager.instance.gameData_Switcher.Extra_Var_01 = Account_Manager.instance.gameData.Extra_Var_01;
        Account_Manager.instance.gameData_Switcher.Extra_Var_02 = Account_Manager.instance.gameData.Extra_Var_02;
        Account_Manager.instance.gameData_Switcher.Extra_Var_03 = Account_Manager.instance.gameData.Extra_Var_03;
        Account_Manager.instance.gameData_Switcher.Extra_Var_04 = Account_Manager.instance.gameData.Extra_Var_04;
        Account_Manager.instance.gameData_Switcher.Extra_Var_05 = Account_Manager.instance.gameData.Extra_Var_05;
        Account_Manager.instance.gameData_Switcher.Extra_Var_06 = Account_Manager.instance.gameData.Extra_Var_06;
        Account_Manager.instance.gameData_Switcher.Extra_Var_07 = Account_Manager.instance.gameData.Extra_Var_07;
        Account_Manager.instance.gameData_Switcher.Extra_Var_08 = Account_Manager.instance.gameData.Extra_Var_08;
        Account_Manager.instance.gameData_Switcher.Extra_Var_09 = Account_Manager.instance.gameData.Extra_Var_09;
        Account_Manager.instance.gameData_Switcher.Extra_Var_10 = Account_Manager.instance.gameData.Extra_Var_10;
    }

    /// <summary>
    /// Reverse of setGameData_To_Switcher, copying from gameData_Switcher into gameData.
    /// LoadGameData calls it after it replaces the switcher, so the values come from the freshly
    /// deserialized object. Keep its field list matched with the save direction.
    /// </summary>
    public void getGameData_From_Switcher()
    {
        Account_Manager.instance.gameData.coin = Account_Manager.instance.gameData_Switcher.coin;
        Account_Manager.instance.gameData.myTeamID = Account_Manager.instance.gameData_Switcher.myTeamID;
        Account_Manager.instance.gameData.curLeague = Account_Manager.instance.gameData_Switcher.curLeague;
        Account_Manager.instance.gameData.curRound = Account_Manager.instance.gameData_Switcher.curRound;
        Account_Manager.instance.gameData.abilitySet = Account_Manager.instance.gameData_Switcher.abilitySet;
        Account_Manager.instance.gameData.getCoinList = Account_Manager.instance.gameData_Switcher.getCoinList;
        Account_Manager.instance.gameData.dailyMissionList = Account_Manager.instance.gameData_Switcher.dailyMissionList;
        Account_Manager.instance.gameData.lastLoginTime = Account_Manager.instance.gameData_Switcher.lastLoginTime;
        Account_Manager.instance.gameData.shotderbySingleBestScore = Account_Manager.instance.gameData_Switcher.shotderbySingleBestScore;
        Account_Manager.instance.gameData.shotderbyMultiWinPoint = Account_Manager.instance.gameData_Switcher.shotderbyMultiWinPoint;
        Account_Manager.instance.gameData.tutorialComplete = Account_Manager.instance.gameData_Switcher.tutorialComplete;

        Account_Manager.instance.gameData.Insert_Coin = Account_Manager.instance.gameData_Switcher.Insert_Coin;
        Account_Manager.instance.gameData.Ranking_Score = Account_Manager.instance.gameData_Switcher.Ranking_Score;
        Account_Manager.instance.gameData.Latest_Selected_Idx = Account_Manager.instance.gameData_Switcher.Latest_Selected_Idx;
        Account_Manager.instance.gameData.Numbers_Total_Win = Account_Manager.instance.gameData_Switcher.Numbers_Total_Win;
        Account_Manager.instance.gameData.Numbers_Total_Lost = Account_Manager.instance.gameData_Switcher.Numbers_Total_Lost;
        Account_Manager.instance.gameData.Numbers_Total_Draw = Account_Manager.instance.gameData_Switcher.Numbers_Total_Draw;
        // These lines write into existing slots of Data_SingleMode_Team_List rather than replacing
        // the list. gameData must already hold a list with at least ten entries, and entries past
        // index 9 keep their old values.
        Account_Manager.instance.gameData.Data_SingleMode_Team_List[0] = Account_Manager.instance.gameData_Switcher.Data_SingleMode_Team_0;
        Account_Manager.instance.gameData.Data_SingleMode_Team_List[1] = Account_Manager.instance.gameData_Switcher.Data_SingleMode_Team_1;
        Account_Manager.instance.gameData.Data_SingleMode_Team_List[2] = Account_Manager.instance.gameData_Switcher.Data_SingleMode_Team_2;
        Account_Manager.instance.gameData.Data_SingleMode_Team_List[3] = Account_Manager.instance.gameData_Switcher.Data_SingleMode_Team_3;
        Account_Manager.instance.gameData.Data_SingleMode_Team_List[4] = Account_Manager.instance.gameData_Switcher.Data_SingleMode_Team_4;
        Account_Manager.instance.gameData.Data_SingleMode_Team_List[5] = Account_Manager.instance.gameData_Switcher.Data_SingleMode_Team_5;
        Account_Manager.instance.gameData.Data_SingleMode_Team_List[6] = Account_Manager.instance.gameData_Switcher.Data_SingleMode_Team_6;
        Account_Manager.instance.gameData.Data_SingleMode_Team_List[7] = Account_Manager.instance.gameData_Switcher.Data_SingleMode_Team_7;
        Account_Manager.instance.gameData.Data_SingleMode_Team_List[8] = Account_Manager.instance.gameData_Switcher.Data_SingleMode_Team_8;
        Account_Manager.instance.gameData.Data_SingleMode_Team_List[9] = Account_Manager.instance.gameData_Switcher.Data_SingleMode_Team_9;
        Account_Manager.instance.gameData.Is_Music_ON = Account_Manager.instance.gameData_Switcher.Is_Music_ON;
        Account_Manager.instance.gameData.Is_Sound_ON = Account_Manager.instance.gameData_Switcher.Is_Sound_ON;
        Account_Manager.instance.gameData.Volume_Music = Account_Manager.instance.gameData_Switcher.Volume_Music;
        Account_Manager.instance.gameData.Volume_Sound = Account_Manager.instance.gameData_Switcher.Volume_Sound;
        Account_Manager.instance.gameData.Is_History_Login_GPG = Account_Manager.instance.gameData_Switcher.Is_History_Login_GPG;
        
        Account_Manager.instance.gameData.Extra_Var_01 = Account_Manager.instance.gameData_Switcher.Extra_Var_01;
        Account_Manager.instance.gameData.Extra_Var_02 = Account_Manager.instance.gameData_Switcher.Extra_Var_02;
        Account_Manager.instance.gameData.Extra_Var_03 = Account_Manager.instance.gameData_Switcher.Extra_Var_03;
        Account_Manager.instance.gameData.Extra_Var_04 = Account_Manager.instance.gameData_Switcher.Extra_Var_04;
        Account_Manager.instance.gameData.Extra_Var_05 = Account_Manager.instance.gameData_Switcher.Extra_Var_05;
        Account_Manager.instance.gameData.Extra_Var_06 = Account_Manager.instance.gameData_Switcher.Extra_Var_06;
        Account_Manager.instance.gameData.Extra_Var_07 = Account_Manager.instance.gameData_Switcher.Extra_Var_07;
        Account_Manager.instance.gameData.Extra_Var_08 = Account_Manager.instance.gameData_Switcher.Extra_Var_08;
        Account_Manager.instance.gameData.Extra_Var_09 = Account_Manager.instance.gameData_Switcher.Extra_Var_09;
        Account_Manager.instance.gameData.Extra_Var_10 = Account_Manager.instance.gameData_Switcher.Extra_Var_10;
    }

    /// <summary>
    /// Same write as SaveGameData but with no callback parameter, for callers that only need the
    /// local copy updated.
    /// </summary>
    public override void SaveGameData_Local_Only()
    {
        setGameData_To_Switcher();
        string jsonStr = JsonConvert.SerializeObject(Account_Manager.instance.gameData_Switcher);
        // PlayerPrefs.SetString holds the value in Unity's PlayerPrefs store. Unity writes it to
        // disk on PlayerPrefs.Save or on a normal quit, so a crash before then can lose it.
        PlayerPrefs.SetString("version_first", jsonStr);
    }

    /// <summary>
    /// The callback receives true once the JSON has been handed to PlayerPrefs. If serialization
    /// throws, the exception leaves before the callback runs, so the callback never receives false.
    /// </summary>
    public override void SaveGameData(Action<bool> callBack)
    {
        setGameData_To_Switcher();
        string jsonStr = JsonConvert.SerializeObject(Account_Manager.instance.gameData_Switcher);
        // Uses the same key as SaveGameData_Local_Only and LoadGameData, so renaming
        // "version_first" in one place alone would make saved data unreadable.
        PlayerPrefs.SetString("version_first", jsonStr);

        if (callBack != null)
            callBack(true);
    }

    public override void LoadGameData(Action<Account_GameData> callBack)
    {
        // When the key is absent, GetString returns the string.Empty default passed here, so a
        // first run skips deserialization.
        string gameDataStr = PlayerPrefs.GetString("version_first", string.Empty);

        // If no save exists, gameData keeps whatever values it already has in memory, and the
        // callback below still receives it.
        if (string.IsNullOrEmpty(gameDataStr) == false)
        {
            // Newtonsoft.Json fills the switcher from the JSON properties it finds. A property
            // missing from older saved text keeps the value the Account_GameData_Switcher type
            // gives it on construction.
            Account_GameData_Switcher gameDataSwitcher =
                JsonConvert.DeserializeObject<Account_GameData_Switcher>(gameDataStr);
            // The new object replaces the manager's switcher outright, so other code holding the
            // old switcher reference will not see the loaded values.
            Account_Manager.instance.gameData_Switcher = gameDataSwitcher;
            // Must run after the switcher is replaced, because it reads from
            // Account_Manager.instance.gameData_Switcher.
            getGameData_From_Switcher();
        }
        
        // Whether or not anything was loaded, a non-null callback receives the manager's gameData
        // object itself, not a separate copy made here.
        if (callBack != null)
            callBack(Account_Manager.instance.gameData);
    }
}
