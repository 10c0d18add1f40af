/*
 * Moves an attacking player who does not hold the ball. Each frame while play runs, Update picks a
 * target point, records why in movintState, moves there and keeps looking at the ball. It defers
 * to child states, switches to dribbling once the player holds the ball, and steers nothing for
 * the user-controlled player. CheckCondition makes the state available to non-user players on the
 * attacking team who are not holding the ball, and to non-closest players during their own
 * throw-in. ActionState and StopState do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AIStateRoaming : AIState
{
    public StateDictionary.MovingState movintState;

    private Vector3 target;
    /// <summary>
    /// Base weight on the enemy-goal direction in the mid-range branch; it is scaled per position.
    /// </summary>
    private float toTheGoalFactor = 3.0f;
    /// <summary>
    /// When locationDegree is above this, the player heads for open space instead of the goal.
    /// </summary>
    private float offenseDegree = 3.8f;

    public AIStateRoaming()
        : base()
    {
    }

    public override void InitState()
    {
        this.stateEnum = StateDictionary.AIState.AISTATE_ROAMING;
    }

    public override bool Check_CanUserInputAction(UIEventEnum_Action action)
    {
        if(action == UIEventEnum_Action.UIGameEvent_Move ||
            action == UIEventEnum_Action.UIGameEvent_CbuttonPress)
        {
            return true;
        }

        if(action == UIEventEnum_Action.UIGameEvent_Abutton)
        {
            return true;
        }

        return false;
    }

    public override void Callback_PlayRunAnimation()
    {
        this.player.animationControl.CrossFade_StateName(StateDictionary.PlayerAnimationState.Run, 0.1f, true);
    }

    public override void Callback_PlayIdleAnimation()
    {
        this.player.animationControl.CrossFade_StateName(StateDictionary.PlayerAnimationState.Idle, 0.1f, true);
    }

    void Update()
    {
        if (this.player.inPlay.playState != StateDictionary.PlayState.PLAY)
        {
            return;
        }

        if (this.CheckChildren())
        {
            return;
        }

        // Having the ball parented to the right hand counts as possession even if havingBall is
        // not set.
        if (this.player.havingBall || (this.player.ball.transform.parent == this.player.rightHand.transform ))
        {
            this.player.team.HaveBall(this.player);
            this.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_DRIBBLE, false);
            return;
        }
        else if (this.player.curUserInput)
        {
            return;
        }

        // Far from the ball (over 8) and not the team's best-placed attacker: step 3 units along
        // the combined ball and open directions.
        if (this.player.groundDistanceFromBall > 8.0f && this.player != this.player.team.inBestPositionToAttack)
        {
            this.movintState = StateDictionary.MovingState.TO_RECEIVING_BALL;
            target = ((this.player.ballDirection + this.player.openDirection).normalized * 3.0f) + this.player.transform.position;
        }
        else if (this.player.locationDegree > this.offenseDegree ||
                    this.player.inPlay.zoneSystem.IsRightUnderTheGoal(this.player.transform.position))
        {
            target = (this.player.openDirection * 3.0f) + this.player.transform.position;
            this.movintState = StateDictionary.MovingState.TO_OPEN_SPACE;
        }
        else if (this.player.locationDegree >= 1.0f)
        {
            // Example weights: CENTER 10.5, FORWARD 3, GUARD 1.5. The weighted goal direction is
            // added to openDirection, then normalized and scaled to a 3-unit step.
            float weight = toTheGoalFactor;
            switch (this.player.playerPosition)
            {
                case StateDictionary.PlayerPosition.CENTER:
                    weight = this.toTheGoalFactor * 3.5f;
                    break;
                case StateDictionary.PlayerPosition.GUARD:
                    weight = this.toTheGoalFactor * 0.5f;
                    break;
                case StateDictionary.PlayerPosition.FORWARD:
                    weight = this.toTheGoalFactor * 1.0f;
                    break;
                default:
                    break;
            }

            target = this.player.transform.position + ((this.player.openDirection +
                                (this.player.enemyGoalDirection * weight)).normalized *
                            3.0f);
            this.movintState = StateDictionary.MovingState.TO_ENEMY_GOAL;
        }
        else
        {
            // When locationDegree is under 1, the target is near the enemy goal; its x is replaced
            // below by a free side.
            target = this.player.team.enemyGoal.transform.position + (this.player.openDirection * 3.0f);

            int playersNum = this.player.team.player.Length;
            bool isPlusX = true;
            bool isMinusX = true;
            // A teammate heading past x = 1.5 takes the +x side; one heading past −1.5 takes the
            // −x side.
            for (int i = 0; i < playersNum; i++)
            {
                if (this.player.team.player[i] != this.player)
                {
                    if (this.player.team.player[i].movingControl.groundDestination.x > 1.50f)
                    {
                        isPlusX = false;
                    }
                    else if (this.player.team.player[i].movingControl.groundDestination.x < -1.50f)
                    {
                        isMinusX = false;
                    }
                }
            }

            // Use +5 if that side is free, otherwise −5, otherwise 0. For example, teammates
            // heading to x = 3 and x = −2 leave 0.
            target.x = 0.0f;

            if (isPlusX)
            {
                target.x = 5.0f;
            }
            else if (isMinusX)
            {
                target.x = -5.0f;
            }

            this.movintState = StateDictionary.MovingState.TO_ENEMY_GOAL;
        }

        if (this.player.destinationBall)
        {
            // The target's y becomes the open-zone weight, and that same target goes to both the
            // marker and MoveTo.
            target.y = this.player.zoneSystem.GetOpenZoneWeight(target, player);
            this.player.destinationBall.position = target;
        }

        player.movingControl.MoveTo(target);
        this.player.movingControl.LookAt(this.player.ball.transform);
    }


    public override bool CheckCondition()
    {
        if (this.player.curUserInput)
        {
            return false;
        }

        if (this.player.team.actionState != StateDictionary.TeamActionState.OFFENSE)
        {
            return false;
        }

        // During their own team's throw-in, every player except the one closest to the ball roams.
        if (this.player.teamID == StateDictionary.TeamID.NORTH_TEAM)
        {
            if (this.player.ball.state == StateDictionary.BallState.THROW_IN_NORTH &&
                this.player.team.closestToTheBall != this.player)
            {
                return true;
            }
        }
        else if(this.player.teamID == StateDictionary.TeamID.SOUTH_TEAM)
        {
            if (this.player.ball.state == StateDictionary.BallState.THROW_IN_SOUTH &&
                this.player.team.closestToTheBall != this.player)
            {
                return true;
            }
        }


        // Offense was already required above, so this case reduces to not holding the ball.
        if (this.player.team.actionState == StateDictionary.TeamActionState.OFFENSE &&
            !this.player.havingBall)
        {
            return true;
        }

        return false;
    }

    public override void StopState()
    {

    }


    public override void ActionState()
    {

    }
}
