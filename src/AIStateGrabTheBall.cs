/*
 * Hands possession to a player who touches the ball or, on a throw-in, stands next to it with the
 * ball low enough. The ball state is changed inside CheckCondition through HaveBall. The state
 * moves on to startOffense in its first Update, and on a user team ActionState moves user control
 * to the grabber.
 */
using UnityEngine;

// 1. if player is closest to the ball or receiver and player's hands touch the ball(for smash case...), 
// 2. change the ball state to belong_to
// 3. do action in next update
public class AIStateGrabTheBall : AIState
{
    /// <summary>
    /// State entered on the next Update after a grab.
    /// </summary>
    public AIState startOffense;
    public override void InitState()
    {
        stateEnum = StateDictionary.AIState.AISTATE_GRABTHEBALL;
    }

    public override bool Check_CanUserInputAction(UIEventEnum_Action action)
    {
        return false;
    }

    void Update()
    {
        ChangeTo(startOffense);
    }

    public override bool CheckCondition()
    {
        // Own-team throw-in: the grabber must be within 0.7 m on the ground, the ball at most 1 m
        // up, and the ball's action player null or this player. An opponent's throw-in is never
        // grabbed.
        if (player.ball.state == StateDictionary.BallState.THROW_IN_NORTH)
        {
            if (player.teamID == StateDictionary.TeamID.NORTH_TEAM &&
                player.groundDistanceFromBall < AIStateChaseTheBall.jumpMaxDistanceFromBall &&
                player.ball.transform.position.y <= 1.0f &&
                (player.ball.actionPlayer == null || player.ball.actionPlayer == player))
            {
                HaveBall();

                return true;
            }

            return false;
        }

        if (player.ball.state == StateDictionary.BallState.THROW_IN_SOUTH)
        {
            if (player.teamID == StateDictionary.TeamID.SOUTH_TEAM &&
                player.groundDistanceFromBall < AIStateChaseTheBall.jumpMaxDistanceFromBall &&
                player.ball.transform.position.y <= 1.0f &&
                (player.ball.actionPlayer == null || player.ball.actionPlayer == player))
            {
                HaveBall();

                return true;
            }

            return false;
        }

        if (player.ball.state == StateDictionary.BallState.JUMP_BALL)
        {
            return false;
        }

        // A non-receiver needs at least 0.1 s of watching the ball.
        if (player.ballWatchingTime < 0.1f && !player.amIreceiver)
        {
            return false;
        }

        // A non-receiver facing away from the ball (dot of at most 0.1) can still take it by
        // touching it, whatever the ball state past the checks above.
        if (Vector3.Dot(player.transform.forward, player.ballDirection) <= 0.1f && !player.amIreceiver)
        {
            if ((player.rightHandTouchingBall || player.leftHandTouchingBall) &&
                (player.ball.actionPlayer == null || player.ball.actionPlayer == player))
            {
                HaveBall();

                return true;
            }

            return false;
        }

        // A player facing the ball takes it by touch only when the ball is free, shot or passed.
        if (player.ball.state == StateDictionary.BallState.FREE ||
            player.ball.state == StateDictionary.BallState.SHOOTING_BALL ||
            player.ball.state == StateDictionary.BallState.PASS ||
            player.ball.state == StateDictionary.BallState.BOUNDPASS)
        {
            { // for smash
                if (player.rightHandTouchingBall || player.leftHandTouchingBall)
                {
                    if (player.ball.actionPlayer == null || player.ball.actionPlayer == player)
                    {
                        HaveBall();

                        return true;
                    }
                }
            }
        }

        return false;
    }

    public override void StopState()
    {
        // Drops the hand weights raised by AIStateChaseTheBall while reaching.
        player.animationControl.leftHandWeight = 0f;
        player.animationControl.rightHandWeight = 0f;
    }

    void HaveBall()
    {
        BasketBall ball = player.ball;

        // A throw-in grab gives a one-player team the ball at once. With teammates the ball
        // becomes OUT_OF_PLAY, which AIStateDribble handles as the throw-in phase.
        if (ball.state == StateDictionary.BallState.THROW_IN_NORTH ||
            ball.state == StateDictionary.BallState.THROW_IN_SOUTH)
        {
            if (player.team.activePlyerCntInHierarchy == 1)
            {
                if (player.teamID == StateDictionary.TeamID.NORTH_TEAM)
                {
                    ball.state = StateDictionary.BallState.BELONG_TO_NORTH;
                }
                else if (player.teamID == StateDictionary.TeamID.SOUTH_TEAM)
                {
                    ball.state = StateDictionary.BallState.BELONG_TO_SOUTH;
                }

            }
            else
            {
                ball.state = StateDictionary.BallState.OUT_OF_PLAY;
            }
        }
        else // dribble, re-bound, ball action players
        {
            if (player.teamID == StateDictionary.TeamID.NORTH_TEAM)
            {
                ball.state = StateDictionary.BallState.BELONG_TO_NORTH;
            }
            else if (player.teamID == StateDictionary.TeamID.SOUTH_TEAM)
            {
                ball.state = StateDictionary.BallState.BELONG_TO_SOUTH;
            }
        }

        player.havingBallBonus = 3f;
        ball.Invoke_ClearActionPlayer();
        // Gravity is re-enabled on the ball's Rigidbody before the ball is moved to the default
        // bone and the team records the new carrier.
        ball.GetComponent<Rigidbody>().useGravity = true;

        player.animationControl.Set_BallToDefaultBone();
        player.team.HaveBall(player);
    }

    public override void ActionState()
    {
        if (player.team.isUserTeam)
        {
            player.team.Change_UserInput(player);
        }
    }
}
