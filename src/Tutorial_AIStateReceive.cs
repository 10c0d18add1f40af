using UnityEngine;

/// <summary>
/// Receiving state: steers the NPC's return pass into the right hand, then hands control to the
/// shoot state (which holds the ball until C) if the player holds the ball, or to chasing it if not.
/// </summary>
public class Tutorial_AIStateReceive : Tutorial_AIState
{
	public bool isGrabAnimation;

	private float ballSpeed;

	public override void InitState()
	{
		stateEnum = StateDictionary.AIState.AISTATE_RECEIVE;
	}

	public override bool Check_CanUserInputAction(UIEventEnum_Action action)
	{
		return false;
	}

	public override bool CheckCondition()
	{
		return false;
	}

	void FixedUpdate()
	{
		float ballDistance = 0f;
		// Steering only runs while the ball is still physics-driven; once it is kinematic or the
		// grab has started, ballDistance stays 0 and the grab check below fires at once.
		if(!player.ball.GetComponent<Rigidbody>().isKinematic && !isGrabAnimation) {
			Vector3 ballPos = player.rightHand.transform.position - player.ball.transform.position;
			ballPos.y = 0f;
			ballDistance = ballPos.magnitude;

			ballPos.Normalize();
			ballPos *= ballSpeed;
			// Horizontal speed is replaced by ballSpeed toward the hand, vertical velocity is kept.
			ballPos.y = player.ball.GetComponent<Rigidbody>().velocity.y;
			player.ball.GetComponent<Rigidbody>().velocity = ballPos;

			if(player.movingControl_Tutorial.haveDestination) {
				Check_MoveStop();
			}
		}

		if(!isGrabAnimation) {
			// Grab when the ball is under 0.07 s away at ballSpeed, or within 0.3 units.
			if(ballDistance / ballSpeed < 0.07f || ballDistance <= 0.3f) {
				player.animationControl_Tutorial.Play_Receive();
				isGrabAnimation = true;

				if(!player.ball.GetComponent<Rigidbody>().isKinematic)
					player.ball.GetComponent<Rigidbody>().velocity = Vector3.zero;

				player.ball.GetComponent<Rigidbody>().isKinematic = true;
				player.animationControl_Tutorial.rightHandWeight = 0f;
				player.animationControl_Tutorial.leftHandWeight = 0f;
				HaveBall();
			}
		}
	}

	public override void Callback_PlayIdleAnimation()
	{
		player.animationControl_Tutorial.CrossFade_StateName(StateDictionary.PlayerAnimationState.Idle, 0.1f, true);
	}

	public override void Callback_PlayRunAnimation()
	{
		player.animationControl_Tutorial.CrossFade_StateName(StateDictionary.PlayerAnimationState.Run, 0.1f, true);
	}

	/// <summary>
	/// Only the end of the receive or lift-up animation ends this state.
	/// </summary>
	public override void Callback_FinishAnimation(StateDictionary.PlayerAnimationState state)
	{
		if(state == StateDictionary.PlayerAnimationState.LiftUpBall ||
			state == StateDictionary.PlayerAnimationState.Receive) {
			player.animationControl_Tutorial.Play_Layer1None();
			if(player.havingBall) {
				aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_SHOOT, false);
			} else {
				aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_CHASETHEBALL, false);
			}
		}
	}

	void HaveBall()
	{
		BasketBall_Tutorial ball = player.ball;

		if(player.teamID == StateDictionary.TeamID.NORTH_TEAM) {
			ball.state = StateDictionary.BallState.BELONG_TO_NORTH;
		} else if(player.teamID == StateDictionary.TeamID.SOUTH_TEAM) {
			ball.state = StateDictionary.BallState.BELONG_TO_SOUTH;
		}

		ball.Invoke_ClearActionPlayer();
		ball.GetComponent<Rigidbody>().useGravity = true;
		player.animationControl_Tutorial.Set_BallToDefaultBone();
		player.havingBall = true;

		Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Receive);
	}

	/// <summary>
	/// Clears grab and hand weights and the receiver flag so a later receive starts fresh.
	/// </summary>
	public override void StopState()
	{
		isGrabAnimation = false;
		ballSpeed = 0f;
		player.animationControl_Tutorial.rightHandWeight = 0f;
		player.animationControl_Tutorial.leftHandWeight = 0f;
		player.amIreceiver = false;

		player.animationControl_Tutorial.Play_Layer1None();
	}

	public override void ActionState()
	{
		isGrabAnimation = false;

		Vector3 ballVelocity = player.ball.GetComponent<Rigidbody>().velocity;
		ballVelocity.y = 0f;
		// Only horizontal speed counts; it is floored at 10 so a slow pass still closes in quickly
		// and the time-to-hand test never divides by zero.
		ballSpeed = ballVelocity.magnitude;
		if(ballSpeed < 10f)
			ballSpeed = 10f;

		Check_MoveStop();
		player.movingControl_Tutorial.LookAt(player.ball.transform);

		player.animationControl_Tutorial.rightHandWeight = 1f;
		player.animationControl_Tutorial.leftHandWeight = 1f;
	}

	private void Check_MoveStop()
	{
		Vector3 toGoal = aiSystem._Tutorial_Mgr.EnemyGoal.transform.position - player.transform.position;
		toGoal.y = 0f;
		toGoal.Normalize();

		Vector3 moveDir = player.velocity;
		moveDir.y = 0f;
		moveDir.Normalize();

		// Movement stops unless the player is heading within about 78 degrees of the enemy goal.
		if(Vector3.Dot(moveDir, toGoal) < 0.2f) {
			player.movingControl_Tutorial.AllClear();
		}
	}
}
