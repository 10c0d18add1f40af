/*
 * Runs the basketball match rules: possession changes, quarter changes, the half-court violation
 * and a 15-second attack clock. Change_OffenseDeffense is the shared possession switch; goals,
 * quarter starts and the two violations all reach it. The half-court check is a two-state machine
 * held in a delegate that swaps between the over-centre wait and the return wait. The attack clock
 * is a coroutine kept in a field so that clearing it can stop it. Both violations end in
 * ChangeOffenseDeffense_FromGameRule, which takes the ball from the attacking team and sets up the
 * other team's throw-in.
 */
using UnityEngine;
using System.Collections;

public class GameRule : MonoBehaviour
{
	public InPlayManager inPlay;
	public StateDictionary.TeamID prevOffenseTeamID = StateDictionary.TeamID.NONE;					// 쿼터의 시작팀 지정
	public bool curHalfCourtViolation;
	/// <summary>
	/// Team whose attack clock is running; null lets the next GameRule_OffenseSecond call start a
	/// fresh clock.
	/// </summary>
	Team offenseSecond_PrevTeam;
	/// <summary>
	/// Handle of the running clock coroutine, kept so StopCoroutine can end it early.
	/// </summary>
	IEnumerator offenseSecond_CoCheck;
	
	/// <summary>
	/// Called with the team that takes the throw-in: the one whose hoop was scored on, or the one
	/// that gets the ball on a violation. The other team's active players are flagged to drop back
	/// to the backcourt and the game timer stops. Any other ID, including NONE, returns after
	/// changing nothing.
	/// </summary>
	public void Change_OffenseDeffense(StateDictionary.TeamID goalTeamID)
	{	
		Team backCourtTeam = null;

		if(goalTeamID == StateDictionary.TeamID.SOUTH_TEAM)
		{
			inPlay.ball.state = StateDictionary.BallState.THROW_IN_SOUTH;
			backCourtTeam = inPlay.north;
		}
		else if(goalTeamID == StateDictionary.TeamID.NORTH_TEAM)
		{
			inPlay.ball.state = StateDictionary.BallState.THROW_IN_NORTH;
			backCourtTeam = inPlay.south;
		}

		if(backCourtTeam == null)
		{
			return;
		}

		for(int i=0, imax=backCourtTeam.player.Length; i<imax; i++)
		{
			if(backCourtTeam.player[i].gameObject.activeInHierarchy)
			{
				backCourtTeam.player[i].backCourtSign = true;			
			}
		}

		inPlay.enableGameTimer = false;
	}
	
	
	public void Set_JumpBallTeam(StateDictionary.TeamID teamID)
	{
		prevOffenseTeamID = teamID;
	}
	
	public void Quater_End()
	{
		StateDictionary.TeamID curOffenseTeamID = StateDictionary.TeamID.NONE;
		// Quarters alternate possession: the stored team is flipped here and Quater_Start later
		// passes the flipped value on. With no jump ball won yet there is no team to alternate
		// from and the stored team stays NONE; the quarter still ends for both teams.
		if(prevOffenseTeamID == StateDictionary.TeamID.NORTH_TEAM)		curOffenseTeamID = StateDictionary.TeamID.SOUTH_TEAM;
		else if(prevOffenseTeamID == StateDictionary.TeamID.SOUTH_TEAM)	curOffenseTeamID = StateDictionary.TeamID.NORTH_TEAM;
		prevOffenseTeamID = curOffenseTeamID;
	
		
		inPlay.north.Quater_End();
		inPlay.south.Quater_End();

		// A null delegate is set back to the over-centre wait by the next
		// GameRule_HalfCourtViolation call.
		halfCourtViolation_Delegate = null;
		halfCourtViolation_TeamID = StateDictionary.TeamID.NONE;	

		GameRule_OffenseSecondClear();
	}
	
	public void Quater_Start()
	{
		// Set true by a half-court violation and reset only here.
		curHalfCourtViolation = false;
		inPlay.north.Quater_Start(prevOffenseTeamID);
		inPlay.south.Quater_Start(prevOffenseTeamID);

		Change_OffenseDeffense(prevOffenseTeamID);
		// Change_OffenseDeffense sets a throw-in state, but the quarter opens with the ball out of
		// play.
		inPlay.ball.state = StateDictionary.BallState.OUT_OF_PLAY;
	}
	
	
	public StateDictionary.TeamID halfCourtViolation_TeamID;
	public System.Action<Team> halfCourtViolation_Delegate;
	/// <summary>
	/// Runs one step of the half-court state machine; nothing happens while no player holds the
	/// ball.
	/// </summary>
	public void GameRule_HalfCourtViolation(Team offenseTeam)
	{
		if(offenseTeam.ballOwner == null)
		{
			return;
		}

		if(halfCourtViolation_Delegate == null)
		{
			halfCourtViolation_Delegate = HalfCourtViolation_WaitOverCenter;
		}
		halfCourtViolation_Delegate(offenseTeam);
	}


	public void GameRule_HalfCourtClear()
	{
		halfCourtViolation_TeamID = StateDictionary.TeamID.NONE;	
		halfCourtViolation_Delegate = HalfCourtViolation_WaitOverCenter;
	}

	void HalfCourtViolation_WaitOverCenter(Team offenseTeam)
	{
		// The sign of this z tells which way the team attacks; z = 0 is taken as the centre line.
		Vector3 offenseDir = offenseTeam.enemyGoal.position - offenseTeam.ourGoal.position;
		float ownerPos = offenseTeam.ballOwner.transform.position.z;
		bool overCenter = false;
		// An owner exactly on z = 0 counts as neither over nor back.
		if(offenseDir.z > 0 && ownerPos > 0) overCenter = true;
		else if(offenseDir.z < 0 && ownerPos < 0) overCenter = true;

		if(overCenter)
		{
			halfCourtViolation_TeamID = offenseTeam.team;
			halfCourtViolation_Delegate = HalfCourtViolation_WaitReturn;
		}
	}

	void HalfCourtViolation_WaitReturn(Team offenseTeam)
	{
		// Another team now holds the ball, so the crossing no longer counts and the machine starts
		// over.
		if(halfCourtViolation_TeamID != offenseTeam.team)
		{
			GameRule_HalfCourtClear();
			return;
		}

		Vector3 offenseDir = offenseTeam.enemyGoal.position - offenseTeam.ourGoal.position;
		float ownerPos = offenseTeam.ballOwner.transform.position.z;
		bool returnCenter = false;
		// Example: attacking toward +z, the owner first crosses to z > 0, then drops back to z <
		// 0, which is the violation.
		if(offenseDir.z > 0 && ownerPos < 0) returnCenter = true;
		else if(offenseDir.z < 0 && ownerPos > 0) returnCenter = true;

		if(returnCenter)
		{
			curHalfCourtViolation = true;
			halfCourtViolation_Delegate = HalfCourtViolation_WaitOverCenter;

			ChangeOffenseDeffense_FromGameRule(offenseTeam,true);
			GameRule_OffenseSecondClear();

			inPlay.root_InGameUI.Alaram_HalfCourtViolation(2);
		}
	}
	
	
	
	/// <summary>
	/// Stops any running clock and sends -1 for both teams' clock display.
	/// </summary>
	public void GameRule_OffenseSecondClear()
	{
		offenseSecond_PrevTeam = null;
		if(offenseSecond_CoCheck != null)
		{
			StopCoroutine(offenseSecond_CoCheck);
			offenseSecond_CoCheck = null;	
		}
		
		inPlay.root_InGameUI.GameInfo_OffenseTime(-1, StateDictionary.TeamID.SOUTH_TEAM);
		inPlay.root_InGameUI.GameInfo_OffenseTime(-1, StateDictionary.TeamID.NORTH_TEAM);
	}

	public void GameRule_OffenseSecond(Team offenseTeam)
	{
		StateDictionary.BallState checkState = inPlay.ball.state;
		if(checkState == StateDictionary.BallState.OUT_OF_PLAY ||
		checkState == StateDictionary.BallState.THROW_IN_NORTH ||
		checkState == StateDictionary.BallState.THROW_IN_SOUTH)
		{
			return;
		}
	
		// Repeated calls for the same team leave the clock running; only a new team restarts it
		// from 15.
		if(offenseSecond_PrevTeam != offenseTeam)
		{
			GameRule_OffenseSecondClear();
			offenseSecond_PrevTeam = offenseTeam;
			offenseSecond_CoCheck = Co_CheckOffenseTime(offenseTeam);
			StartCoroutine(offenseSecond_CoCheck);
		}
	}
	
	IEnumerator Co_CheckOffenseTime(Team offenseTeam)
	{
		float offenseSecond_AccumulatedTime = 0;
		float overTime = 15f;
		while(true)
		{			
			// Whole seconds left: after 10 counted seconds this is 5, so the alarm sounds at 5, 4,
			// down to 0, but only while more than 5 seconds of game time remain.
			int intTime = (int)(overTime - offenseSecond_AccumulatedTime);
			if(inPlay.remainedGameTime > 5 && intTime <= 5)
				Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_AlarmCount2);

			inPlay.root_InGameUI.GameInfo_OffenseTime(intTime, offenseTeam.team);	
			// 0 is shown before the break, and then possession changes.
			if(offenseSecond_AccumulatedTime >= overTime)
			{
				break;
			}
	
			float oneSecondTime = 0f;
			while(true)
			{
				if(inPlay.enableGameTimer)
				{
					// Time counts only while the game timer runs and the team is attacking or the
					// ball is in a pass, and not during a special-shot animation.
					if(offenseTeam.actionState == StateDictionary.TeamActionState.OFFENSE || inPlay.ball.state == StateDictionary.BallState.PASS || inPlay.ball.state == StateDictionary.BallState.BOUNDPASS)
					{
						if(inPlay.isPlayingSpecialShootAni == false)
						{
							oneSecondTime += Time.deltaTime;
						}
					}
				}

				// Any time past one second is dropped, because oneSecondTime restarts at zero for
				// each second.
				if(oneSecondTime >= 1)
				{
					break;	
				}
			
				yield return null;
			}
	
			offenseSecond_AccumulatedTime ++;
		}


		ChangeOffenseDeffense_FromGameRule(offenseTeam);
		inPlay.root_InGameUI.Alaram_OverOffenseTime(2f);
		offenseSecond_PrevTeam = null;
		yield break;
	}
	
	
	
	
	/// <summary>
	/// Takes the ball from the attacking team and gives the other team a throw-in, with the ball
	/// placed 1 unit above that team's throw-in point.
	/// </summary>
	void ChangeOffenseDeffense_FromGameRule(Team offenseTeam, bool isHalfCourt = false)
	{
		offenseTeam.LostBall();
		offenseTeam.actionState = StateDictionary.TeamActionState.DEFENSE;
		BallClear();
		
		Vector3 ballPos = Vector3.zero;
		if(offenseTeam.team == StateDictionary.TeamID.NORTH_TEAM)
		{
			ballPos = inPlay.southThrowIn.position;
			inPlay.ball.transform.position = ballPos + Vector3.up * 1f;
			Change_OffenseDeffense(StateDictionary.TeamID.SOUTH_TEAM);
		}
		else if(offenseTeam.team == StateDictionary.TeamID.SOUTH_TEAM)
		{
			ballPos = inPlay.northThrowIn.position;
			inPlay.ball.transform.position = ballPos + Vector3.up * 1f;
			Change_OffenseDeffense(StateDictionary.TeamID.NORTH_TEAM);
		}
		
		if(isHalfCourt)
		{
			// For a half-court violation the ball goes 10.625 units from the enemy goal, level,
			// toward the world origin. Example: goal at (0,3,14) gives (0,1,3.375).
			Vector3 checkDist = offenseTeam.enemyGoal.position * -1f;
			checkDist.y = 0;
			checkDist.Normalize();
			ballPos = checkDist * 10.625f;
			ballPos += offenseTeam.enemyGoal.position;
			ballPos.y = 1f;
			inPlay.ball.transform.position = ballPos;
		}
		
		//공격 시간 초과 UI 처리
		offenseTeam.Clear();
		offenseTeam.enemyTeam.Clear();
		
		offenseTeam.OffenseTimeOver();
		inPlay.root_InGameUI.GameInfo_OffenseTime(-1, StateDictionary.TeamID.SOUTH_TEAM);
		inPlay.root_InGameUI.GameInfo_OffenseTime(-1, StateDictionary.TeamID.NORTH_TEAM);

	}
	
	/// <summary>
	/// Frees the ball from any holder: it gets physics back, its velocity is zeroed and it is
	/// unparented.
	/// </summary>
	void BallClear()
	{
		inPlay.ball.GetComponent<Rigidbody>().isKinematic = false;
		inPlay.ball.GetComponent<Rigidbody>().velocity = Vector3.zero;	
		inPlay.ball.transform.parent = null;
	}
	
}
