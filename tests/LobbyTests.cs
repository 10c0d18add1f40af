/*
 * Drives the lobby through the host's command interface (clicks and waits via Game.Type, objects
 * via Game.Find) and checks screens, coin counts and save data. Each test gets its own temporary
 * save folder. Start boots the host on that folder and can edit and save the loaded game data
 * first, so a test begins from a chosen state. Calling Start again on the same folder shows what
 * was written to disk. Match tests go through StartMatch, which sets one quarter against China,
 * and PlayToResult, which forces the final score.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The lobby's screens, coins and ads, and the ways out of a match; each job's coins and save read back
// after a restart of the host.
public class LobbyTests
{
	/// <summary>
	/// Reads through Account_Manager.instance on every use, so after a restart it gives the newly
	/// loaded data.
	/// </summary>
	static Account_GameData Data { get { return Account_Manager.instance.gameData; } }

	/// <summary>
	/// True only when the object and every parent above it are active.
	/// </summary>
	static bool Active(string name) { return Game.Find(name).activeInHierarchy; }

	static string Text(string name) { return Game.Find(name).GetComponent<UILabel>().text; }

	/// <summary>
	/// Directory.CreateTempSubdirectory makes a new, uniquely named folder on each call, so no two
	/// tests share a save.
	/// </summary>
	static string NewFolder() { return Directory.CreateTempSubdirectory("save").FullName; }

	// A start of the host on the save in folder, up to the menu; then the save as changed, saved.
	static void Start(string folder, Action<Account_GameData> change = null)
	{
		Game.Start(folder);
		// Four seconds lets the title reach the menu before any data is edited.
		Game.Type("wait 4");
		if (change != null) {
			change(Data);
			// Saving right after the edit is what lets a later Start on the same folder read the
			// edited values back.
			Account_Manager.instance.SaveGameData(null);
		}
	}

	static void ToLobby(string folder, Action<Account_GameData> change = null)
	{
		Start(folder, change);
		Game.Type("click Btn_Play", "wait 2");
	}

	// From the lobby to the tip-off of a one-quarter match with China.
	static void StartMatch()
	{
		Game.Type("click Btn_Single", "wait 0.5");
		// Btn_Quarter steps the quarter count, and clicking until it reads 1 works whatever count
		// an earlier test left behind.
		while (InPlayManager.quaterCount != 1)
			Game.Type("click Btn_Quarter");
		// The eight-second wait covers the opponent pick and the VS intro up to the tip-off.
		Game.Type("click Btn_China", "wait 4", "click Btn_Start", "wait 8");
	}

	// To the result, with the score set in the last seconds: the user's points go to the hoop of team NORTH.
	static void PlayToResult(bool win)
	{
		StartMatch();
		InPlayManager inPlay = InPlayManager.Instance;
		// Stops at 150 half-second waits (75 s of game time) even if the result never appears.
		for (int i = 0; i < 150 && !Active("Result"); i++) {
			// From two seconds left, both hoops are overwritten on every step, which also erases
			// baskets scored in those seconds; with win true the NORTH hoop gets 9 and the other
			// 0, so the user wins 9-0.
			if (inPlay.remainedGameTime <= 2)
				foreach (GoalHoop hoop in new[] { inPlay.northGoal, inPlay.southGoal })
					hoop.score = (hoop.team == StateDictionary.TeamID.NORTH_TEAM) == win ? 9 : 0;
			Game.Type("wait 0.5");
		}
		Assert.Equal(win ? "YOU WIN !!" : "YOU LOSE !!", Text("Result_WinLose"));
	}

	/// <summary>
	/// The entry at index 3, read through Data, so after a restart it comes from the reloaded save.
	/// </summary>
	static Data_SingleMode_Team China { get { return Data.Data_SingleMode_Team_List[3]; } }

	[Fact]
	public void MyTeamShowsTheSavedCardsAndResetWipesTheProgress()
	{
		string folder = NewFolder();
		// Insert_Coin 700, coin 20000 and guard speed level 2 are saved before the lobby opens;
		// the reset must clear all three.
		ToLobby(folder, d => { d.Insert_Coin = 700; d.coin = 20000; d.abilitySet.guard.speedLevel = 2; });
		// The camera is taken once and then compared against Cam_MyTeam and Cam_Lobby, so each
		// check shows where that camera has been moved.
		Transform camera = InPlayManager.Instance.gameViewCamera.transform;
		Game.Type("click Btn_MyTeam");
		Assert.True(Active("UI_MyTeam"));
		Assert.False(Active("UI_Root_FirstMain"));
		// With the saved speed level 2, the bar width is expected to be 14 * 6 = 84.
		Assert.Equal(14 * 6, Game.Find("Card_Guard").transform.FindChild("Bar_Speed").GetComponent<UISprite>().width);
		Assert.True(Game.Find("Card_Guard").transform.FindChild("Mark_Red").GetComponent<UISprite>().enabled);
		Assert.Equal(Game.Find("Cam_MyTeam").transform.position, camera.position);

		Game.Type("click Btn_Reset");
		Assert.True(Active("Popup_Reset"));
		Game.Type("click Btn_ResetYes");
		Assert.False(Active("UI_MyTeam"));
		Assert.True(Active("UI_Root_FirstMain"));
		Assert.Equal(Game.Find("Cam_Lobby").transform.position, camera.position);
		Assert.Equal("0", Text("Label_Coin"));

		// The restart proves that the reset also reached the save, not only the label.
		Start(folder);
		Assert.Equal(0, Data.Insert_Coin);
		Assert.Equal(0, Data.coin);
		Assert.Equal(0, Data.abilitySet.guard.speedLevel);
	}

	[Fact]
	public void ASkillUpTryCostsTenThousandCoinsAndTooFewOpenTheScarcePopup()
	{
		string folder = NewFolder();
		// Exactly 10000 coins, the cost of one try, so the second try below is short of coins.
		ToLobby(folder, d => d.coin = 10000);
		Game.Type("click Btn_MyTeam", "click Btn_SkillGuard", "click Btn_SpeedTry");
		Assert.True(Active("SkillCard_Red_Guard"));
		Assert.True(Active("Popup_CoinWill"));
		// After one second the try is still running, and its check button stays hidden until it
		// ends.
		Game.Type("click Btn_SkillTry", "wait 1");
		Assert.False(Active("Btn_SkillCheck"));
		Game.Type("wait 2.5");
		// The outcome is not fixed, so the test takes whichever label shows and checks that
		// exactly one of the two is visible.
		bool success = Active("Label_Success");
		Assert.NotEqual(success, Active("Label_Fail"));
		// The speed level goes from 0 to 1 only on success, and the achievement log appears only
		// then.
		Assert.Equal(success ? 1 : 0, Data.abilitySet.guard.speedLevel);
		Assert.Equal(success, Game.Log.Contains("[googleplay] achievement YOUR_ACHIEVEMENT_ID_IMPROVE progress 100"));
		// 10000 - 10000 = 0: the cost is taken whether the try succeeds or fails.
		Assert.Equal(0, Data.coin);

		Game.Type("click Btn_SkillCheck", "click Btn_SpeedTry", "click Btn_SkillTry");
		Assert.True(Active("Popup_CoinScarce"));
		Assert.False(Active("UI_SkillUpProgress"));

		Start(folder);
		Assert.Equal(0, Data.coin);
		Assert.Equal(success ? 1 : 0, Data.abilitySet.guard.speedLevel);
	}

	[Fact]
	public void ADailyMissionPaysItsCoinsOnce()
	{
		string folder = NewFolder();
		// Five increments before the save bring the first daily mission to 5/5.
		ToLobby(folder, d => {
			for (int i = 0; i < 5; i++)
				Account_Manager.instance.IncrementDailyMission(MissionType.Single_Steal);
		});
		Game.Type("click Btn_Mission");
		UI_MissionItemInfo row = Game.Find("Daily0").GetComponent<UI_MissionItemInfo>();
		Assert.Equal("Single Steal", row.label_Desc.text);
		Assert.Equal("(5/5)", row.label_Progress.text);
		Game.Type("click Btn_Get_Daily0");
		Assert.Equal(100, Data.coin);
		Assert.True(Active("Popup_MissionCheck"));
		// A second Get after closing the popup must not pay again, so the coins stay at 100.
		Game.Type("click Btn_MissionCheck", "click Btn_Get_Daily0");
		Assert.Equal(100, Data.coin);
		// Game.Type returns the host's output for those commands, so the test can check which log
		// lines they produced.
		Assert.Contains("[googleplay] achievements screen", Game.Type("click Btn_Achievements"));
		Game.Type("click Btn_MissionBack");
		Assert.True(Active("UI_Root_FirstMain"));

		ToLobby(folder);
		Assert.Equal(100, Data.coin);
		// isReward survives the restart, and that keeps the button on btn_done and the coins at
		// 100.
		Assert.True(Data.dailyMissionList[0].isReward);
		Game.Type("click Btn_Mission", "click Btn_Get_Daily0");
		Assert.Equal("btn_done", Game.Find("Btn_Get_Daily0").GetComponent<UISprite>().spriteName);
		Assert.Equal(100, Data.coin);
	}

	[Fact]
	public void AWatchedRewardAdAddsThreeHundredCoins()
	{
		string folder = NewFolder();
		ToLobby(folder);
		Game.Type("click Btn_Coin_More");
		Assert.True(Active("Popup_Reward_Ad"));
		// The reward ad pays 300 into Insert_Coin, and the restart checks that this was saved.
		Assert.Contains("[ads] video rewardedVideo Finished", Game.Type("click Btn_RewardAd_Watch"));
		Assert.Equal("300", Text("Label_Coin"));
		Assert.False(Active("Popup_Reward_Ad"));
		Assert.False(Active("Popup_Retry_Stage"));

		Start(folder);
		Assert.Equal(300, Data.Insert_Coin);
	}

	[Theory]
	[InlineData(ShowResult.Skipped, "Sorry,You skipped before reaching the end.")]
	[InlineData(ShowResult.Failed, "Sorry, Network Error")]
	public void AnUnfinishedAdPaysNothingAndSaysWhy(ShowResult result, string message)
	{
		ToLobby(NewFolder());
		// Set before the click, so the next ad ends with this result instead of finishing.
		Advertisement.NextResult = result;
		Game.Type("click Btn_Coin_More", "click Btn_RewardAd_Watch");
		Assert.Equal(message, Game.Find("Popup_Normal").GetComponent<Popup_Normal>().PopupMsg.text);
		Assert.True(Active("Popup_Normal"));
		Assert.False(Active("Popup_Reward_Ad"));
		// Neither a skipped nor a failed ad adds coins.
		Assert.Equal(0, Data.Insert_Coin);
	}

	// Too few coins first: the continue ad pays 300, then the continue takes 100 and replays the same match.
	[Fact]
	public void ALostMatchContinuesForAHundredCoinsOrOffersTheAd()
	{
		string folder = NewFolder();
		ToLobby(folder);
		// On a new save with 0 coins, the retry after a loss cannot be paid for at first.
		PlayToResult(false);
		Assert.True(China.IsNeedCoin_ToContinue);
		string enemy = Text("Result_Enemy_Name");
		Game.Type("click Btn_Retry");
		Assert.True(Active("Popup_Retry_Stage"));
		Assert.Equal("0", Game.Find("Dlg_Coin_Info").GetComponent<Dlg_Coin_Info>().Label_Current_Coin.text);
		// Too few coins make OK open the continue ad; the ad pays 300 and then returns to the
		// retry popup.
		Game.Type("click Btn_Retry_OK");
		Assert.True(Active("Popup_Reward_Ad_For_Continue"));
		Game.Type("click Btn_ContinueAd_Watch");
		Assert.Equal(300, Data.Insert_Coin);
		Assert.True(Active("Popup_Retry_Stage"));

		Game.Type("click Btn_Retry_OK", "wait 5");
		// 300 - 100 = 200 for the continue, and the replay keeps the same opponent name.
		Assert.Equal(200, Data.Insert_Coin);
		Assert.Equal(StateDictionary.PlayState.PLAY, InPlayManager.Instance.playState);
		Assert.Equal(enemy, Text("TeamName_Enemy"));

		Start(folder);
		Assert.Equal(200, Data.Insert_Coin);
	}

	// The result's My Team reloads the game scene on My Team, not on the team select.
	[Fact]
	public void TheResultsMyTeamOpensMyTeam()
	{
		ToLobby(NewFolder());
		PlayToResult(true);
		Game.Type("click Btn_ResultMyTeam", "wait 2");
		Assert.True(Active("UI_MyTeam"));
		Assert.False(Active("UI_TeamSelect"));
	}

	// Every other country cleared: this win clears the stage too, and its popup pays 500.
	[Fact]
	public void AWonMatchPaysAndNextOpensTheNextOpponent()
	{
		string folder = NewFolder();
		// All ten Country_Clear_Slots of entry 3 are set to 1 so that this win also clears the
		// stage.
		ToLobby(folder, d => { for (int i = 0; i < 10; i++) d.Data_SingleMode_Team_List[3].Country_Clear_Slots[i] = 1; });
		PlayToResult(true);
		Assert.Equal(50, Data.Insert_Coin);
		Assert.False(China.IsNeedCoin_ToContinue);
		Assert.Contains(Game.Log, l => l.StartsWith("[ads] interstitial shown"));
		Assert.Equal("50", Text("Reward_Basic"));
		Assert.Equal(Data.coin.ToString(), Text("Reward_Total"));
		Assert.True(Active("Popup_Stage_Clear"));
		Game.Type("click Btn_StageClear_OK");
		// 50 from the win plus 500 from the stage-clear popup gives 550.
		Assert.Equal(550, Data.Insert_Coin);

		// The beaten country's number, minus 1, is compared with the next selected country index.
		int beaten = (int)InPlayManager.Instance.current_Country_P2 - 1;
		Game.Type("click Btn_NextStage", "wait 6");
		Assert.True(Active("Btn_Start"));
		int next = Game.Find("UI_TeamSelect").GetComponent<UI_TeamSelect>().selected_country_2P;
		Assert.NotEqual(beaten, next);
		Assert.Equal(next, China.Latest_Country_Slots);

		Start(folder);
		Assert.Equal(550, Data.Insert_Coin);
		Assert.Equal(1, China.Numbers_Clear_ThisCountry);
	}

	// A country picked on a new save, then the tutorial and its Back: the pick stays and Start shows.
	[Fact]
	public void TheTeamSelectKeepsAnUnsavedPickOverTheTutorial()
	{
		ToLobby(NewFolder());
		Game.Type("click Btn_Single", "wait 0.5", "click Btn_China", "wait 4", "click Btn_Tutorial", "click Btn_TutorialBack", "wait 2");
		Assert.Equal("CHINA", Text("Label_P1_Country"));
		Assert.True(Active("Btn_Start"));
	}

	// Restart is free before the tip-off and costs 100 coins after it; Exit asks, saves and quits.
	[Fact]
	public void PauseRestartIsPaidOncePlayHasBegunAndExitQuits()
	{
		string folder = NewFolder();
		// 150 coins pay for one 100-coin restart and leave 50.
		ToLobby(folder, d => d.Insert_Coin = 150);
		Game.Type("click Btn_Single", "wait 0.5", "click Btn_China", "wait 4", "click Btn_Start");
		// Polls in 0.1 s steps so that the pause opens before the tip-off.
		while (!Game.Find("UI_InGame").activeSelf)
			Game.Type("wait 0.1");
		Assert.NotEqual(StateDictionary.PlayState.PLAY, InPlayManager.Instance.playState);
		Game.Type("click Btn_Pause", "click Btn_Restart", "wait 5");
		// A restart before play has begun takes no coins.
		Assert.Equal(150, Data.Insert_Coin);
		Assert.Equal(StateDictionary.PlayState.PLAY, InPlayManager.Instance.playState);

		Game.Type("click Btn_Pause");
		Assert.Equal(0f, Time.timeScale);
		Game.Type("click Btn_Restart");
		Assert.True(Active("Popup_Retry_Stage_Pause"));
		Assert.Equal("150", Game.Find("Dlg_Coin_Info").GetComponent<Dlg_Coin_Info>().Label_Current_Coin.text);
		// 150 - 100 = 50, and the clock runs again at timeScale 1.
		Game.Type("click Btn_RetryPause_OK", "wait 5");
		Assert.Equal(50, Data.Insert_Coin);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(StateDictionary.PlayState.PLAY, InPlayManager.Instance.playState);

		Game.Type("click Btn_Pause", "click Btn_Exit");
		Assert.True(Active("Popup_Confirm_Exit"));
		Assert.Contains("[app] quit", Game.Type("click Btn_Exit_OK"));

		Start(folder);
		Assert.Equal(50, Data.Insert_Coin);
	}

	// Too few coins for the pause's Restart: the ad pays, and the pause's popup restarts with the clock running.
	[Fact]
	public void APausedRestartPaidWithTheAdRunsTheReplay()
	{
		ToLobby(NewFolder());
		StartMatch();
		// With 0 coins, the paused retry goes through the continue ad, which returns to the
		// pause's retry popup.
		Game.Type("click Btn_Pause", "click Btn_Restart", "click Btn_RetryPause_OK", "click Btn_ContinueAd_Watch");
		Assert.True(Active("Popup_Retry_Stage_Pause"));
		Game.Type("click Btn_RetryPause_OK", "wait 5");
		Assert.Equal(1f, Time.timeScale);
	}

	// Cancelling either exit confirmation plays on (the result camera waits on it); the pause's Lobby goes back to the title.
	[Fact]
	public void ExitCancelPlaysOnAndThePausesLobbyReturnsToTheTitle()
	{
		ToLobby(NewFolder());
		StartMatch();
		Game.Type("click Btn_Pause", "click Btn_Exit", "click Btn_Exit_Cancel");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(InPlayManager.Instance.isShowingPausePopUp);

		// Called directly as the result screen's Exit would call it, with no click.
		InPlayManager.Instance.root_InGameUI.ButtonDelegate_Exit();	// the result's Exit
		Assert.True(Active("UI_ExitPopUp(Clone)"));
		Assert.Equal(0f, Time.timeScale);
		Game.Type("click Btn_ExitNo");
		// No destroys the popup clone rather than only hiding it, and the clock resumes.
		Assert.Null(Game.Find("UI_ExitPopUp(Clone)"));
		Assert.Equal(1f, Time.timeScale);

		// The pause's Lobby goes back to the title, so Btn_Play is needed again to reach the
		// lobby.
		Game.Type("click Btn_Pause", "click Btn_PauseLobby", "wait 4");
		Assert.False(Active("_popup_Pause_InGame"));
		Game.Type("click Btn_Play", "wait 2");
		Assert.True(Active("UI_Root_FirstMain"));
	}
}
