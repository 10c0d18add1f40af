using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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

	static InPlayManager InPlay { get { return InPlayManager.Instance; } }
	static bool Shown(string name) { return Game.Find(name).activeInHierarchy; }
	static IEnumerable<string> Labels(string root) { return Game.Find(root).GetComponentsInChildren<UILabel>().Select(l => l.text); }

	// Puts a player on the court and gives him the ball as a steal does; a user team's holder is the user's.
	static _PlayerInfo GiveBall(_PlayerInfo p, Vector3 at)
	{
		p.movingControl.SetPosition(at);
		_PlayerInfo holder = InPlay.ballOwner;
		InPlay.north.LostBall();
		InPlay.south.LostBall();
		if (holder != null && holder != p)
			holder.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_CHASETHEBALL, false);
		BasketBall ball = p.ball;
		ball.GetComponent<Rigidbody>().isKinematic = true;
		ball.transform.parent = p.rightHand.transform;
		ball.transform.localPosition = Vector3.zero;
		ball.state = p.teamID == StateDictionary.TeamID.SOUTH_TEAM ? StateDictionary.BallState.BELONG_TO_SOUTH : StateDictionary.BallState.BELONG_TO_NORTH;
		p.team.HaveBall(p);
		p.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_DRIBBLE, false);
		if (p.team.isUserTeam)
			p.team.Change_UserInput(p);
		return p;
	}

	[Fact]
	public void TeamSelectPicksAnOpponentAndTheVsIntroStartsTheMatch()
	{
		Game.Start();
		Game.Type("wait 4", "click Btn_Play", "wait 2");
		Assert.Contains("_Game_Scn_GameMain", Game.LoadedScenes());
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
		Assert.Equal(StateDictionary.PlayState.PLAY, InPlayManager.Instance.playState);
		Assert.Equal("CHINA", Text("TeamName_User"));
		Assert.True(Game.Find("South_CENTER").GetComponent<_PlayerInfo>().curUserInput);
	}

	// The centres face off on the centre spot and jump for the ball; the side whose hand taps it on its way down gets it.
	[Fact]
	public void TheJumpBallGoesToTheSideThatTapsIt()
	{
		Game.Start();
		Game.Type("wait 4", "click Btn_Play", "wait 2", "click Btn_Single", "wait 0.5", "click Btn_China", "wait 4", "click Btn_Start", "wait 4.5");
		Assert.Equal(StateDictionary.BallState.JUMP_BALL, InPlay.ball.state);
		Assert.True(Vector3.Distance(new Vector3(0f, 0f, 0.6f), InPlay.north.center.transform.position) < 0.01f);
		Assert.True(Vector3.Distance(new Vector3(0f, 0f, -0.6f), InPlay.south.center.transform.position) < 0.01f);
		for (int i = 0; i < 30 && InPlay.ballOwner == null; i++)
			Game.Type("wait 0.1");
		Assert.Equal(InPlay.gameRule.prevOffenseTeamID, InPlay.ballOwner.teamID);
	}

	// Both sides' AI play a quarter: chases, possession, passes, shots and defence, then the result.
	[Fact]
	public void AQuarterIsPlayedByTheAiAndEndsInTheResult()
	{
		StartMatch();
		InPlayManager inPlay = InPlayManager.Instance;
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
		// the result camera has come down from its follow height to the user's side of the centre line
		Transform cam = inPlay.gameViewCamera_SideView.transform;
		Assert.True(Vector3.Distance(new Vector3(-7f, 1.5f, 0f), cam.position) < 0.01f);
		Assert.True(Vector3.Dot(Vector3.right, cam.forward) > 0.99f);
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
		_PlayerInfo user = InPlayManager.Instance.player.First(p => p.curUserInput);
		Vector3 from = user.transform.position;
		Game.Type("key LeftArrow 1");
		Assert.True(Vector3.Distance(from, user.transform.position) > 1f);

		user = InPlayManager.Instance.player.First(p => p.curUserInput);
		from = user.transform.position;
		UI_JoyStick stick = Game.Find("Stick").GetComponent<UI_JoyStick>();
		typeof(UI_JoyStick).GetMethod("OnPress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(stick, new object[] { true });
		typeof(UI_JoyStick).GetMethod("OnDrag", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(stick, new object[] { new Vector2(0f, 60f) });
		Game.Type("wait 1");
		Assert.True(Vector3.Distance(from, user.transform.position) > 1f);

		Game.Type("key Escape");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Game.Find("_popup_Pause_InGame").activeSelf);
		Game.Type("click Btn_Resume");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Game.Find("_popup_Pause_InGame").activeSelf);
	}

	// The user's team attacks +z in the first quarter: held 15 s, or carried back over the centre line, the ball goes to the other side.
	[Fact]
	public void HoldingTheBallFifteenSecondsOrReturningOverHalfCourtTurnsItOver()
	{
		StartMatch();
		foreach (_PlayerInfo p in InPlay.north.player)
			p.stealSuccessProbability = 0f;
		GiveBall(InPlay.south.center, new Vector3(0f, 0f, -4f));
		Game.Type("wait 14");
		Assert.True(InPlay.south.havingBall);
		Game.Type("wait 2");
		Assert.True(Shown("Alarm_OffenseTime"));
		Assert.False(InPlay.south.havingBall);
		Assert.Equal(StateDictionary.BallState.THROW_IN_NORTH, InPlay.ball.state);
		Assert.Equal(InPlay.northThrowIn.position.z, InPlay.ball.transform.position.z, 1);

		GiveBall(InPlay.south.guard, new Vector3(2f, 0f, 1f));
		Game.Type("wait 0.5", "key RightArrow 0.6");
		Assert.True(Shown("Alarm_HalfCourt"));
		Assert.Equal(StateDictionary.BallState.THROW_IN_NORTH, InPlay.ball.state);
		Assert.Equal(2.2f, InPlay.ball.transform.position.z, 1);	// 10.625 m out from the north hoop
	}

	// North attacks -z in the first quarter. A marker close to the dribbler steals; one between the shooter and the hoop blocks.
	// A marker on the way of the user's bounce pass takes the ball: the receiver gives the pass up, the interceptor's
	// side holds the ball alone and its 15 seconds run.
	[Fact]
	public void AnInterceptedPassEndsTheReceiveAndPlayGoesOn()
	{
		StartMatch();
		GiveBall(InPlay.south.center, new Vector3(0f, 0f, -2f));
		Game.Type("wait 0.5");
		_PlayerInfo receiver = InPlay.south.receivePlayer_A, interceptor = InPlay.north.center;
		receiver.movingControl.SetPosition(new Vector3(0f, 0f, 5f));
		for (int i = 0; i < 3; i++)
			InPlay.north.player[i].movingControl.SetPosition(new Vector3(3f * i - 3f, 0f, -10f));
		interceptor.movingControl.SetPosition(new Vector3(0.4f, 0f, 4f));
		Game.Type("key A", "wait 1");
		Assert.True(interceptor.havingBall);
		Assert.False(receiver.havingBall || InPlay.south.havingBall);
		Assert.NotEqual(StateDictionary.AIState.AISTATE_RECEIVE, receiver.aiSystem.currentState.stateEnum);
		Game.Type("wait 2");
		Assert.NotEqual("15", Text("OffenseTime_North"));
	}

	// A chaser's reach time is when the ball first comes within 1 m of his hands (1.2 m up); a ball moving with him never does.
	[Fact]
	public void TheReachTimeIsWhenTheBallFirstComesWithinAMetreOfTheHands()
	{
		StartMatch();
		_PlayerInfo p = InPlay.north.guard;
		AIStateChaseTheBall chase = (AIStateChaseTheBall)p.aiSystem.aistateDic[StateDictionary.AIState.AISTATE_CHASETHEBALL];
		Rigidbody body = InPlay.ball.GetComponent<Rigidbody>();
		p.transform.position = Vector3.zero;
		p.velocity = Vector3.zero;
		InPlay.ball.transform.position = new Vector3(0f, 1.2f, 5f);
		body.velocity = new Vector3(0f, 0f, -10f);
		Assert.Equal(0.4f, chase.GetReachingTheBallTime(), 3);
		InPlay.ball.transform.position = new Vector3(0f, 0.12f, 0.6f);
		p.velocity = body.velocity = new Vector3(0f, 0f, 1f);
		Assert.Equal(-1f, chase.GetReachingTheBallTime());
	}

	[Fact]
	public void TheAiStealsFromADribblerAndBlocksAShot()
	{
		StartMatch();
		_PlayerInfo stealer = InPlay.north.guard;
		stealer.stealSuccessProbability = 100f;
		stealer.stealTryIntervalTime = 0.1f;
		_PlayerInfo dribbler = GiveBall(InPlay.south.guard, new Vector3(0f, 0f, -3f));
		stealer.movingControl.SetPosition(dribbler.transform.position + dribbler.transform.forward * 1.3f);
		Game.Type("wait 2");
		Assert.True(stealer.havingBall);
		Assert.Equal(StateDictionary.BallState.BELONG_TO_NORTH, InPlay.ball.state);
		Assert.Contains("STEAL", Labels("PlayerText"));

		// the guard shoots from 4 m with a marker 1.2 m in front of him
		_PlayerInfo blocker = InPlay.south.guard;
		InPlay.south.Change_UserInput(InPlay.south.center);
		blocker.blockProbability = 100f;
		GiveBall(stealer, new Vector3(0f, 0f, -8.8f));
		blocker.movingControl.SetPosition(new Vector3(0f, 0f, -10f));
		blocker.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_MANMARKING, false);
		stealer.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_SHOOT, false);
		Game.Type("wait 0.8");
		Assert.Equal(StateDictionary.AIState.AISTATE_BLOCK, blocker.aiSystem.currentState.stateEnum);
		Assert.Equal(StateDictionary.BallState.FREE, InPlay.ball.state);
		Assert.Contains("BLOCK", Labels("PlayerText"));
	}

	// The user's team attacks +z in the first quarter; the markers are sent far back so that none is near the shot.
	[Fact]
	public void TheUserPassesWithAAndBShootsWithTheReleaseTimingAndBoosts()
	{
		StartMatch();
		Action markersBack = () => {
			for (int i = 0; i < 3; i++)
				InPlay.north.player[i].movingControl.SetPosition(new Vector3(3f * i - 3f, 0f, -10f));
		};
		markersBack();
		GiveBall(InPlay.south.center, new Vector3(0f, 0f, -2f));
		Game.Type("wait 0.5");
		Assert.False(Shown("Text_Center"));
		Assert.True(Shown("Text_Guard") && Shown("Text_Forward") && Shown("Text_PassA") && Shown("Text_PassB"));
		_PlayerInfo a = InPlay.south.receivePlayer_A, b = InPlay.south.receivePlayer_B;
		Game.Type("key A", "wait 1.5");
		Assert.True(a.havingBall && a.curUserInput);
		Game.Type("key S", "wait 1.5");
		Assert.True(b.havingBall && b.curUserInput);

		markersBack();
		GiveBall(InPlay.south.guard, new Vector3(0f, 0f, 8f));
		Game.Type("key D 0.5");
		Assert.Equal("Good", Text("ShootTiming"));
		Game.Type("wait 0.1", "key D", "wait 2");	// a tap after the ball has left the hand is no fake
		Assert.Equal(2, InPlay.northGoal.score);
		Assert.Equal("2 Points", Text("Text_ShootSuccess_South"));

		GiveBall(InPlay.south.guard, new Vector3(0f, 0f, 8f));
		Game.Type("wait 0.5", "click Btn_C", "wait 0.6");
		Assert.Equal("Too Fast", Text("ShootTiming"));

		Game.Type("click Btn_D", "key LeftArrow 0.5");
		Assert.True(InPlay.south.isBooster);
		Assert.True(EngineHost.AllObjects().Count(o => o.GetComponent<Animator>() != null && !o.GetComponent<Animator>().enabled) > 0);	// afterimages
		Assert.True(Game.Find("BoosterGage").GetComponent<UISprite>().fillAmount < 1f);
		Game.Type("click Btn_D");
		Assert.False(InPlay.south.isBooster);
	}

	// North attacks -z: B next to the dribbler steals, C in front of a shooter blocks, C away from him jumps for the ball.
	[Fact]
	public void TheUserStealsWithBAndBlocksOrJumpsWithC()
	{
		StartMatch();
		_PlayerInfo user = InPlay.south.guard;
		user.stealUserSuccessProbability = 100f;
		GiveBall(InPlay.north.guard, new Vector3(0f, 0f, -3f));
		InPlay.south.Change_UserInput(user);
		user.movingControl.SetPosition(new Vector3(0f, 0f, -4.2f));
		Game.Type("key S", "wait 1");
		Assert.True(user.havingBall);
		Assert.Contains("STEAL", Labels("PlayerText"));

		GiveBall(InPlay.north.guard, new Vector3(0f, 0f, -8.8f));
		user.movingControl.SetPosition(new Vector3(0f, 0f, -10f));
		user.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_MANMARKING, false);
		InPlay.north.guard.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_SHOOT, false);
		Game.Type("key LeftArrow 0.2", "key D", "wait 0.8");	// turns to the shooter, jumps
		Assert.Equal(StateDictionary.BallState.FREE, InPlay.ball.state);
		Assert.Contains("BLOCK", Labels("PlayerText"));

		// away from the ball carrier, C jumps for the ball in the air, and the chase goes on after the landing
		GiveBall(InPlay.north.guard, new Vector3(0f, 0f, -3f));
		user.movingControl.SetPosition(new Vector3(5f, 0f, -9f));
		Game.Type("key D", "wait 0.4");
		Assert.Equal(StateDictionary.AIState.AISTATE_TRYAIRGRAB, user.aiSystem.currentState.stateEnum);
		Assert.True(user.animationControl.isJumping);
		Game.Type("wait 1");
		Assert.False(user.animationControl.isJumping);
		Assert.NotEqual(StateDictionary.AIState.AISTATE_TRYAIRGRAB, user.aiSystem.currentState.stateEnum);
	}

	// North attacks -z: its centre dunks from 1.5 m, the ball goes over the rim and drops through; the HUD shows north's points.
	[Fact]
	public void ADunkDropsTheBallThroughTheRingAndScores()
	{
		StartMatch();
		for (int i = 0; i < 3; i++)
			InPlay.south.player[i].movingControl.SetPosition(new Vector3(3f * i - 3f, 0f, 8f));
		GiveBall(InPlay.north.center, new Vector3(0f, 0f, -11.3f));
		Game.Type("wait 0.1");
		InPlay.north.center.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_SHOOT, false);
		Game.Type("wait 4");
		Assert.Equal(2, InPlay.southGoal.score);
		Assert.Equal("2", Text("Score_North"));
	}
}
