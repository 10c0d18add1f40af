/*
 * Drives the game through the test host's command line and checks the account's save, the settings
 * popup, the menu popups, the Back key and the login fallback. Each test boots a fresh host with
 * Game.Start. Tests that pass one folder to two starts model a restart, so anything checked after
 * the second start must have been written to disk there. Assertions read the live account data,
 * whether named objects are active, and the log lines the commands printed.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The account: the save and its restart, the settings, the menu's popups and the Back key, the stand-in services.
public class AccountTests
{
	/// <summary>
	/// Read through the current instance each time, so after a restart it sees the newly booted
	/// manager and not the one from the first run.
	/// </summary>
	static Account_GameData Data { get { return Account_Manager.instance.gameData; } }

	/// <summary>
	/// Game.Find returns null for an unknown name, which would make this throw, so each name passed
	/// here must exist in the scene.
	/// </summary>
	static bool Active(string name) { return Game.Find(name).activeInHierarchy; }

	[Fact]
	public void FirstStartSavesFreshDataAndASettingOutlivesARestart()
	{
		// The same folder goes to both starts, so the second boot reads what the first one saved.
		string folder = Directory.CreateTempSubdirectory("save").FullName;
		Game.Start(folder);
		Game.Type("wait 3");
		Assert.Contains("version_first", File.ReadAllText(Path.Combine(folder, "playerprefs.json")));
		Assert.Equal(10, Data.Data_SingleMode_Team_List.Count);
		Assert.Equal(-1, Data.Latest_Selected_Idx);
		Assert.True(Data.Is_Music_ON && Data.Is_Sound_ON);

		// "quit" ends the session after the sound switch, so the restart shows what was saved at
		// that point.
		Game.Type("click Btn_Options", "click Btn_Sound", "quit");
		Game.Start(folder);
		Game.Type("wait 4", "click Btn_Options");
		Assert.False(Data.Is_Sound_ON);
		Assert.True(Data.Is_Music_ON);
		Assert.True(Active("Spr_OFF_Sound"));
		Assert.False(Active("Spr_ON_Sound"));
	}

	[Fact]
	public void OptionsSwitchTheLobbyMusicAndTheEffectsAndBackCloses()
	{
		Game.Start();
		Game.Type("wait 4", "click Btn_Options");
		AudioSource bgm = Game.Find("Sound_Manager_Simple").GetComponentInChildren<AudioSource>();
		Game.Type("click Btn_Music");
		// The music button toggles: the first click turns the music off, and this second click
		// turns it back on, restarting the lobby track on the BGM source.
		Assert.Contains("[audio] play bgm_Lobby on Source_BGM", Game.Type("click Btn_Music"));
		Assert.True(bgm.isPlaying);
		Game.Type("click Btn_Music");
		Assert.False(bgm.isPlaying);
		Assert.False(Data.Is_Music_ON);

		Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Jump);
		Assert.Contains("[audio] play Jump on Source_Effect", Game.Log);
		Game.Type("click Btn_Sound");
		// The log's length before the call; an unchanged length afterwards shows the effect was
		// not played.
		int from = Game.Log.Count;
		Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Jump);
		Assert.Equal(from, Game.Log.Count);
		// The switch is saved at once, as JSON under the version_first key.
		Assert.Contains("\"Is_Sound_ON\":false", PlayerPrefs.GetString("version_first", ""));

		Game.Type("key Escape");
		Assert.False(Active("Popup_Setting"));
	}

	[Theory]
	[InlineData("Btn_Ranking", "click Btn_Check")]
	[InlineData("Btn_MyTeam", "key Escape")]
	public void MenuButtonsShowComingSoonUntilClosed(string button, string close)
	{
		Game.Start();
		Assert.Contains("label  SceneManager/PopupManager/Popup_Normal/Label_Msg : COMMING SOON",
			Game.Type("wait 4", "click " + button, "screen"));
		Game.Type(close);
		Assert.False(Active("Popup_Normal"));
	}

	[Fact]
	public void EscapeOnTheMenuWithNoPopupChangesNothing()
	{
		Game.Start();
		Game.Type("wait 4");
		Assert.DoesNotContain("[app] quit", Game.Type("key Escape", "wait 1"));
		// LoadedScenes rebuilds the list from the scene log lines, in load order.
		Assert.Equal(new[] { "_Game_Scn_FirstMain", "_Menu_Only_FirstMain" }, Game.LoadedScenes());
		Assert.True(Active("UI_FirstMain"));
		Assert.DoesNotContain(Game.Find("PopupManager").GetComponentsInChildren<Transform>(true), t => t.name.StartsWith("Popup_") && t.gameObject.activeSelf);
	}

	// Coming back to the first scene (tutorial home, team select back) builds its managers again: the first ones stay in charge.
	[Fact]
	public void ReloadingTheFirstSceneKeepsOneAccountAndItsPopupsAndMusic()
	{
		Game.Start();
		Game.Type("wait 4");
		Account_Manager first = Account_Manager.instance;
		Application.LoadLevel("_Game_Scn_FirstMain");
		Game.Type("wait 4", "click Btn_Options", "click Btn_Music");
		Assert.Same(first, Account_Manager.instance);
		Assert.Single(Object.FindObjectsOfType<Account_Manager>());
		Assert.True(Active("Popup_Setting"));
		Assert.Contains("[audio] play bgm_Lobby on Source_BGM", Game.Type("click Btn_Music"));
	}

	// The saved shape comes back whole: teams built through their one constructor, missions and their counts.
	[Fact]
	public void TeamsAndDailyMissionsComeBackAfterARestart()
	{
		string folder = Directory.CreateTempSubdirectory("save").FullName;
		Game.Start(folder);
		Game.Type("wait 3");
		Data.Data_SingleMode_Team_List[5].Country_Clear_Slots[2] = 1;
		Data.Data_SingleMode_Team_List[5].Latest_Country_Slots = 2;
		for (int i = 0; i < 7; i++)
			Account_Manager.instance.IncrementDailyMission(MissionType.Single_Steal);
		Account_Manager.instance.IncrementDailyMission(MissionType.Shotderby_MultiWin);
		Account_Manager.instance.SaveGameData();

		Game.Start(folder);
		Game.Type("wait 3");
		Data_SingleMode_Team team = Data.Data_SingleMode_Team_List[5];
		Assert.Equal(5, team.Idx_Slot);
		// The team in slot 5 is the sixth country after UNKNOWN.
		Assert.Equal(StateDictionary.Player_Country.UNKNOWN + 6, team.Country_Type);
		Assert.Equal(new[] { 0, 0, 1, 0, 0, 1, 0, 0, 0, 0 }, team.Country_Clear_Slots);
		Assert.Equal(2, team.Latest_Country_Slots);
		Assert.Equal(5, Data.dailyMissionList[(int)MissionType.Single_Steal].curCount);
		Assert.Equal(1, Data.dailyMissionList[(int)MissionType.Shotderby_MultiWin].curCount);
		Assert.Equal("Shotderby MultiWin", Data.dailyMissionList[(int)MissionType.Shotderby_MultiWin].displayeStr);
	}

	// Google Play answers "not signed in", so the local account is used.
	[Fact]
	public void GooglePlaySignInFailsSoTheLocalAccountLogsIn()
	{
		Game.Start();
		Game.Type("wait 3");
		Account_Manager account = Account_Manager.instance;
		// Nullable, so a callback that never runs leaves null, and the Assert.False and
		// Assert.True checks below fail.
		bool? google = null, local = null;
		account.Login(AccountType.AccountType_GooglePlay, s => google = s);
		Assert.False(google);
		Assert.False(account.isLogined);
		account.Login(AccountType.AccountType_Local, s => local = s);
		Assert.True(local);
		Assert.True(account.isLogined);
		Assert.Equal(AccountType.AccountType_Local, account.loginedAccountType);
	}
}
