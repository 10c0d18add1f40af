/*
 * Controls the ball carrier on offense. When the ball is out of play it first walks the player to
 * the team's throw-in spot; otherwise each physics step it picks a point 3 m away toward open
 * space or toward the enemy goal. enableDribbleAnimation gates the movement, the dribble
 * animations and most user input. ActionState and StopState clear it, and it is set again when a
 * lift or receive animation finishes or when FixedUpdate sees neither playing. A team with one
 * active player skips the throw-in by giving the ball straight to its own side.
 */
using UnityEngine;

public class AIStateDribble : AIState
{
    /// <summary>
    /// Records which of the two targets FixedUpdate chose last.
    /// </summary>
    public StateDictionary.MovingState movintState;
    /// <summary>
    /// cos 60° = 0.5: an enemy whose direction lies within 60° of the player's facing counts as in
    /// front when the idle animation is chosen.
    /// </summary>
    public float dribbleCheckAngleValue;

    /// <summary>
    /// Base weight of the enemy-goal direction against openDirection when heading for the goal.
    /// </summary>
    private const float toTheGoalFactor = 3f;
    private Vector3 target;

    bool enableDribbleAnimation;

    public override void InitState()
	{
		stateEnum = StateDictionary.AIState.AISTATE_DRIBBLE;
        dribbleCheckAngleValue = Mathf.Cos(Mathf.PI / 3f);
    }

	public override bool Check_CanUserInputAction(UIEventEnum_Action action)
	{
		// A and B are refused while throwing is disabled.
		if(!player.inPlay.enableThrow)
		{
			if (action == UIEventEnum_Action.UIGameEvent_Abutton ||
			    action == UIEventEnum_Action.UIGameEvent_Bbutton)
				return false;
		}

		// With the ball out of play, movement and the C press are refused and every other action
		// is allowed, even before the dribble animation is ready. In play, all input waits for
		// enableDribbleAnimation.
		if(player.ball.state == StateDictionary.BallState.OUT_OF_PLAY)
		{
			if(action == UIEventEnum_Action.UIGameEvent_Move ||
			   action == UIEventEnum_Action.UIGameEvent_CbuttonPress)
				return false;

			return true;
		}

        if (enableDribbleAnimation == false)
            return false;

        return true;
	}

    public override void Callback_FinishAnimation(StateDictionary.PlayerAnimationState state)
    {
        // Either this callback or the check at the top of FixedUpdate can enable dribbling after
        // the ball is picked up.
        if(state == StateDictionary.PlayerAnimationState.LiftUpBall || state == StateDictionary.PlayerAnimationState.Receive)
        {
            enableDribbleAnimation = true;
        }
    }

    public override void Callback_PlayRunAnimation()
    {
        // Nothing plays until the pickup animation has ended, so the lift or receive is not cut
        // off.
        if (enableDribbleAnimation)
        {
            StateDictionary.PlayerAnimationState playAnim = StateDictionary.PlayerAnimationState.Dribble_Run;

            if (player.ball.state == StateDictionary.BallState.BELONG_TO_NORTH ||
                player.ball.state == StateDictionary.BallState.BELONG_TO_SOUTH)
            {
                if (aiSystem.prevStateEnum != StateDictionary.AIState.AISTATE_STEAL)
                {
                    player.animationControl.Play_StateName(playAnim, true);
                }
                else
                {
                    player.animationControl.Play_StateName(playAnim, true);
                }
            }
            else
            {
                player.animationControl.Play_StateName(playAnim, true);
            }

            player.animationControl.Set_BallToAnimationBone();
        }
    }

    public override void Callback_PlayIdleAnimation()
    {
        if (enableDribbleAnimation)
        {
            StateDictionary.PlayerAnimationState playAnim = StateDictionary.PlayerAnimationState.Dribble_Idle;

            // Dribble_RunCheck is chosen only when the nearest enemy is within 1 m and in front.
            // An enemy 0.8 m straight ahead gives a dot of 1, above 0.5; one directly to the side
            // gives 0 and keeps Dribble_Idle.
            if (player.nearestEnemy != null)
            {
                Vector3 forward = player.transform.forward;
                Vector3 playerToEnemyDir = player.nearestEnemy.transform.position - player.transform.position;
                playerToEnemyDir.Normalize();

                if (Vector3.Distance(player.transform.position, player.nearestEnemy.transform.position) <= 1f)
                {
                    if (Vector3.Dot(forward, playerToEnemyDir) > dribbleCheckAngleValue)
                    {
                        playAnim = StateDictionary.PlayerAnimationState.Dribble_RunCheck;
                    }
                    else
                    {
                        playAnim = StateDictionary.PlayerAnimationState.Dribble_Idle;
                    }
                }
                else
                {
                    playAnim = StateDictionary.PlayerAnimationState.Dribble_Idle;
                }
            }
            else
            {
                playAnim = StateDictionary.PlayerAnimationState.Dribble_Idle;
            }

            if (player.ball.state == StateDictionary.BallState.BELONG_TO_NORTH ||
                player.ball.state == StateDictionary.BallState.BELONG_TO_SOUTH)
            {
                if (aiSystem.prevStateEnum != StateDictionary.AIState.AISTATE_STEAL)
                {
                    player.animationControl.Play_StateName(playAnim, true);
                }
                else
                {
                    player.animationControl.Play_StateName(playAnim, true);
                }
            }
            else
            {
                player.animationControl.Play_StateName(playAnim, true);
            }

            player.animationControl.Set_BallToAnimationBone();
        }
    }

	void FixedUpdate()
	{
        // Enables dribbling once neither the lift nor the receive animation is current.
        if (enableDribbleAnimation == false)
        {
            enableDribbleAnimation = player.animationControl.IsCurState(StateDictionary.PlayerAnimationState.LiftUpBall) == false &&
                player.animationControl.IsCurState(StateDictionary.PlayerAnimationState.Receive) == false;
        }

        // A user-controlled player outside the backcourt sign gets no AI movement. If the ball is
        // out of play with no half-court violation, a one-player team takes possession at once
        // because there is no teammate to throw in to.
        if (player.curUserInput && !player.backCourtSign) // User Input = no ai move
        {
			if(player.ball.state == StateDictionary.BallState.OUT_OF_PLAY &&
				!player.inPlay.gameRule.curHalfCourtViolation &&
                player.team.activePlyerCntInHierarchy == 1)
			{
				if(player.teamID == StateDictionary.TeamID.NORTH_TEAM)
				{
					player.ball.state = StateDictionary.BallState.BELONG_TO_NORTH;
				}
				else if(player.teamID == StateDictionary.TeamID.SOUTH_TEAM)
				{
					player.ball.state = StateDictionary.BallState.BELONG_TO_SOUTH;
				}
			}

            return;
        }

        // Nothing moves while UI events are disabled or play is not running.
        if (!UI_GameEvent.Instance.enableEvent)
            return;

        if (player.inPlay.playState != StateDictionary.PlayState.PLAY)
            return;

        // 1. Move to the throw-in position
        if (player.ball.state == StateDictionary.BallState.OUT_OF_PLAY &&
			!player.inPlay.gameRule.curHalfCourtViolation)
        {
            player.movingControl.LookAt(player.team.enemyGoal);

            Vector3 throwInPosition = player.transform.position;

            if (player.teamID == StateDictionary.TeamID.NORTH_TEAM)
            {
                throwInPosition = player.inPlay.northThrowIn.position;
            }
            else if (player.teamID == StateDictionary.TeamID.SOUTH_TEAM)
            {
                throwInPosition = player.inPlay.southThrowIn.position;
            }

            // The carrier is walked to within 0.5 m of the spot, but only once dribbling is
            // enabled. Until it arrives, the rest of the step is skipped, child states included.
            if (Vector3.Distance(throwInPosition, player.transform.position) > 0.5f)
            {
                if(enableDribbleAnimation)
                {
                    player.movingControl.MoveTo(throwInPosition);
                }
                
                return;
            }
        }
        
        if (CheckChildren())
        {
			return;
        }

        // 2. Post-Throw-In Situation
        if (player.ball.state == StateDictionary.BallState.OUT_OF_PLAY)
        {
            if(player.team.activePlyerCntInHierarchy == 1)
            {
                if(player.teamID == StateDictionary.TeamID.NORTH_TEAM)
                {
                    player.ball.state = StateDictionary.BallState.BELONG_TO_NORTH;
                }
                else if(player.teamID == StateDictionary.TeamID.SOUTH_TEAM)
                {
                    player.ball.state = StateDictionary.BallState.BELONG_TO_SOUTH;
                }
            }

            return;
        }
		
        // The open-space threshold scales with the number of active opponents: 3 give 2, 2 give
        // 1.33, 1 gives 0.66, and any other count falls back to 2.
        float openDistance = 0f;
        if (player.team.enemyTeam.activePlyerCntInHierarchy == 3)
        {
            openDistance = 2f;
        }
        else if (player.team.enemyTeam.activePlyerCntInHierarchy == 2)
        {
            openDistance = 1.33f;
        }
        else if(player.team.enemyTeam.activePlyerCntInHierarchy == 1)
		{
			openDistance = 0.66f;
		}
        else
        {
            openDistance = 2f;
        }

        // A player not open enough, or right under the goal, heads along openDirection scaled by
        // 3.
        if (player.openDegree <= openDistance || player.inPlay.zoneSystem.IsRightUnderTheGoal(player.transform.position))
        {
            target = player.openDirection * 3f + player.transform.position;

			movintState = StateDictionary.MovingState.TO_OPEN_SPACE;
		}
		else
		{
            // With no neighbors, the goal weight depends on position: 4.5 for a center, 1.5 for a
            // guard, and 3 for a forward or any other position. With neighbors it shrinks as 3/(1
            // + n), so 2 neighbors give 1. With openDirection (1,0,0), enemyGoalDirection (0,0,1)
            // and weight 1, the sum (1,0,1) is normalised and scaled, putting the target about
            // 2.12 m along each axis.
            float toTheGoalFactorValue = toTheGoalFactor;
            if (player.neighborCount == 0)
            {
                switch (player.playerPosition)
                {
                    case StateDictionary.PlayerPosition.CENTER:
                        toTheGoalFactorValue = toTheGoalFactor * 1.5f;
                        break;
                    case StateDictionary.PlayerPosition.GUARD:
                        toTheGoalFactorValue = toTheGoalFactor * 0.5f;
                        break;
                    case StateDictionary.PlayerPosition.FORWARD:
                        toTheGoalFactorValue = toTheGoalFactor * 1f;
                        break;
                }
            }
            else
            {
                toTheGoalFactorValue = toTheGoalFactor / (1f + player.neighborCount);
            }

            target = player.transform.position + (player.openDirection + player.enemyGoalDirection * toTheGoalFactorValue).normalized * 3f;
			movintState = StateDictionary.MovingState.TO_ENEMY_GOAL;
		}

        if (player.destinationBall)
        {
            // The target's y is replaced with the open-zone weight before the marker is placed,
            // and this same target is then passed to MoveTo.
            target.y = player.zoneSystem.GetOpenZoneWeight(target, player);
            player.destinationBall.position = target;
        }

        // ACTION
        if (enableDribbleAnimation)
        {
            player.movingControl.MoveTo(target);
            player.movingControl.LookAt(player.ball.transform);
        }
    }

	public override bool CheckCondition()
	{
        // A carrier that should pass does not qualify for this state.
        if (player.shouldPass)
            return false;

        if (player.ball.state != StateDictionary.BallState.OUT_OF_PLAY &&
            player.team.actionState == StateDictionary.TeamActionState.OFFENSE &&
            player.havingBall)
        {
            return true;
        }

        return false;		
	}

	public override void StopState()
	{
        enableDribbleAnimation = false;
    }
	
    public override void ActionState()
    {
        enableDribbleAnimation = false;
        // Entering the state marks possession for both the player and the team. Resetting the flag
        // makes movement wait for the pickup animation.
        player.havingBall = true;
        player.team.HaveBall(player);
        // Faces the enemy goal for a throw-in; otherwise drops any look target.
        if (player.ball.state == StateDictionary.BallState.OUT_OF_PLAY)
        {
            player.movingControl.LookAt(player.team.enemyGoal.transform);
        }
        else
        {
            player.movingControl.ClearLookTarget();
        }
        player.movingControl.Stop();
        player.movingControl.ClearChase();
    }
}
