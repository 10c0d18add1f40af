/*
 * Moves a player toward a loose or incoming ball, decides when to reach for it, and lets AI
 * players pause at random before chasing a rebound. FixedUpdate runs on each physics step. A
 * user-controlled player is moved only onto its own team's throw-in ball. The receiver, or any
 * other player whose ball is not at catchable jump height, runs ChaseTheBall. ChaseTheBall
 * predicts contact with GetReachingTheBallTime and starts a grab through BallGrabAction, whose
 * ballGrabState holds back the run and idle animations until Callback_FinishAnimation clears it.
 * The three timer fields are shared by Enable_CheckIgnoreReboundMove and CheckIgnoreReboundMove,
 * and ActionState and StopState reset them together with the grab state.
 */
using UnityEngine;

public class AIStateChaseTheBall : AIState
{
	/// <summary>
	/// Ground radius within which a ball at jump height is left alone instead of chased. It also
	/// scales the hand-raise threshold in LateUpdate and is the throw-in reach used by
	/// AIStateGrabTheBall.
	/// </summary>
	public const float jumpMaxDistanceFromBall = 0.7f;
	/// <summary>
	/// With jumpMaxHeight, bounds the world heights in metres at which a ball within
	/// jumpMaxDistanceFromBall counts as at jump height and is not chased.
	/// </summary>
	public const float jumpMinHeight = 2.2f;
	public const float jumpMaxHeight = 5.5f;

	/// <summary>
	/// NONE until BallGrabAction starts a grab; any other value blocks further grabs and the run
	/// and idle cross-fades. This class clears AIR_CATCH only in ActionState and StopState, while
	/// LIFT_UP and DIRECT_RECEIVE also clear when their animation finishes.
	/// </summary>
	public StateDictionary.BallGrabState ballGrabState;

    /// <summary>
    /// Realtime of the last probability roll; a new roll waits until 2 seconds after it.
    /// </summary>
    private float prevCheckIgnoreTime = 0f;
    /// <summary>
    /// Start and length of the current pause in rebound chasing; both at 0 means no pause, so the
    /// elapsed-time test passes at once.
    /// </summary>
    private float startIgnoreReboundMoveTime = 0f;
    private float ignoreReboundMoveTime = 0f;

    public override void InitState()
	{
		stateEnum = StateDictionary.AIState.AISTATE_CHASETHEBALL;
    }

	public override bool Check_CanUserInputAction(UIEventEnum_Action action)
	{
        // Blocks user input only in the case where FixedUpdate itself walks the user's player onto
        // its own team's throw-in ball, so the two do not compete over movement.
        if(player.team.closestToTheBall == player)
        {
            if (player.teamID == StateDictionary.TeamID.NORTH_TEAM && player.ball.state == StateDictionary.BallState.THROW_IN_NORTH)
            {
                return false;
            }
            else if (player.teamID == StateDictionary.TeamID.SOUTH_TEAM && player.ball.state == StateDictionary.BallState.THROW_IN_SOUTH)
            {
                return false;
            }
        }

		return true;
	}

    void LateUpdate()
    {
        // Raises both hand weights for the receiver once the ball is close for its approach speed.
        // The threshold is the ball's ground velocity against ballDirection times 0.7: with a unit
        // ballDirection, a ball closing at 5 m/s gives 3.5 m. A ball moving along ballDirection
        // gives a negative threshold that no distance falls under.
        if(player.amIreceiver)
        {
            float facingHeadRatio = -Vector3.Dot(player.ball.groundVelocity, player.ballDirection) * jumpMaxDistanceFromBall;
            if (player.distanceFromBall < facingHeadRatio)
            {
                Vector3 v = player.ball.groundPosition - player.transform.position;
                if (Vector3.Dot(v, player.transform.right) > 0f)
                {
                    player.animationControl.rightHandWeight = 1f;
                    player.animationControl.leftHandWeight = 1f;
                }
                else
                {
                    player.animationControl.rightHandWeight = 1f;
                    player.animationControl.leftHandWeight = 1f;
                }
            }
        }
    }

    void FixedUpdate()
    {
        // Returns early when CheckChildren reports true, so no chase movement is issued on that
        // step.
        if(CheckChildren())
        {
            return;
        }

        // A user-controlled player gets no AI movement, except that the team's closest player is
        // walked to its own throw-in ball.
        if (player.curUserInput)
        {
            if(player.team.closestToTheBall == player)
            {
                if (player.teamID == StateDictionary.TeamID.NORTH_TEAM && player.ball.state == StateDictionary.BallState.THROW_IN_NORTH)
                {
                    player.movingControl.MoveTo(player.ball.transform.position);
                }
                else if (player.teamID == StateDictionary.TeamID.SOUTH_TEAM && player.ball.state == StateDictionary.BallState.THROW_IN_SOUTH)
                {
                    player.movingControl.MoveTo(player.ball.transform.position);
                }
            }
            return;
        }

        // The receiver always chases; other players go by the ball state.
        if (player.amIreceiver)
        {
            ChaseTheBall();
        }
        else
        {
            switch (player.ball.state)
            {
                // No movement during a jump ball.
                case StateDictionary.BallState.JUMP_BALL:
                    break;
                case StateDictionary.BallState.SHOOTING_BALL:
                    {
                        // Skips the chase while a rising shot is within reach at jump height:
                        // watched for over 0.3 s, less than 0.7 m away on the ground, and between
                        // 2.2 and 5.5 m up. Any other shot is chased.
                        if ((player.ballWatchingTime > 0.3f || player.amIreceiver) &&
                            player.groundDistanceFromBall < jumpMaxDistanceFromBall &&
                            player.ball.transform.position.y > jumpMinHeight &&
                            player.ball.transform.position.y < jumpMaxHeight &&
                            player.ball.GetComponent<Rigidbody>().velocity.y > 0f)
                        {
                        }
                        else
                        {
                            ChaseTheBall();
                        }
                    }
                    break;
                default:
                    {
                        // Same window as for a shot, but the ball does not need to be rising.
                        if ((player.ballWatchingTime > 0.3f || player.amIreceiver) &&
                            player.groundDistanceFromBall < jumpMaxDistanceFromBall &&
                            player.ball.transform.position.y > jumpMinHeight &&
                            player.ball.transform.position.y < jumpMaxHeight)
                        {
                        }
                        else
                        {
                            ChaseTheBall();
                        }
                    }
                    break;
            }
        }
    }

    public override void Callback_PlayRunAnimation()
    {
        // Run and idle cross-fades are held back while a grab animation plays, so they cannot cut
        // it short.
        if (ballGrabState == StateDictionary.BallGrabState.NONE)
        {
            player.animationControl.CrossFade_StateName(StateDictionary.PlayerAnimationState.Run, 0.2f, true);
        }
    }

    public override void Callback_PlayIdleAnimation()
    {
        if(ballGrabState == StateDictionary.BallGrabState.NONE)
        {
            player.animationControl.CrossFade_StateName(StateDictionary.PlayerAnimationState.Idle, 0.1f, true);
        }
    }

    void ChaseTheBall()
    {
        BasketBall ball = player.ball;
        // Keeps facing the ball whether or not the player moves this step.
        player.movingControl.LookAt(ball.transform);

        // Leaves the player in place when the ball is within reach at jump height, the same test
        // FixedUpdate uses but without the watching-time part.
        if (player.groundDistanceFromBall < jumpMaxDistanceFromBall &&
            ball.transform.position.y > jumpMinHeight &&
           ball.transform.position.y < jumpMaxHeight)
        {
        }
        else
        {
            // Reaching out needs 0.5 s of watching unless the player is the receiver. A grab
            // starts when contact is predicted within 0.3 s or the ball is already under 1 m away;
            // otherwise the hand weights drop to 0. For example, a ball 3 m ahead closing at 2 m/s
            // predicts contact at t = 1, so no grab starts yet.
            if(player.ballWatchingTime > 0.5f || player.amIreceiver)
            {
                float t = GetReachingTheBallTime();
                if ((t >= 0f && t < 0.3f) || player.distanceFromBall < 1f)
                {                    
                    BallGrabAction(t);
                }
                else
                {
                    player.animationControl.leftHandWeight = 0f;
                    player.animationControl.rightHandWeight = 0f;
                }
            }

            // A high ball (above 2 m) or one farther than 1.5 m is run to where it will land if
            // that spot is on the field, through the rebound-pause logic. Otherwise, and always
            // for a low ball nearby, the player runs at the ball's current position.
            if (ball.transform.position.y > 2f || player.distanceFromBall > 1.5f)
            {
                if (player.zoneSystem.IsOnField(ball.landingPosition))
                {
                    Enable_CheckIgnoreReboundMove();
                }
                else
                {
                    player.movingControl.MoveTo(ball.transform.position);
                }
            }
            else
            {
                player.movingControl.MoveTo(ball.transform.position);
            }
        }
    }

    void Enable_CheckIgnoreReboundMove()
    {
        // Nothing is issued during a pause, so the Stop from CheckIgnoreReboundMove holds for the
        // whole random duration.
        if (Time.realtimeSinceStartup - startIgnoreReboundMoveTime <= ignoreReboundMoveTime)
        {
            return;
        }

        // Within 2 s of the last roll, or on a throw-in ball, the player heads for the landing
        // spot without rolling again. If a pause was shorter than 2 s, the player moves as soon as
        // it ends; after a longer pause it goes straight to a new roll. realtimeSinceStartup is
        // unaffected by Time.timeScale.
        if (Time.realtimeSinceStartup - prevCheckIgnoreTime <= 2f ||
            player.ball.state == StateDictionary.BallState.THROW_IN_NORTH ||
            player.ball.state == StateDictionary.BallState.THROW_IN_SOUTH)
        {
            player.movingControl.MoveTo(player.ball.landingPosition);
        }
        else
        {
            CheckIgnoreReboundMove();
        }
    }

    void CheckIgnoreReboundMove()
    {
        prevCheckIgnoreTime = Time.realtimeSinceStartup;
        // prob is uniform between 0.1 and 100, so reboundIgnoreProbability acts as a percentage: a
        // value of 25 pauses about one roll in four. A pause stops the player for a random time
        // between reboundIgnoreTimeMin and reboundIgnoreTimeMax.
        float prob = Random.Range(0.1f, 100f);
        if (prob <= player.aiDifficultData.reboundIgnoreProbability)
        {
            startIgnoreReboundMoveTime = Time.realtimeSinceStartup;
            ignoreReboundMoveTime = Random.Range(player.aiDifficultData.reboundIgnoreTimeMin, player.aiDifficultData.reboundIgnoreTimeMax);
            player.movingControl.Stop();
        }
        else
        {
            // Zeroing the pause lets the next call pass the pause test at once.
            startIgnoreReboundMoveTime = 0f;
            ignoreReboundMoveTime = 0f;
            player.movingControl.MoveTo(player.ball.landingPosition);
        }
    }

    /// <summary>
    /// Solves |dp + dv*t| = 1 for the time t at which the ball comes within 1 metre of a point 1.2
    /// metres above the player's feet, with both bodies moving at constant velocity. The smallest t
    /// that is not negative is preferred; -1 means no contact, as for a ball moving with the player
    /// (a dv of zero).
    /// </summary>
    public float GetReachingTheBallTime()
    {
        float a, b, c, d;
        Vector3 dv = player.ball.GetComponent<Rigidbody>().velocity - player.velocity;
        Vector3 dp = player.ball.transform.position - (player.transform.position + Vector3.up * 1.2f);
        a = dv.sqrMagnitude;
        b = Vector3.Dot(dp, dv);
        c = dp.sqrMagnitude;
        if (a == 0f)
        {
            return -1;
        }
        // The quarter-discriminant of a*t^2 + 2b*t + (c - 1) = 0.
        d = b * b - a * (c - 1);
        // Example: the ball is 3 m straight ahead at chest height and closing at 2 m/s. Then a =
        // 4, b = -6, c = 9, d = 36 - 4*8 = 4, and the roots are (6 + 2)/4 = 2 and (6 - 2)/4 = 1.
        // The root 1 s is returned, when the gap is exactly 1 m.
        if (d >= 0)
        {
            float t1 = (-b + Mathf.Sqrt(d)) / a;
            float t2 = (-b - Mathf.Sqrt(d)) / a;
            // The smaller root is the entry time and is returned when it is not negative.
            // Otherwise the larger root comes back: if it is positive the ball is within 1 m now
            // and this is the exit time, and if it is negative the contact window has already
            // passed.
            if (t1 < t2)
            {
                if (t1 >= 0)
                {
                    return t1;
                }
                else
                {
                    return t2;
                }
            }
            else
            {
                if (t2 >= 0)
                {
                    return t2;
                }
                else
                {
                    return t1;
                }
            }
        }
        else
        {
            // With no real root, t is the time of closest approach and p1 is the gap at that time;
            // t is returned only if that gap is under 1 m.
            float t = -b / a;
            float p1 = Mathf.Sqrt(a * t * t + 2 * b * t + c);
            if (t >= 0 && p1 < 1f)
            {
                return t;
            }
            else
            {
                return -1;
            }
        }
    }

    private void BallGrabAction(float t)
    {
        // A grab already under way is not restarted.
        if (ballGrabState != StateDictionary.BallGrabState.NONE)
        {
            return;
        }

        player.animationControl.leftHandWeight = 1f;
        player.animationControl.rightHandWeight = 1f;
        
        // The predicted height ignores gravity over t; with no contact time (-1) it is the height
        // now. Above 2 metres gives an air catch, below 0.55 metres a lift from the floor, and
        // anything between a direct receive. Floor and direct grabs also need the ball to have no
        // action player yet, which stops two players claiming it.
        float absBallPosY = Mathf.Abs(player.ball.transform.position.y + player.ball.GetComponent<Rigidbody>().velocity.y * (t > 0f ? t : 0f));
        
        // For example, a ball at 1.5 m rising at 2 m/s with t = 0.2 is predicted at 1.9 m and
        // becomes a direct receive.
        if (absBallPosY > 2.0f)
        {
            ballGrabState = StateDictionary.BallGrabState.AIR_CATCH;
        }
        else if(absBallPosY < 0.55f && player.ball.actionPlayer == null)
        {
            ballGrabState = StateDictionary.BallGrabState.LIFT_UP;
            // Marking this player as the ball's action player matters because AIStateGrabTheBall
            // grants possession only when that field is null or the grabbing player.
            player.ball.Set_LiftActionPlayer(player);
            player.animationControl.CrossFade_StateName(StateDictionary.PlayerAnimationState.LiftUpBall, 0.1f, false);
        }
        else if(player.ball.actionPlayer == null)
		{
            ballGrabState = StateDictionary.BallGrabState.DIRECT_RECEIVE;
            player.ball.Set_ActionPlayer(player);
            player.animationControl.CrossFade_StateName(StateDictionary.PlayerAnimationState.Receive, 0.1f, false);
        }
        else
        {
            // Another player already holds the ball action, so the hands come back down and the
            // grab state stays NONE, which allows a retry on a later step.
            player.animationControl.leftHandWeight = 0f;
            player.animationControl.rightHandWeight = 0f;
        }
    }

    public override void Callback_FinishAnimation(StateDictionary.PlayerAnimationState state)
    {
        if(state == StateDictionary.PlayerAnimationState.LiftUpBall || state == StateDictionary.PlayerAnimationState.Receive)
        {
            ballGrabState = StateDictionary.BallGrabState.NONE;
        }
    }

    public override bool CheckCondition()
	{
        // Throw-ins are decided first: the opponents' throw-in always rejects, and the own
        // throw-in accepts the team's closest player. Other players on the own throw-in fall
        // through and are accepted only as receiver.
        if (player.teamID == StateDictionary.TeamID.NORTH_TEAM)
        {
            if (player.ball.state == StateDictionary.BallState.THROW_IN_SOUTH)
            {
                return false;
            }
            else if (player.ball.state == StateDictionary.BallState.THROW_IN_NORTH)
            {
                if (player.team.closestToTheBall == player)
                {
                    return true;
                }
            }
        }
        else if (player.teamID == StateDictionary.TeamID.SOUTH_TEAM)
        {
            if (player.ball.state == StateDictionary.BallState.THROW_IN_NORTH)
            {
                return false;
            }
            else if (player.ball.state == StateDictionary.BallState.THROW_IN_SOUTH)
            {
                if (player.team.closestToTheBall == player)
                {
                    return true;
                }
            }
        }

        // An out-of-play ball is never chased.
        if (player.ball.state == StateDictionary.BallState.OUT_OF_PLAY)
        {
            return false;
        }

        if (player.amIreceiver)
        {
            return true;
        }

        // While any active teammate is the receiver, nobody else chases; this player's own
        // receiver case has already returned true above.
        for (int i = 0; i < player.team.player.Length; ++i)
        {
            if (player.team.player[i].gameObject.activeInHierarchy == false)
                continue;

            if (player.team.player[i].amIreceiver)
            {
                return false;
            }
        }

        // A free or jump ball is chased by the team's closest player to the ball, the one closest
        // to its landing spot, or a user-controlled player. Any other ball state is left alone.
        if (player.ball.state == StateDictionary.BallState.FREE ||
			player.ball.state == StateDictionary.BallState.JUMP_BALL)
		{
            if (player.team.closestToTheBall == player || player.team.closestToTheBallLandingPosition == player || player.amIreceiver)
            {
                return true;
            }

            if (player.curUserInput)
            {
                return true;
            }

            return false;
        }

        return false;	
	}

	public override void StopState()
	{
        // Resets everything ActionState sets, and also clears the receiver flag, the chase and the
        // look target so the next state starts without them.
        prevCheckIgnoreTime = 0f;
        startIgnoreReboundMoveTime = 0f;
        ignoreReboundMoveTime = 0f;
        ballGrabState = StateDictionary.BallGrabState.NONE;
        player.animationControl.leftHandWeight = 0f;
		player.animationControl.rightHandWeight = 0f;
        player.movingControl.ClearChase();
        player.amIreceiver = false;
        player.movingControl.LookAt(null);
	}

    public override void ActionState()
    {
        prevCheckIgnoreTime = 0f;
        startIgnoreReboundMoveTime = 0f;
        ignoreReboundMoveTime = 0f;
        ballGrabState = StateDictionary.BallGrabState.NONE;
        // A receiver entering the state drops its current movement and chase, so the moves from
        // ChaseTheBall start fresh.
        if (player.amIreceiver)
        {
            player.movingControl.Stop();
            player.movingControl.ClearChase();
        }
    }
}
