using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The single match: lobby, team select, the match with its AI, the user's controls, the result.
public class MatchTests
{
	static string Text(string name) { return Game.Find(name).GetComponent<UILabel>().text; }

	// From the title to the tip-off, with one quarter.
	static void StartMatch()
	{
		Game.Start();
		Game.Type("wait 4", "click Btn_Play", "wait 2", "click Btn_Single", "wait 0.5");
		while (InPlayManager.quaterCount != 1)
			Game.Type("click Btn_Quarter");
		Game.Type("click Btn_China", "wait 4", "click Btn_Start", "wait 7");
	}

	[Fact]
	public void TeamSelectPicksAnOpponentAndTheVsIntroStartsTheMatch()
	{
		Game.Start();
		Game.Type("wait 4", "click Btn_Play", "wait 2");
		Assert.Contains("_Game_Scn_GameMain", EngineHost.LoadedScenes);
		Assert.True(Game.Find("UI_TitleLogoMain") == null || !Game.Find("UI_TitleLogoMain").activeSelf);
		Game.Type("click Btn_Single", "wait 0.5");
		Assert.True(Game.Find("UI_TeamSelect").activeSelf);

		string quarter = Text("Label_Quarter");
		Game.Type("click Btn_Quarter", "click Btn_Difficulty");
		Assert.NotEqual(quarter, Text("Label_Quarter"));
		Assert.Equal(InPlayManager.difficultMode.ToString(), Text("Label_Difficulty"));

		Game.Type("click Btn_China", "wait 0.5");
		Assert.True(Game.Find("Earth").GetComponent<Rotate_earth>().isStoped);
		Assert.Equal("CHINA", Text("Label_P1_Country"));
		Game.Type("wait 4");
		Assert.NotEqual("", Text("Label_P2_Country"));
		Assert.True(Game.Find("Btn_Start").activeSelf);

		Game.Type("click Btn_Start", "wait 0.5");
		Assert.True(Game.Find("Sprite_VS").activeSelf);
		Game.Type("wait 5");
		Assert.False(Game.Find("UI_TeamSelect").activeSelf);
		Assert.Equal(StateDictionary.PlayState.PLAY, InPlayManager.Instnace.playState);
		Assert.Equal("CHINA", Text("TeamName_User"));
		Assert.True(Game.Find("South_CENTER").GetComponent<_PlayerInfo>().curUserInput);
	}

	// Both sides' AI play a quarter: chases, possession, passes, shots and defence, then the result.
	[Fact]
	public void AQuarterIsPlayedByTheAiAndEndsInTheResult()
	{
		StartMatch();
		InPlayManager inPlay = InPlayManager.Instnace;
		HashSet<StateDictionary.AIState> seen = new HashSet<StateDictionary.AIState>();
		for (int i = 0; i < 120 && !Game.Find("Result").activeSelf; i++) {
			// the user's player is left to the AI too: a pass when it has the ball
			if (inPlay.player.Any(p => p.curUserInput && p.havingBall))
				Game.Type("key A");
			Game.Type("wait 0.5");
			foreach (_PlayerInfo p in inPlay.player)
				seen.Add(p.aiSystem.currentState.stateEnum);
		}
		foreach (StateDictionary.AIState s in new[] { StateDictionary.AIState.AISTATE_DRIBBLE,
			StateDictionary.AIState.AISTATE_RECEIVE, StateDictionary.AIState.AISTATE_ROAMING, StateDictionary.AIState.AISTATE_MANMARKING,
			StateDictionary.AIState.AISTATE_RESULT })
			Assert.True(seen.Contains(s), s.ToString());

		Assert.True(Game.Find("Result").activeSelf);
		string result = Text("Result_WinLose");
		Assert.Contains(result, new[] { "YOU WIN !!", "YOU LOSE !!", "YOU DRAW !!" });
		Assert.Equal(result == "YOU WIN !!" ? 50 : 0, Account_Manager.instance.gameData.Insert_Coin);
		Assert.Equal((inPlay.northGoal.score + inPlay.southGoal.score).ToString(),
			(int.Parse(Text("Result_User_Total")) + int.Parse(Text("Result_Enemy_Total"))).ToString());
	}

	[Fact]
	public void TheUserMovesWithArrowsAndStickAndPausesWithEscape()
	{
		StartMatch();
		_PlayerInfo user = InPlayManager.Instnace.player.First(p => p.curUserInput);
		Vector3 from = user.transform.position;
		Game.Type("key LeftArrow 1");
		Assert.True(Vector3.Distance(from, user.transform.position) > 1f);

		user = InPlayManager.Instnace.player.First(p => p.curUserInput);
		from = user.transform.position;
		GameObject stick = Game.Find("Stick");
		stick.SendMessage("OnPress", true);
		stick.SendMessage("OnDrag", new Vector2(0f, 60f));
		Game.Type("wait 1");
		Assert.True(Vector3.Distance(from, user.transform.position) > 1f);

		Game.Type("key Escape");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Game.Find("_popup_Pause_InGame").activeSelf);
		Game.Type("click Btn_Resume");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Game.Find("_popup_Pause_InGame").activeSelf);
	}
}
