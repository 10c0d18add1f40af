/*
 * Jump-block state for a defender. It is entered through CheckCondition only when the player is
 * not under user input, sits between its goal and midcourt, and its defence target has just
 * switched to SHOOT. The entry also needs a pass of the blockProbability roll, and the defender
 * must stand within 2.5 units and a 30° cone in front of the shooter. ActionState resets
 * everything and starts the JumpBlock coroutine, which jumps, then waits for the ball's
 * enableBlockBall flag to knock the ball toward the nearest teammate. FixedUpdate leaves the state
 * after landing, or only checks children after 5 real seconds.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class AIStateBlock : AIState
{
	bool enableCheckChild = false;
	public float blockAngle = 30;
	public _PlayerInfo targetPlayer;

	bool isUserInputBlock = false;
	float enterTime;
	public StateDictionary.PersonalActionState prevTargetState;

	public AIStateBlock ()
	{
	}
	
	public override void InitState ()
	{
		stateEnum = StateDictionary.AIState.AISTATE_BLOCK;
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
		// realtimeSinceStartup ignores time scale; after 5 seconds only child transitions are
		// tried and no fallback state is forced.
		if (Time.realtimeSinceStartup - enterTime > 5) {
			CheckChildren ();
			return;
		}

		// enableCheckChild becomes true once the jump has started, so this waits for the landing
		// before leaving.
		if (enableCheckChild && !player.animationControl.isJumping) {
			if (CheckChildren ())
				return;

			if (player.ball.state == StateDictionary.BallState.SHOOTING_BALL) {
				player.aiSystem.ChangeAIState_ToWanted (StateDictionary.AIState.AISTATE_MANMARKING, false);
			} else {
				player.aiSystem.ChangeAIState_ToWanted (StateDictionary.AIState.AISTATE_CHASETHEBALL, false);
			}
		}
	}

	public override bool CheckCondition ()
	{

		// A player under user control is never switched into an automatic block.
		if (player.curUserInput) {
			return false;
		}

		if (Check_Target ()) {
			// Movement is stopped here, before ChangeTo runs ActionState.
			player.movingControl.Stop ();
			return true;
		}

		return false;
	}

	bool Check_Target ()
	{
		Vector3 tempGoalPos = player.team.ourGoal.position;
		tempGoalPos.y = 0f;
		float dis = Vector3.Distance (player.transform.position, tempGoalPos);
		Vector3 goalPos = player.team.ourGoal.position;
		// Rejects when within 1 unit of the goal position flattened to y=0, or when the player's
		// |z| is at least the goal's |z|.
		if (dis <= 1f || Mathf.Abs (goalPos.z) <= Mathf.Abs (player.transform.position.z)) {
			return false;
		}

		targetPlayer = Get_DefenceTargetPlayer ();

		if (targetPlayer != null) {
			// Comparing with prevTargetState makes this react only on the check where SHOOT first
			// appears; each later path stores the current state, so a held SHOOT does not trigger
			// again.
			if (targetPlayer.actionState == StateDictionary.PersonalActionState.SHOOT && prevTargetState !=  StateDictionary.PersonalActionState.SHOOT) {
				if (!CheckProbability ()) {
					prevTargetState = targetPlayer.actionState;
					return false;
				}
				Vector3 targetDir = targetPlayer.team.enemyGoal.transform.position - targetPlayer.transform.position;
				targetDir.y = 0f;
				Vector3 defence = player.transform.position - targetPlayer.transform.position;
				defence.y = 0f;
				float distance = defence.magnitude;
				float dp = Vector3.Dot (defence.normalized, targetDir.normalized);
				// cos 30° is about 0.866; a defender 2 units straight in front of the shooter
				// gives dp 1 and distance 2, so the block fires.
				if (dp >= Mathf.Cos (blockAngle * Mathf.Deg2Rad) && distance <= 2.5f) {
					prevTargetState = targetPlayer.actionState;
					return true;
				}
	
			}

			prevTargetState = targetPlayer.actionState;
		}

		return false;
	}

	public override void StopState ()
	{
		// Undoes what JumpBlock set: collider signal, hand weights, the blockJump flag and the
		// animation object's local offset, and ends a jump still in progress.
		player.Set_ColliderSig (false);
		isUserInputBlock = false;
		player.ball.enableBlockBall = false;
		if (player.animationControl.isJumping) {
			player.animationControl.AnimationEvent_JumpEnd ();
		}
		player.animationControl.leftHandWeight = 0f;
		player.animationControl.rightHandWeight = 0f;

		StopCoBlock ();

		player.animationControl.blockJump = false;
		player.animationControl.transform.localPosition = Vector3.zero;

	}

	bool CheckProbability ()
	{
		// The integer Range excludes its maximum, so seed is 1 to 100; a blockProbability of 30
		// passes about 30% of the time.
		int seed = UnityEngine.Random.Range (1, 101);
		if (seed <= player.blockProbability) {
			return true;
		}
		return false;
	}

	public override void ActionState ()
	{
		enterTime = Time.realtimeSinceStartup;

		player.ball.enableBlockBall = false;
		// A user-triggered block skips the 0.2-second delay in JumpBlock.
		isUserInputBlock = isUserInputChange;
		player.movingControl.ClearChase ();
		player.movingControl.Stop ();
		StopCoBlock ();

		targetPlayer = null;
		player.movingControl.LookAt (player.ball.transform);
		// Started by name. StopCoBlock's StopAllCoroutines ends it.
		StartCoroutine ("JumpBlock");
		
	}

	void StopCoBlock()
	{
		// StopAllCoroutines stops every coroutine on this component, so JumpBlock cannot keep
		// running into another state.
		StopAllCoroutines ();
		targetPlayer = null;
		enableCheckChild = false;
	}

	IEnumerator WaitTargetShot ()
	{
		while (true) {
			if (player.ball.state == StateDictionary.BallState.SHOOTING_BALL) {
				break;
			}
			yield return null;
		}
		enableCheckChild = true;
	}


	IEnumerator JumpBlock ()
	{
		if (!isUserInputBlock) {
			yield return new WaitForSeconds (0.2f);
		}
		player.movingControl.Stop ();
		// Clears the ball facing set in ActionState so the jump is not turned during the block.
		player.movingControl.LookAt (null);
		player.animationControl.CrossFade_StateName (StateDictionary.PlayerAnimationState.Jump, 0.1f, false);
		player.animationControl.blockJump = true;
		player.Set_ColliderSig(true);
		// Polled once per frame until the animation reports the jump.
		while (true) {
			if (player.animationControl.isJumping) {
				enableCheckChild = true;
				player.animationControl.leftHandWeight = 0f;
				player.animationControl.rightHandWeight = 0f;
				break;
			}
			yield return null;
		}

		while (true) {
			if (player.ball.enableBlockBall) {
				if (player.nearestTeamMate != null) {
					BasketBall ball = player.ball;
					Vector3 toTeamMate = (player.nearestTeamMate.transform.position - ball.transform.position);
					toTeamMate.y = 0f;
					// Only the horizontal direction is kept, at speed 5: a teammate offset of
					// (3,0,4) becomes (0.6,0,0.8) times 5, which is (3,0,4).
					toTeamMate = toTeamMate.normalized * 5f;
					ball.GetComponent<Rigidbody> ().velocity = toTeamMate;

					UI_InGame.instance.PlayerText_SetShootSpecial ("BLOCK", player.headBone, false);

					// Only user-team blocks count toward a daily mission, split between single and
					// career modes.
					if (player.team.isUserTeam) {
						// 이벤트 남/섹 : 블락 미션
						if (InPlayManager.Instance.gameMode == StateDictionary.GameModeState.SINGLE) {
							Account_Manager.instance.IncrementDailyMission(MissionType.Single_Block);
						}
						else {
							Account_Manager.instance.IncrementDailyMission(MissionType.Career_Block);
						}
					}
				}
				// The flag is cleared even when there is no nearest teammate, so each block is
				// handled only once.
				player.ball.enableBlockBall = false;
				break;
			}
			yield return null;
		}
	}
}
