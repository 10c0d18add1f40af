using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The shot derby alone: from the lobby's button to the result, the shots and their points, combo, items, fever.
public class DerbyTests
{
	static string Text(string name) { return Game.Find(name).GetComponent<UILabel>().text; }
	static GameLogic_Shotderby Logic { get { return GameLogic_Shotderby.instance; } }
	static Player_ShotDerby Me { get { return GameLogic_Shotderby.instance.playerMe; } }

	// From the title through the lobby's shot derby button, the items ticked, to the first ball in the hand.
	static void StartRound(string folder = null, params string[] items)
	{
		Game.Start(folder);
		Game.Type("wait 4", "click Btn_Play", "wait 2", "click Btn_ShotDerby", "wait 0.2");
		foreach (string item in items)
			Game.Type("click " + item);
		Game.Type("click Btn_SinglePlay", "wait 0.5");
	}

	// Holds C for hold seconds, then waits for the ball to come down.
	static void Shoot(float hold)
	{
		Game.Type("key C " + hold.ToString(System.Globalization.CultureInfo.InvariantCulture), "wait 2.5");
	}

	static int Mission(MissionType type) { return Account_Manager.instance.gameData.dailyMissionList[(int)type].curCount; }

	[Fact]
	public void TheLobbyButtonStartsASingleRoundOnACourt()
	{
		StartRound();
		GameObject court = GameObject.FindWithTag("Root_Court");
		Assert.Contains(court.name, GameLogic_Shotderby.sceneArray);
		Assert.Contains(court.name, Game.LoadedScenes());
		Assert.Same(Logic, court.GetComponent<GameLogic_Shotderby>());
		Assert.False(Game.Find("UI_ShotDerby").activeSelf);
		Assert.False(InPlayManager.Instance.ball.gameObject.activeSelf);
		Assert.Equal(Logic.shootPosArray[0], Me.transform.position);
		Assert.Equal(PlayerState_ShotDerby.ShotDerby_Dribble, Me.currentState.stateType);
		Assert.Equal(Me.ballBone, Me.ball.transform.parent);
		Assert.Equal("64", Text("Label_Timer"));
		Assert.Equal(1, Mission(MissionType.Shotderby_SinglePlay));
	}

	// From the far spot (+400): a clean swish 750, off the board 1000, off the rim 500; then the player moves on.
	[Theory]
	[InlineData(0.55f, "Clean Shot!", 1150)]
	[InlineData(0.9f, "Bank Shot!", 1400)]
	[InlineData(0.3f, "Nice Shot!", 900)]
	public void EachBallScoresByItsGoalTypeAndSpot(float hold, string goalType, int points)
	{
		StartRound();
		Shoot(hold);
		Assert.Equal(goalType, Text("Label_GoalType"));
		Assert.Equal(points.ToString(), Text("Label_Score"));
		Assert.NotEqual(0, Me.movePosIndex);
		Game.Type("wait 3");
		Assert.Equal(Logic.shootPosArray[Me.movePosIndex], Me.transform.position);
		Assert.Equal(PlayerState_ShotDerby.ShotDerby_Dribble, Me.currentState.stateType);
	}

	// The miss item saves the combo once; the next miss breaks it, and each miss moves the player on.
	[Fact]
	public void AMissBreaksTheComboOnceTheMissItemIsUsedAndMovesThePlayerOn()
	{
		StartRound(null, "Btn_ItemMiss");
		Assert.True(Game.Find("Sprite_MissItem").activeSelf);
		Shoot(0.55f);
		Game.Type("wait 3");
		Shoot(0.55f);
		Assert.Equal("Combo 1", Text("Label_Combo"));
		Game.Type("wait 3");

		int spot = Me.curPosIndex;
		Shoot(0.2f);
		Assert.Equal("Oops", Text("Label_GoalType"));
		Assert.Equal(1, Logic.comboCount);
		Assert.False(Game.Find("Sprite_MissItem").activeSelf);
		Assert.NotEqual(spot, Me.movePosIndex);
		Game.Type("wait 3");

		Assert.Contains("[audio] play ComboFail on Source_Effect", Game.Type("key C 0.2", "wait 2.5"));
		Assert.Equal(-1, Logic.comboCount);
		Assert.False(Game.Find("Label_Combo").activeSelf);
		Assert.Equal(PlayerState_ShotDerby.ShotDerby_Move, Me.currentState.stateType);
	}

	// Point item x1.2, time item 100 s; at 5000 points of makes, 10 s of fever: higher points, no moving on;
	// with the music off in the settings, no fever music.
	[Fact]
	public void ItemsAndFeverChangeThePoints()
	{
		StartRound(null, "Btn_ItemPoint", "Btn_ItemTime");
		Account_Manager.instance.gameData.Is_Music_ON = false;
		Assert.Equal("99", Text("Label_Timer"));
		Shoot(0.55f);
		Assert.Equal("1380", Text("Label_Score"));

		while (!Logic.isFeverMode) {
			Game.Type("wait 3");
			Shoot(0.55f);
		}
		Assert.True(Game.Find("Root_Fever").activeSelf);
		Game.Type("wait 3");

		int spot = Me.curPosIndex;
		int before = int.Parse(Text("Label_Score"));
		Shoot(0.55f);
		Assert.Equal("Clean Shot!", Text("Label_GoalType"));
		Assert.Equal((int)((1750 + (4 - Me.ShootAreaIndex()) * 350) * 1.2f), int.Parse(Text("Label_Score")) - before);
		Assert.Equal(spot, Me.curPosIndex);
		Assert.Equal(PlayerState_ShotDerby.ShotDerby_Dribble, Me.currentState.stateType);
		Assert.Contains("[googleplay] achievement ACHIEVEMENT_ID_19 +1", Game.Log);
		Assert.Equal(1, Mission(MissionType.Shotderby_SingleFeverTime));
		Assert.DoesNotContain("[audio] play bgm_Fever on Source_BGM2", Game.Log);
	}

	// At 0 s: the result, 40 % of the score in coins, the best score kept and reported; Restart plays again.
	[Fact]
	public void TheTimerEndsTheRoundPaysCoinsKeepsTheBestScoreAndRestartPlaysAgain()
	{
		string folder = Directory.CreateTempSubdirectory("save").FullName;
		StartRound(folder);
		int coins = Account_Manager.instance.gameData.coin;
		Shoot(0.55f);
		Game.Type("wait 63");
		Assert.True(Game.Find("Root_SingleResult").activeSelf);
		Assert.Equal("1150", Text("Label_ResultScore"));
		Assert.Equal("460", Text("Label_ResultGold"));
		Assert.True(Game.Find("Sprite_NewRecord").activeSelf);
		Assert.Contains("[googleplay] score 1150 to LEADERBOARD_ID_01", Game.Log);
		Assert.Equal(PlayerState_ShotDerby.ShotDerby_Result, Me.currentState.stateType);

		GameLogic_Shotderby first = Logic;
		Game.Type("click Btn_Restart", "wait 0.5");
		Assert.NotSame(first, Logic);
		Assert.Equal("64", Text("Label_Timer"));
		Assert.Equal("0", Text("Label_Score"));
		Assert.Equal(PlayerState_ShotDerby.ShotDerby_Dribble, Me.currentState.stateType);
		Assert.False(GameLogic_Shotderby.isRestart);

		Game.Start(folder);
		Game.Type("wait 3");
		Assert.Equal(1150, Account_Manager.instance.gameData.shotderbySingleBestScore);
		Assert.Equal(coins + 460, Account_Manager.instance.gameData.coin);
		Assert.Equal(1, Mission(MissionType.Shotderby_SinglePlay));
		Assert.Equal(1, Mission(MissionType.Shotderby_SingleCleanshot));
	}

	// The result's Lobby: the lobby with the lobby's music only, whose shot derby screen has the new best score and plays again.
	[Fact]
	public void TheResultsLobbyLeadsBackToTheLobbyWhoseShotDerbyPlaysAgain()
	{
		StartRound();
		Shoot(0.55f);
		Game.Type("wait 63", "click Btn_Lobby", "wait 1");
		Assert.False(Game.Find("Sound_Manager").GetComponent<Sound_Manager>().source_BGM.isPlaying);
		Game.Type("click Btn_ShotDerby");
		Assert.Equal("1150", Text("Label_BestScore"));
		Game.Type("click Btn_SinglePlay", "wait 0.5");
		Assert.Equal("64", Text("Label_Timer"));
	}

	// The derby's own start: its root scene replaces the rest, then the Championship court comes on top.
	[Fact]
	public void LoadSceneLoadsTheDerbyRootThenTheChampionshipCourt()
	{
		Game.Start();
		Scenes.Add<LoadScene>("LoadScene");
		Game.Type("wait 0.2");
		Assert.Equal(new[] { "_ShootDerby_Scn_Root", "2. Game_Championship" }, Game.LoadedScenes());
		Assert.Equal("2. Game_Championship", GameObject.FindWithTag("Root_Court").name);
		Assert.Null(Game.Find("LoadScene"));
	}
}
