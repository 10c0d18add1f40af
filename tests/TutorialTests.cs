/*
 * Drives the tutorial from a fresh start, checking its step enum, UI objects, ball state and
 * player positions over simulated time. The To helpers chain, each calling the one before it and
 * asserting the step it reaches, so every test begins from a clean run already advanced to the
 * step it examines. Until polls a condition between quarter-second waits. Mgr and User are looked
 * up again on every access because the tutorial objects exist only while its scene is loaded.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The tutorial, from the menu's Tutorial button to its DONE screen.
public class TutorialTests
{
	/// <summary>
	/// Returns null when no TutorialManager exists, which the DONE test relies on after leaving the
	/// scene.
	/// </summary>
	static TutorialManager Mgr { get { return UnityEngine.Object.FindObjectsOfType<TutorialManager>().FirstOrDefault(); } }
	static _PlayerInfo_Tutorial User { get { return Game.Find("Player_User").GetComponent<_PlayerInfo_Tutorial>(); } }

	// Waits in quarter seconds, up to limit seconds, until done holds.
	static bool Until(Func<bool> done, float limit = 15f)
	{
		// With a limit of 15 this makes at most 60 waits. done is checked once more on return, so
		// a condition met during the last wait still counts.
		for (float t = 0f; t < limit && !done(); t += 0.25f)
			Game.Type("wait 0.25");
		return done();
	}

	static void ToWelcome()
	{
		Game.Start();
		Game.Type("wait 4", "click Btn_Tutorial");
		Assert.True(Until(() => Mgr != null && Mgr._Tutorial_Steps == StateDictionary.Tutorial_Steps.WELCOME));
	}

	static void ToMove()
	{
		ToWelcome();
		Game.Type("click Btn_OK");
		Assert.True(Until(() => Mgr._Tutorial_Steps == StateDictionary.Tutorial_Steps.COMMON_MOVE_GRAB_DRIBBLE));
	}

	static void ToPass()
	{
		ToMove();
		// Two seconds of up arrow, the same press the movement test uses, completes the move step.
		Game.Type("key UpArrow 2");
		Assert.True(Until(() => Mgr._Tutorial_Steps == StateDictionary.Tutorial_Steps.OFFENSE_PASS));
	}

	static void ToShot()
	{
		ToPass();
		Game.Type("click Btn_OK");
		// Each pass button is awaited only while the user holds the ball, and the loop waits for
		// the ball to leave before the next pass.
		foreach (string button in new[] { "Btn_A", "Btn_B" }) {
			Assert.True(Until(() => Game.Find(button).activeInHierarchy && User.havingBall));
			Game.Type("click " + button);
			Assert.True(Until(() => !User.havingBall));
		}
		Assert.True(Until(() => User.havingBall && Mgr._Tutorial_Steps == StateDictionary.Tutorial_Steps.OFFENSE_NORAMAL_SHOT));
	}

	static void ToRecap()
	{
		ToShot();
		Game.Type("click Btn_OK");
		// The lambdas read i while Until runs inside the same iteration, so each waits for the
		// count of that shot: 1, then 2, up to 5.
		for (int i = 0; i < 5; i++) {
			Assert.True(Until(() => Game.Find("Btn_C").activeInHierarchy && User.havingBall));
			Game.Type("click Btn_C");
			Assert.True(Until(() => Mgr.cnt_Shot_Pratice == i + 1));
		}
	}

	[Fact]
	public void TheFadeStartsTheWelcomeWhoseOkLaunchesTheBallForTheAiToChaseAndGrab()
	{
		Game.Start();
		Game.Type("wait 4", "click Btn_Tutorial", "wait 0.5");
		Assert.Equal("_Game_Scn_Tutorial", Game.LoadedScenes()[0]);
		Assert.False(Game.Find("Msg_Box").activeSelf);
		Game.Type("wait 2.5");
		Assert.Contains("label  UI_Tutorial/Msg_Box/Msg_Title : TUTOURIAL", Game.Type("screen"));

		BasketBall_Tutorial ball = Game.Find("Ball").GetComponent<BasketBall_Tutorial>();
		// OK frees the ball and hands the user to the AI. The AI must chase it, moving more than
		// 0.5 toward negative z within half a second, and grab it within three seconds.
		Game.Type("click Btn_OK", "wait 0.2");
		Assert.Equal(StateDictionary.BallState.FREE, ball.state);
		Assert.False(User.curUserInput);
		Vector3 start = User.transform.position;
		Game.Type("wait 0.5");
		Assert.Equal(StateDictionary.AIState.AISTATE_CHASETHEBALL, User.aiSystem.currentState.stateEnum);
		Assert.True(User.transform.position.z < start.z - 0.5f);
		Assert.True(Until(() => User.havingBall, 3f));
		Assert.Equal(StateDictionary.BallState.BELONG_TO_NORTH, ball.state);
		Assert.True(Until(() => Mgr._Tutorial_Steps == StateDictionary.Tutorial_Steps.COMMON_MOVE_GRAB_DRIBBLE, 2f));
		Assert.Contains("label  UI_Tutorial/Msg_Box/Msg_Title : MOVE", Game.Type("screen"));
	}

	[Fact]
	public void TheArrowsMoveThePlayerAndFillTheSliderAndTheBoosterLeavesAfterimagesWhileHeld()
	{
		ToMove();
		// Half a second into a one-second boost there are two to six afterimage clones, and half a
		// second after release there are none.
		EngineHost.PressKey(KeyCode.Space, 1f);
		Game.Type("wait 0.5");
		Assert.InRange(EngineHost.AllObjects().Count(o => o.name == "Model(Clone)"), 2, 6);
		Game.Type("wait 1");
		Assert.DoesNotContain(EngineHost.AllObjects(), o => o.name == "Model(Clone)");

		Vector3 start = User.transform.position;
		// At 0.6 seconds the slider replaces the message box. After 2.1 seconds the player has
		// covered over two units and the step has moved on.
		EngineHost.PressKey(KeyCode.UpArrow, 2f);
		Game.Type("wait 0.6");
		Assert.True(Game.Find("Percent_Slider").activeSelf);
		Assert.False(Game.Find("Msg_Box").activeSelf);
		Game.Type("wait 1.5");
		Assert.True(Vector3.Distance(start, User.transform.position) > 2f);
		Assert.False(Game.Find("Percent_Slider").activeSelf);
		Assert.Equal(StateDictionary.Tutorial_Steps.OFFENSE_PASS, Mgr._Tutorial_Steps);
		Assert.Contains("label  UI_Tutorial/Msg_Box/Msg_Title : PASS", Game.Type("screen"));
	}

	[Fact]
	public void ThePassStepRunsThePathsAndTheTeammatesCatchAndReturnTwoPasses()
	{
		ToPass();
		Game.Type("click Btn_OK", "wait 0.5");
		Assert.False(Game.Find("Btn_A").activeSelf);
		// The A button appears once NPC_01 reaches waypoint 1 of its path.
		Assert.True(Until(() => Game.Find("Btn_A").activeSelf, 5f));
		Assert.True(Vector3.Distance(SWS.WaypointManager.Paths["Path_1_NPC_01"].waypoints[1].position, Game.Find("NPC_01").transform.position) < 0.01f);

		Game.Type("click Btn_A");
		Tutorial_NPC npc = Game.Find("NPC_01").GetComponent<Tutorial_NPC>();
		Assert.True(Until(() => npc.player.havingBall, 2f));
		Assert.True(Until(() => User.havingBall, 3f));
		Assert.Equal(1, Mgr.cnt_Pass_Pratice);
		Game.Type("click Btn_B");
		Assert.True(Until(() => Game.Find("NPC_02").GetComponent<_PlayerInfo_Tutorial>().havingBall, 2f));
		Assert.True(Until(() => User.havingBall, 3f));
		Assert.Equal(StateDictionary.Tutorial_Steps.OFFENSE_NORAMAL_SHOT, Mgr._Tutorial_Steps);
		Assert.False(Game.Find("Btn_A").activeSelf);
		Assert.Contains("label  UI_Tutorial/Msg_Box/Msg_Title : SHOT", Game.Type("screen"));
	}

	[Fact]
	public void FiveShotsFromThePracticeSpotsAreScoredByTheHoop()
	{
		ToShot();
		Game.Type("click Btn_OK");
		// The first shot is taken where the user stands. Math.Min(i, 3) - 1 maps shots 2, 3, 4 and
		// 5 to spots 0, 1, 2 and 2, each within 0.35.
		Vector3[] spots = { new Vector3(3f, 0f, -11.6f), new Vector3(-2.19f, 0f, -11.63f), new Vector3(0.03f, 0f, -10.952f) };
		for (int i = 0; i < 5; i++) {
			Assert.True(Until(() => Game.Find("Btn_C").activeInHierarchy && User.havingBall));
			if (i > 0)
				Assert.True(Vector3.Distance(spots[Math.Min(i, 3) - 1], User.transform.position) < 0.35f);
			Game.Type("click Btn_C");
			Assert.False(Game.Find("Btn_C").activeSelf);
			Assert.True(Until(() => Mgr.cnt_Shot_Pratice == i + 1, 4f));
		}
		Assert.Contains("label  UI_Tutorial/Score_Red : 10", Game.Type("screen"));
		Assert.True(Until(() => Mgr._Tutorial_Steps == StateDictionary.Tutorial_Steps.OFFENSE_ETC, 8f));
	}

	[Fact]
	public void TheRecapShowsEveryControlThenDoneWhoseOkLoadsTheFirstMain()
	{
		ToRecap();
		// After the fifth shot the tutorial must reach END_TUTORIAL within the default 15 seconds.
		Assert.True(Until(() => Mgr._Tutorial_Steps == StateDictionary.Tutorial_Steps.END_TUTORIAL));
		foreach (string shown in new[] { "Joystick", "Booster_Gauge", "Btn_A", "Btn_B", "Btn_C", "Btn_D", "Sub_Desc_Joystick", "Sub_Desc_Booster" })
			Assert.True(Game.Find(shown).activeSelf, shown);
		Assert.Contains("label  UI_Tutorial/Msg_Box/Msg_Title : DONE", Game.Type("screen"));
		// Leaving removes the tutorial manager, so Mgr turns null.
		Game.Type("click Btn_OK", "wait 3");
		Assert.Equal(new[] { "_Game_Scn_FirstMain", "_Menu_Only_FirstMain" }, Game.LoadedScenes());
		Assert.Null(Mgr);
	}

	[Fact]
	public void TheHomeButtonReturnsToTheFirstMain()
	{
		ToWelcome();
		Game.Type("click Btn_Home", "wait 3");
		Assert.Equal(new[] { "_Game_Scn_FirstMain", "_Menu_Only_FirstMain" }, Game.LoadedScenes());
		Assert.NotNull(Game.Find("Btn_Tutorial"));
	}
}
