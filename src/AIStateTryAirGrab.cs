using UnityEngine;

/// <summary>
/// The user's jump on defence away from a shooter: jumps at once, as the block's user jump, with both hands up for
/// the ball in the air, as the chase's air catch. A ball the hands touch is grabbed (children); once the jump is over
/// the player chases the ball again.
/// </summary>
public class AIStateTryAirGrab : AIState
{
	bool tookOff = false;

	public override void InitState ()
	{
		stateEnum = StateDictionary.AIState.AISTATE_TRYAIRGRAB;
	}

	public override bool Check_CanUserInputAction (UIEventEnum_Action action)
	{
		if (action == UIEventEnum_Action.UIGameEvent_Abutton) {
			return true;
		}
		return false;
	}

	void FixedUpdate ()
	{
		if (CheckChildren ())
			return;

		if (player.animationControl.isJumping) {
			tookOff = true;
		} else if (tookOff) {
			player.aiSystem.ChangeAIState_ToWanted (StateDictionary.AIState.AISTATE_CHASETHEBALL, false);
		}
	}

	// Only the user's C button on defence starts it.
	public override bool CheckCondition ()
	{
		return false;
	}

	public override void StopState ()
	{
		if (player.animationControl.isJumping) {
			player.animationControl.AnimationEvent_JumpEnd ();
		}
		player.animationControl.leftHandWeight = 0f;
		player.animationControl.rightHandWeight = 0f;
		player.animationControl.blockJump = false;
		player.animationControl.transform.localPosition = Vector3.zero;
	}

	public override void ActionState ()
	{
		tookOff = false;
		player.movingControl.ClearChase ();
		player.movingControl.Stop ();
		player.movingControl.LookAt (player.ball.transform);

		player.animationControl.CrossFade_StateName (StateDictionary.PlayerAnimationState.Jump_Rebound, 0.1f, false);
		player.animationControl.blockJump = true;
		player.animationControl.leftHandWeight = 1f;
		player.animationControl.rightHandWeight = 1f;
	}
}
