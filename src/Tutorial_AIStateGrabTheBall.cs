using UnityEngine;

// 1. if the player's hands touch the ball (free, shot or passed),
// 2. change the ball state to belong_to
// 3. do action in next update
public class Tutorial_AIStateGrabTheBall : Tutorial_AIState
{
	// the state that keeps the ball (the tutorial has no dribble state: the shoot state holds it)
	public Tutorial_AIState startOffense;

	public override void InitState()
	{
		stateEnum = StateDictionary.AIState.AISTATE_GRABTHEBALL;
	}

	public override bool Check_CanUserInputAction(UIEventEnum_Action action)
	{
		return false;
	}

	/// <summary>
	/// Lasts only a single frame: possession is set inside CheckCondition, then control passes
	/// straight to startOffense.
	/// </summary>
	void Update()
	{
		ChangeTo(startOffense);
	}

	public override bool CheckCondition()
	{
		if(player.ball.state == StateDictionary.BallState.JUMP_BALL) {
			return false;
		}

		if(player.ballWatchingTime < 0.1f && !player.amIreceiver) {
			return false;
		}

		// A ball behind or beside the player is taken only if a hand is already touching it,
		// except by the receiver.
		if(Vector3.Dot(player.transform.forward, player.ballDirection) <= 0.1f && !player.amIreceiver) {
			if((player.rightHandTouchingBall || player.leftHandTouchingBall) &&
				(player.ball.actionPlayer == null || player.ball.actionPlayer == player)) {
				HaveBall();
				return true;
			}
			return false;
		}

		if(player.ball.state == StateDictionary.BallState.FREE ||
			player.ball.state == StateDictionary.BallState.SHOOTING_BALL ||
			player.ball.state == StateDictionary.BallState.PASS ||
			player.ball.state == StateDictionary.BallState.BOUNDPASS) {
			if(player.rightHandTouchingBall || player.leftHandTouchingBall) {
				if(player.ball.actionPlayer == null || player.ball.actionPlayer == player) {
					HaveBall();
					return true;
				}
			}
		}

		return false;
	}

	public override void StopState()
	{
		player.animationControl_Tutorial.leftHandWeight = 0f;
		player.animationControl_Tutorial.rightHandWeight = 0f;
	}

	void HaveBall()
	{
		BasketBall_Tutorial ball = player.ball;

		if(player.teamID == StateDictionary.TeamID.NORTH_TEAM) {
			ball.state = StateDictionary.BallState.BELONG_TO_NORTH;
		} else if(player.teamID == StateDictionary.TeamID.SOUTH_TEAM) {
			ball.state = StateDictionary.BallState.BELONG_TO_SOUTH;
		}

		// Cleared before the ball goes to the hand, as the clear makes the body physical again.
		ball.Invoke_ClearActionPlayer();
		ball.GetComponent<Rigidbody>().useGravity = true;

		player.animationControl_Tutorial.Set_BallToDefaultBone();
		player.havingBall = true;
	}

	public override void ActionState()
	{
	}
}
