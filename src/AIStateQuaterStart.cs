/*
 * Lines a team up at the start of a quarter. ActionState stops the player and places it in front
 * of our goal, at a depth set by its position and a random x. It then gives the ball to one
 * offensive player at the team's throw-in spot and switches that player to dribbling. Update waits
 * until UI game events are enabled, then sends players without the ball to roaming on offense or
 * to backcourt on defense. CheckCondition is always false, so this state is entered only by
 * request.
 */
using UnityEngine;
using DG.Tweening;

public class AIStateQuaterStart : AIState {

	public override void InitState()
	{
		stateEnum = StateDictionary.AIState.AISTATE_QUATERSTART;
	}
	
	public override bool Check_CanUserInputAction(UIEventEnum_Action action)
	{
		return false;
	}
	
	public override bool CheckCondition()
	{
		return false;
	}
	
	public override void StopState()
	{
	}
	
	void Update()
	{
		if( UI_GameEvent.Instance.enableEvent == true ) {
			// A ball holder on a defending team also goes to backcourt; only an offensive ball
			// holder matches neither branch.
			if( player.havingBall == false && player.team.isOffenseWhenQuaterStart == true ) {
				aiSystem.ChangeAIState_ToWanted( StateDictionary.AIState.AISTATE_ROAMING, false );
			} else if( player.havingBall == false || player.team.isOffenseWhenQuaterStart == false ) {
				aiSystem.ChangeAIState_ToWanted( StateDictionary.AIState.AISTATE_BACKCOURT, false );
			}
		}
	}
	
	public override void Callback_PlayIdleAnimation()
	{
		player.animationControl.CrossFade_StateName( StateDictionary.PlayerAnimationState.Idle, 0.1f, true );
	}
			
	public override void ActionState()
	{
		player.movingControl.Stop();
		player.movingControl.ClearChase();
		player.movingControl.ClearLookTarget();
		
		// Direction from our goal to the enemy goal with x and y zeroed, so players line up along
		// z.
		Vector3 ourGoalToEnemyGoal = player.team.enemyGoal.position - player.team.ourGoal.position;
		ourGoalToEnemyGoal.x = 0f;
		ourGoalToEnemyGoal.y = 0f;
		ourGoalToEnemyGoal.Normalize();
		
		float zOffset = 0;
		
		// Depth from our goal is 1.25 for a center, 5.25 for a forward and 9.25 for a guard; any
		// other position stays at the goal's z.
		if( player.playerPosition == StateDictionary.PlayerPosition.CENTER ) {
			zOffset = 1.25f;
		} else if( player.playerPosition == StateDictionary.PlayerPosition.FORWARD ) {
			zOffset = 5.25f;
		} else if( player.playerPosition == StateDictionary.PlayerPosition.GUARD ) {
			zOffset = 9.25f;
		}
		
		Vector3 stgPos = player.team.ourGoal.position + ourGoalToEnemyGoal * zOffset;		
		// x is replaced rather than offset, giving a random spot between -5 and 5.
		stgPos.x = Random.Range( -5f, 5f );
		
		player.movingControl.SetPosition( stgPos );	
		player.transform.LookAt( Vector3.zero );
		
		// 가드가 시작 포인트일 때 , 공을 갖고 있으며, 대각선 패스 포인트 (패스 상대방의 포지션에 따라서 달라질 수도 있을 듯)
		if( player.playerPosition == StateDictionary.PlayerPosition.GUARD && player.team.isOffenseWhenQuaterStart == true ) {
			Set_ThrowPosition();
			Set_HavingBall();
		}
		
		// 포워드가 시작 포인트일 때 , 가드 유무에 따라 공을 갖을 때 이동 포인트가 달라진다. (가드의 자리가 비어있는 경우, 포워드에서 공을 갖고 이동)
		if( player.team.guard != null ) {
			if( player.team.guard.gameObject.activeInHierarchy == false ) {
				if( player.team.forward != null ) {
					if( player.team.forward.gameObject.activeInHierarchy == false ) {
						if( player.playerPosition == StateDictionary.PlayerPosition.CENTER && player.team.isOffenseWhenQuaterStart == true ) {
							Set_ThrowPosition();
							Set_HavingBall();
						}
					} else {
						if( player.playerPosition == StateDictionary.PlayerPosition.FORWARD && player.team.isOffenseWhenQuaterStart == true ) {
							Set_ThrowPosition();
							Set_HavingBall();
						}
					}
				} else {
					if( player.playerPosition == StateDictionary.PlayerPosition.CENTER && player.team.isOffenseWhenQuaterStart == true ) {
						Set_ThrowPosition();
						Set_HavingBall();
					}
				}
			} else {
				
			}
		} else {
			if( player.team.forward != null ) {
				if( player.team.forward.gameObject.activeInHierarchy == false ) {
					if( player.playerPosition == StateDictionary.PlayerPosition.CENTER && player.team.isOffenseWhenQuaterStart == true ) {
						Set_ThrowPosition();
						Set_HavingBall();
					}
				} else {
					if( player.playerPosition == StateDictionary.PlayerPosition.FORWARD && player.team.isOffenseWhenQuaterStart == true ) {
						Set_ThrowPosition();
						Set_HavingBall();
					}
				}
			}  else {
				if( player.playerPosition == StateDictionary.PlayerPosition.CENTER && player.team.isOffenseWhenQuaterStart == true ) {
					Set_ThrowPosition();
					Set_HavingBall();
				}
			}
		}
	}
	private void Set_HavingBall() {
		if( player.team.isUserTeam ) {
			player.team.Change_UserInput( player );			
		}
		
		// OUT_OF_PLAY marks an inbound, which AIStatePass.CheckCondition treats as a forced pass
		// with no refusal roll.
		player.ball.state = StateDictionary.BallState.OUT_OF_PLAY;
		
		aiSystem.ChangeAIState_ToWanted( StateDictionary.AIState.AISTATE_DRIBBLE, false );
	}
	private void Set_ThrowPosition() {
		Vector3 throwPoint = player.transform.position;
		// A team id other than north or south keeps the player's current spot.
		if( player.teamID == StateDictionary.TeamID.NORTH_TEAM ) {
			throwPoint = player.inPlay.northThrowIn.transform.position;
		} else if( player.teamID == StateDictionary.TeamID.SOUTH_TEAM ) {
			throwPoint = player.inPlay.southThrowIn.transform.position;
		}
		player.ball.transform.position = throwPoint;
		player.movingControl.SetPosition( throwPoint );
	}
}
