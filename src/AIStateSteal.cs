/*
 * Decides when a man-marking defender tries a steal and resolves it. CheckCondition runs two steps
 * in turn: first it waits for the ball owner to come within enableStealDis, then requires that to
 * last for stealTryIntervalTime. ActionState pins the player at its start position and plays the
 * steal. Co_Update waits for the animation's enableSteal flag and rolls success on distance,
 * probability and facing angle. Callback_FinishAnimation then switches to dribbling or back to
 * man-marking, depending on possession.
 */
using UnityEngine;
using System.Collections;

public class AIStateSteal : AIState
{
	public const float userStealCoolTime = 1f;

	/// <summary>
	/// Time the ball first came within range; the WaitTime step measures stealTryIntervalTime from
	/// it.
	/// </summary>
	float checkStartTime = 0;
	float prevCheckTime = 0;

	/// <summary>
	/// cos 150° ≈ -0.866; the AI fails only when standing within 30° of directly behind the target.
	/// </summary>
	float limitViewAngle_Idle;

	/// <summary>
	/// The current step of CheckCondition; Clear always resets it to the distance step.
	/// </summary>
	System.Func<bool> checkConditionDelegate;

	// 스틸하는 좌표를 유지하기 위해 사용
	Vector3 stateStartPos = Vector3.zero;

	_PlayerInfo targetPlayer;		// 스틸할 대상

	/// <summary>
	/// Starts at 2.0; for the user's team it is set to 2.5 before each use.
	/// </summary>
	float enableStealDis = 2.0f;

	public AIStateSteal()
	{
	}
	
	public override void InitState()
	{
		stateEnum = StateDictionary.AIState.AISTATE_STEAL;

		checkConditionDelegate = CheckCondition_WaitDistance;

		limitViewAngle_Idle = Mathf.Cos(150 * Mathf.Deg2Rad);
	}

	public override bool Check_CanUserInputAction(UIEventEnum_Action action)
	{
		if(action == UIEventEnum_Action.UIGameEvent_Abutton)
		{
			return true;
		}

		return false;
	}

	public override bool CheckCondition()
	{
		if(checkConditionDelegate == null)
			return false;

		// N초간 호출이 없으면
		if(Time.realtimeSinceStartup - prevCheckTime >= 2)
		{	// 초기화
			Clear();
		}

		prevCheckTime = Time.realtimeSinceStartup;

		// 체크를 시작한다.
		return checkConditionDelegate();
	}

	/// <summary>
	/// Requires the current state to be man-marking and an enemy owner still holding the ball.
	/// Coming within range switches to the time step but still returns false.
	/// </summary>
	bool CheckCondition_WaitDistance()
	{	// 조건이 만족 될 때까지 반복된다
		if(aiSystem.currentState.stateEnum == StateDictionary.AIState.AISTATE_MANMARKING)
		{
			targetPlayer = player.team.enemyTeam.ballOwner;
			// Not null 과 is null 은 다르다.
			if(targetPlayer != null && targetPlayer.havingBall)
			{
				float dis = Get_BallDistance();

				if(player.team.isUserTeam)
				{
					enableStealDis = 2.5f;
				}

				if(dis <= enableStealDis)
				{	// 거리가 가까울 때
					checkStartTime = Time.realtimeSinceStartup;
					checkConditionDelegate = CheckCondition_WaitTime;

					return false;
				}
			}
		}

		Clear();

		return false;
	}

	/// <summary>
	/// Horizontal distance to the ball itself, not to its owner.
	/// </summary>
	float Get_BallDistance()
	{
		Vector3 ballPos = player.ball.transform.position;
		Vector3 myPos = player.transform.position;

		Vector3 toBall = ballPos - myPos;
		toBall.y = 0;

		return toBall.magnitude;
	}

	bool CheckCondition_WaitTime()
	{	// 가까울 때, 일정 시간을 쳐다봤으면..

		if(aiSystem.currentState.stateEnum == StateDictionary.AIState.AISTATE_MANMARKING)
		{
			if(player.team.isUserTeam)
				enableStealDis = 2.5f;

			targetPlayer = player.team.enemyTeam.ballOwner;

			// Not null 과 is null 은 다르다.
			if(targetPlayer != null && targetPlayer.havingBall)
			{
				float dis = Get_BallDistance();

				if(player.team.isUserTeam)
				{
					enableStealDis = 2.5f;
				}

				if(dis > enableStealDis)
				{
					Clear();
					return false;
				}

				// Example: an interval of 0.5 s returns true on the first call at least 0.5 s
				// after entering range. Clear runs first, so the next try starts over.
				if(Time.realtimeSinceStartup - checkStartTime >= player.stealTryIntervalTime)
				{
					Clear();
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		Clear();
		return false;
	}

	IEnumerator Co_Update()
	{
		while(true)
		{
			// Waits frame by frame for the animation flag, resolves once, then ends whether or not
			// the steal succeeded.
			if(player.animationControl.enableSteal)
			{	// 일정 조건이 만족되어졌을 때, 에니메이션 함수 실행
				if(targetPlayer != null)
				{
					Vector3 targetToMe = player.transform.position - targetPlayer.transform.position;
					targetToMe.y = 0;
					
					// Dot of the target's facing with the direction to this player: 1 means in
					// front, -1 means behind.
					float angle = Vector3.Dot(targetToMe.normalized,targetPlayer.transform.forward);
					
					float randValue = Random.Range(0f,100f);
					
					float dis = Get_BallDistance();
					
					float successProbability = 0;
					float limitAngle = limitViewAngle_Idle;
					//---> 자동으로 할 경우, 이로 결정되어진다.
					
					if(player.team.isUserTeam)
					{
						successProbability = player.stealUserSuccessProbability;
						// Example: an angle of 90° gives cos 0, so the user must be beside or in
						// front of the target.
						limitAngle = Mathf.Cos(player.stealUserSuccessAngle * Mathf.Deg2Rad);
					}
					else
					{
						successProbability = player.stealSuccessProbability;
					}
					
					if(player.team.isUserTeam)
					{
						enableStealDis = 2.5f;
					}
					
					// The target must also still be dribbling at this moment, not just holding the
					// ball.
					if(dis <= enableStealDis && randValue <= successProbability  && angle >= limitAngle
					   && targetPlayer.havingBall && targetPlayer.aiSystem.currentState.stateEnum == StateDictionary.AIState.AISTATE_DRIBBLE)
					{	// 대상보다 거리가 가깝고, 뺏을 확률이 랜덤값보다 크면
						StealSuccess();		// 성공~				
					}
					
					
					player.animationControl.enableSteal = false;
					targetPlayer = null;
				}
				
				break;
			}

			yield return null;
		}
	}

	public override void Callback_FinishAnimation (StateDictionary.PlayerAnimationState state)
	{
		if(state == StateDictionary.PlayerAnimationState.Steal)
		{
			// StealSuccess ends in team.HaveBall, which this check relies on to mark possession.
			if(player.team.ballOwner == player)
			{	// 스틸에 성공했으면
				player.havingBall = true;
			}

			if(player.havingBall && player.team.isUserTeam)
			{	// 볼을 가지고 있고 사용자 팀이면
				player.team.Change_UserInput(player);
			}

			// 볼을 가지고 있는지 여부에 따라 상태가 변경된다.
			if(player.havingBall)
			{
				aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_DRIBBLE,false);
			}
			else
			{
				aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_MANMARKING,false);
			}
		}
	}

	// 스틸 성공
	void StealSuccess()
	{
		if(targetPlayer != null)
		{	// 상대 볼 가지고 있는 것 천이시키고..
			targetPlayer.havingBall = false;
			targetPlayer.team.LostBall();

			targetPlayer.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_DRIBBLEDAMAGED,false);
		}

		// 스틸 성공 멘트
		if(player.team.isUserTeam)
		{
			if(InPlayManager.Instance.gameMode == StateDictionary.GameModeState.SINGLE)
			{
				Account_Manager.instance.IncrementDailyMission(MissionType.Single_Steal);
			}
			else
			{
				Account_Manager.instance.IncrementDailyMission(MissionType.Career_Steal);
			}
		}
		
		UI_InGame.instance.PlayerText_SetShootSpecial("STEAL",player.headBone, false);
		Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Cheer3);
		
		HaveBall();
	}

	// 공 가진 상태로.
	void HaveBall()
	{
		BasketBall tBall = player.ball;

		// A ball taken during a throw-in becomes OUT_OF_PLAY instead of belonging to a team.
		if(tBall.state == StateDictionary.BallState.THROW_IN_NORTH ||
		   tBall.state == StateDictionary.BallState.THROW_IN_SOUTH)
		{	// 스로인 중이었다면 OUT_OF_PLAY 로 변경한다.
			tBall.state = StateDictionary.BallState.OUT_OF_PLAY;
		}
		else if(player.teamID == StateDictionary.TeamID.NORTH_TEAM)
		{
			tBall.state = StateDictionary.BallState.BELONG_TO_NORTH;
		}
		else if(player.teamID == StateDictionary.TeamID.SOUTH_TEAM)
		{
			tBall.state = StateDictionary.BallState.BELONG_TO_SOUTH;
		}
		player.havingBallBonus = 3;
		
		// Made kinematic and parented to the right hand at the origin so it follows the hand.
		tBall.GetComponent<Rigidbody>().isKinematic = true;
		tBall.transform.parent = player.rightHand.transform;
		tBall.transform.localPosition = Vector3.zero;
		
		player.team.HaveBall(player);
	}

	public override void StopState ()
	{
		StopAllCoroutines();

		Clear();

		targetPlayer = null;
	}

	void LateUpdate()
	{	// 스틸 동작이 진행되는 동안 플레이어는 이동하지 않고 고정되어 있다.
		// Runs after Update each frame, overriding any movement for the whole state.
		player.transform.position = stateStartPos;
	}
	
	public override void ActionState ()
	{
		// Clear zeroes stateStartPos, so it must run before the position is stored.
		Clear();

		stateStartPos = player.transform.position;

		// Keeps the target found by the time step, falling back to the current enemy owner.
		if(targetPlayer == null)
			targetPlayer = player.team.enemyTeam.ballOwner;
		
		player.movingControl.AllClear();
		
		StartCoroutine(Co_Update());

		player.animationControl.PlaySteal();
		
		Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Steal);
	}

	void Clear()
	{
		checkStartTime = 0;
		checkConditionDelegate = CheckCondition_WaitDistance;
		player.animationControl.enableSteal = false;

		stateStartPos = Vector3.zero;
	}
}
