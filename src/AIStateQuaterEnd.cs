/*
 * Sends a player off the court when a quarter ends. On entry the player drops any held ball and
 * ring attachment and runs to x = 7.5 or x = -7.5, keeping its z; the side flips when
 * curUserTeamGoal is the north team. CheckCondition is always false, so this state is entered only
 * by explicit request.
 */
using UnityEngine;
using DG.Tweening;

public class AIStateQuaterEnd : AIState {

	Vector3 moveDir = Vector3.zero;
	
	public override void InitState()
	{
		stateEnum = StateDictionary.AIState.AISTATE_QUATEREND;
	}
	
	public override bool Check_CanUserInputAction(UIEventEnum_Action action)
	{
		return false;
	}
	
	public override bool CheckCondition()
	{
		return false;
	}
	
	public override void Callback_PlayRunAnimation()
	{
		player.animationControl.CrossFade_StateName( StateDictionary.PlayerAnimationState.Run, 0.1f, true );
	}
	
	public override void Callback_PlayIdleAnimation()
	{
		player.animationControl.CrossFade_StateName( StateDictionary.PlayerAnimationState.Idle, 0.1f, true );
		// On reaching idle the player turns to face opposite its run direction.
		player.transform.forward = moveDir * -1f;
	}
	
	
	public override void StopState()
	{	
		moveDir = Vector3.zero;
	}
				
	public override void ActionState()
	{
		player.animationControl.Detach_Ring();
		
		if( player.havingBall ) {
			player.havingBall = false;
			player.team.LostBall();			
		}
		
		player.movingControl.ClearLookTarget();

		player.animationControl.CrossFade_StateName( StateDictionary.PlayerAnimationState.Run, 0.1f, false );
		moveDir = Vector3.right;
		if( player.inPlay.curUserTeamGoal == StateDictionary.TeamID.NORTH_TEAM ) {
			moveDir.x *= -1f;
		}
		player.movingControl.MoveTo( new Vector3( moveDir.x * 7.5f, 0, player.transform.position.z ) );
	}
}
