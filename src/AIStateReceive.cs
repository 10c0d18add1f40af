/*
 * Moves a player who is receiving a pass and catches the ball. On entry, ActionState records the
 * ball's horizontal speed (at least 10), turns the player toward the ball and raises both hand
 * weights. Each physics step, FixedUpdate steers the ball's horizontal velocity at the right hand
 * until it is close enough. It then freezes the ball, plays the receive animation and gives the
 * player the ball through HaveBall. When that animation ends, Callback_FinishAnimation switches to
 * dribbling if the player holds the ball, otherwise to chasing it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AIStateReceive : AIState
{
    /// <summary>
    /// Set once the catch fires; it stops both the ball steering and a second catch until
    /// ActionState or StopState clears it.
    /// </summary>
    public bool isGrabAnimation;

    /// <summary>
    /// Horizontal ball speed captured in ActionState; used as the steering speed and as the divisor
    /// in the catch test.
    /// </summary>
    private float ballSpeed;

    public AIStateReceive()
        : base()
    {
    }

    public override void InitState()
    {
        this.stateEnum = StateDictionary.AIState.AISTATE_RECEIVE;
    }

    public override bool Check_CanUserInputAction(UIEventEnum_Action action)
    {
        return false;
    }

    public override bool CheckCondition()
    {
        return false;
    }

    void FixedUpdate()
    {
        // If the ball is already kinematic, this stays 0, so the catch test below fires on the
        // first step.
        float ballDistance = 0.0f;
        if (!this.player.ball.GetComponent<Rigidbody>().isKinematic && !this.isGrabAnimation)
        {
            // Flattened vector from ball to hand; its magnitude is the horizontal distance still
            // to cover.
            Vector3 ballPos = this.player.rightHand.transform.position - this.player.ball.transform.position;
            ballPos.y = 0.0f;
            ballDistance = ballPos.magnitude;

            ballPos.Normalize();
            ballPos *= this.ballSpeed;
            // Only the horizontal motion is redirected; the ball keeps its own vertical velocity,
            // so gravity still shapes its arc.
            ballPos.y = this.player.ball.GetComponent<Rigidbody>().velocity.y;

            this.player.ball.GetComponent<Rigidbody>().velocity = ballPos;

            if (this.player.movingControl.haveDestination)
            {
                this.Check_MoveStop();
            }
        }

        //distance enough
        if (!this.isGrabAnimation)
        {
            // Catch when the ball is under 0.07 s away at ballSpeed, or within 0.3 units. Example:
            // ballSpeed 10 and distance 0.6 gives 0.06, which triggers the catch.
            if (ballDistance / this.ballSpeed < 0.07f || ballDistance <= 0.3f)
            {
                this.player.animationControl.Play_Receive();
                this.isGrabAnimation = true;

                if (!this.player.ball.GetComponent<Rigidbody>().isKinematic)
                    this.player.ball.GetComponent<Rigidbody>().velocity = Vector3.zero;

                // Kinematic takes the ball out of physics so it can follow the hand bone. Zero
                // hand weights let the receive animation drive the arms.
                this.player.ball.GetComponent<Rigidbody>().isKinematic = true;
                this.player.animationControl.rightHandWeight = 0.0f;
                this.player.animationControl.leftHandWeight = 0.0f;
                this.HaveBall();
            }
        }
    }

    public override void Callback_PlayIdleAnimation()
    {
        this.player.animationControl.CrossFade_StateName(StateDictionary.PlayerAnimationState.Idle, 0.1f, true);
    }

    public override void Callback_PlayRunAnimation()
    {
        this.player.animationControl.CrossFade_StateName(StateDictionary.PlayerAnimationState.Run, 0.1f, true);
    }

    public override void Callback_FinishAnimation(StateDictionary.PlayerAnimationState state)
    {
        // Only the lift-up and receive animations end this state; other finished animations are
        // ignored here.
        if (state == StateDictionary.PlayerAnimationState.LiftUpBall ||
            state == StateDictionary.PlayerAnimationState.Receive)
        {
            this.player.animationControl.Play_Layer1None();
            if (this.player.havingBall)
            {
                // For the user's team, control passes to this player before the team records
                // possession.
                if (this.player.team.isUserTeam)
                {
                    this.player.team.Change_UserInput(this.player);
                }
                this.player.team.HaveBall(this.player);
                this.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_DRIBBLE, false);
            }
            else
            {
                this.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_CHASETHEBALL, false);
            }
        }
    }

    void HaveBall()
    {
        BasketBall ball = this.player.ball;

        // A caught throw-in sets the ball OUT_OF_PLAY instead of giving it to a team. Other team
        // IDs leave the ball state unchanged.
        if (ball.state == StateDictionary.BallState.THROW_IN_NORTH ||
            ball.state == StateDictionary.BallState.THROW_IN_SOUTH)
        {
            ball.state = StateDictionary.BallState.OUT_OF_PLAY;
        }
        else if (this.player.teamID == StateDictionary.TeamID.NORTH_TEAM)
        {
            ball.state = StateDictionary.BallState.BELONG_TO_NORTH;
        }
        else if (this.player.teamID == StateDictionary.TeamID.SOUTH_TEAM)
        {
            ball.state = StateDictionary.BallState.BELONG_TO_SOUTH;
        }

        this.player.havingBallBonus = 3.0f;
        ball.Invoke_ClearActionPlayer();
        ball.GetComponent<Rigidbody>().useGravity = true;
        this.player.animationControl.Set_BallToDefaultBone();
        this.player.havingBall = true;

        Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Receive);
    }

    public override void StopState()
    {
        this.isGrabAnimation = false;
        this.ballSpeed = 0.0f;
        this.player.animationControl.rightHandWeight = 0.0f;
        this.player.animationControl.leftHandWeight = 0.0f;
        this.player.amIreceiver = false;
        this.player.passTarget = Vector3.zero;

        this.player.animationControl.Play_Layer1None();
    }

    public override void ActionState()
    {
        this.isGrabAnimation = false;

        Vector3 ballVelocity = this.player.ball.GetComponent<Rigidbody>().velocity;
        ballVelocity.y = 0.0f;
        // Horizontal speed only; for example, velocity (6, 3, 8) gives 10.
        this.ballSpeed = ballVelocity.magnitude;

        // The floor of 10 keeps slow or stopped balls moving toward the hand and keeps the
        // catch-test divisor non-zero.
        if (this.ballSpeed < 10.0f)
            this.ballSpeed = 10.0f;

        this.Check_MoveStop();
        this.player.movingControl.LookAt(this.player.ball.transform);

        this.player.animationControl.rightHandWeight = 1.0f;
        this.player.animationControl.leftHandWeight = 1.0f;
    }

    /// <summary>
    /// Clears the player's movement unless they are heading roughly toward the enemy goal. Both
    /// directions are flattened and normalized, and a dot product under 0.2 stops them. A standing
    /// player normalizes to zero, gives a dot of 0 and is also stopped.
    /// </summary>
    private void Check_MoveStop()
    {
        Vector3 playerPos = this.player.transform.position;
        Vector3 goal = this.player.team.enemyGoal.position;

        Vector3 toGoal = goal - playerPos;
                    toGoal.y = 0.0f;
                    toGoal.Normalize();

        Vector3 moveDir = this.player.velocity;
                moveDir.y = 0.0f;
                moveDir.Normalize();

        float dot = Vector3.Dot(moveDir, toGoal);
        if (dot < 0.20f)
        {
            this.player.movingControl.AllClear();
        }
    }


    /// <summary>
    /// Clamps x between leftTop.x and rightBottom.x and raises z to at least rightBottom.z. The y
    /// value is zeroed only when a clamp applies.
    /// </summary>
    private Vector3 TrimDestination(Vector3 destination)
    {
        if (destination.x < this.player.zoneSystem.leftTop.position.x)
        {
            destination.x = this.player.zoneSystem.leftTop.position.x;
            destination.y = 0.0f;
        }
        else if (this.player.zoneSystem.rightBottom.position.x < destination.x)
        {
            destination.x = this.player.zoneSystem.rightBottom.position.x;
            destination.y = 0.0f;
        }

        if (destination.z < this.player.zoneSystem.rightBottom.position.z)
        {
            destination.z = this.player.zoneSystem.rightBottom.position.z;
            destination.y = 0.0f;
        }
        else if (this.player.zoneSystem.leftTop.position.z - 2.0f < destination.z)
        {
            destination.z = this.player.zoneSystem.leftTop.position.z;
            destination.y = 0.0f;
        }

        return destination;
    }
}
