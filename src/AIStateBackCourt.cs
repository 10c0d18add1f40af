/*
 * Sends a player back toward its own goal. The state applies when the player's backCourtSign is
 * set, or when a NORTH_TEAM player sees the ball in THROW_IN_SOUTH, or a SOUTH_TEAM player sees
 * THROW_IN_NORTH. Entering the state clears backCourtSign, so the sign works once until it is set
 * again. Each frame, while play is in PLAY and no child state takes over, a center runs straight
 * to its own goal. A forward or guard picks the active enemy without the ball that has the highest
 * locationDegree and runs to the midpoint between that enemy and its own goal.
 */
using UnityEngine;

public class AIStateBackCourt : AIState
{
	public AIStateBackCourt () : base ()
	{
	}
	
	public override void InitState ()
	{
		stateEnum = StateDictionary.AIState.AISTATE_BACKCOURT;
	}

	public override bool Check_CanUserInputAction (UIEventEnum_Action action)
	{
		// Of the user actions, only the A button is accepted while this state runs.
		if (action == UIEventEnum_Action.UIGameEvent_Abutton) {
			return true;
		}
		return false;
	}

	void Update ()
	{
		if (player.inPlay.playState != StateDictionary.PlayState.PLAY)
			return;
		
		// When a child state takes over, no move is issued this frame.
		if (CheckChildren ()) {
			return;
		}

		int len = 0;
		float tempLocationRate = 0f;
		Vector3 targetPos ;
		_PlayerInfo thirdDefencePlayer = null;
		_PlayerInfo CapturePlayer = null;
		Team enemyTeam = player.team.enemyTeam;
		switch (player.playerPosition) {
		case StateDictionary.PlayerPosition.CENTER:
				player.movingControl.MoveTo (player.team.ourGoal.transform.position);
			break;

		case StateDictionary.PlayerPosition.FORWARD:
			len = enemyTeam.player.Length;
			// Starting at -1000 lets any active enemy without the ball win the first comparison;
			// with degrees 3 and 7, the enemy at 7 is chosen.
			tempLocationRate = -1000f;
			for (int i = 0; i < len; i++) {
				if(!enemyTeam.player[i].gameObject.activeInHierarchy)
				{
					continue;
				}

				if (enemyTeam.player [i].havingBall == false) {
					if (enemyTeam.player [i].locationDegree > tempLocationRate) {
						tempLocationRate = enemyTeam.player [i].locationDegree;
						thirdDefencePlayer = enemyTeam.player [i];
					}
				} else {
					CapturePlayer = enemyTeam.player [i];
				}
			}

			// If every active enemy holds the ball or none is active, the player heads for the
			// world origin.
			if (thirdDefencePlayer == null) {
				targetPos = Vector3.zero;
			} else {
				// Halfway between the enemy and the goal: an enemy at (4,0,10) with the goal at
				// (0,0,14) gives (2,0,12).
				targetPos = (thirdDefencePlayer.transform.position + player.team.ourGoal.transform.position) * 0.5f;
			}

			player.movingControl.MoveTo (targetPos);
			break;

		// Guards use the same target choice and midpoint as forwards.
		case StateDictionary.PlayerPosition.GUARD:
			len = enemyTeam.player.Length;
			tempLocationRate = -1000f;
			for (int i = 0; i < len; i++) {
				if(!enemyTeam.player[i].gameObject.activeInHierarchy)
				{
					continue;
				}

				if (enemyTeam.player [i].havingBall == false) {
					if (enemyTeam.player [i].locationDegree > tempLocationRate) {
						tempLocationRate = enemyTeam.player [i].locationDegree;
						thirdDefencePlayer = enemyTeam.player [i];
					}
				} else {
					CapturePlayer = enemyTeam.player [i];
				}
			}

			if (thirdDefencePlayer == null) {
				targetPos = Vector3.zero;
			} else {
				targetPos = (thirdDefencePlayer.transform.position + player.team.ourGoal.transform.position) * 0.5f;
			}

			player.movingControl.MoveTo (targetPos);
			break;
		}
	}

	public override void Callback_PlayRunAnimation ()
	{
		// The run animation blends in over 0.2 seconds; idle below uses 0.1 seconds.
		player.animationControl.CrossFade_StateName (StateDictionary.PlayerAnimationState.Run, 0.2f, true);
	}

	public override void Callback_PlayIdleAnimation ()
	{
		player.animationControl.CrossFade_StateName (StateDictionary.PlayerAnimationState.Idle, 0.1f, true);
	}

	public override bool CheckCondition ()
	{
		if (player.backCourtSign) {
			return true;
		}
		if (player.teamID == StateDictionary.TeamID.NORTH_TEAM) {
			if (player.ball.state == StateDictionary.BallState.THROW_IN_SOUTH) {
				return true;
			}
		} else if (player.teamID == StateDictionary.TeamID.SOUTH_TEAM) {
			if (player.ball.state == StateDictionary.BallState.THROW_IN_NORTH) {
				return true;
			}
		}
		return false;
	}

	public override void StopState ()
	{

	}

	public override void ActionState ()
	{
		// Clearing the sign on entry means the next entry needs it set again or a throw-in case.
		player.backCourtSign = false;
	}

}
