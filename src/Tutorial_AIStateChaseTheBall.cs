/*
 * Moves an AI player toward the ball and times a grab. FixedUpdate first lets a child state take
 * over, then stops while the user controls the player, and otherwise chases. A non-receiver that
 * has watched the ball over 0.3 s skips the chase while the ball is within 0.7 and between 2.2 and
 * 5.5 high, and for a shot only while it rises. GetReachingTheBallTime predicts contact, and
 * BallGrabAction picks the grab from the predicted height. ChangeTo uses CheckCondition,
 * ActionState and StopState as entry test, setup and teardown.
 */
using UnityEngine;

public class Tutorial_AIStateChaseTheBall : Tutorial_AIState
{
    /// <summary>
    /// While this is not NONE, BallGrabAction refuses a new grab and the run and idle callbacks
    /// skip their crossfades.
    /// </summary>
    public StateDictionary.BallGrabState ballGrabState;

    public const float jumpMaxDistanceFromBall = 0.7f;
    public const float jumpMinHeight = 2.20f;
    public const float jumpMaxHeight = 5.5f;

    private float prevCheckIgnoreTime;

    private float startIgnoreReboundMoveTime;
    private float ignoreReboundMoveTime;

    public override void InitState()
    {
        stateEnum = StateDictionary.AIState.AISTATE_CHASETHEBALL;
    }

    public override bool Check_CanUserInputAction(UIEventEnum_Action action) {
		return true;
	}

    void LateUpdate()
    {
        if (player.amIreceiver)
        {
        }
    }

    void FixedUpdate()
	{
		// Child transitions are tested before the user-input check, so a child can take over even
		// under user control.
		if(CheckChildren()) {
			return;
		}
		if(player.curUserInput) {
			return;
		}
        if (player.amIreceiver)
        {
            ChaseTheBall();
        }
        else
        {
            StateDictionary.BallState ball_State = player.ball.state;
            switch(ball_State) {
                case StateDictionary.BallState.SHOOTING_BALL: {
                    if((player.ballWatchingTime > 0.3f || player.amIreceiver)
                        && ((player.groundDistanceFromBall < jumpMaxDistanceFromBall && (player.ball.transform.position.y > jumpMinHeight && player.ball.transform.position.y < jumpMaxHeight && player.ball.GetComponent<Rigidbody>().velocity.y > 0)))) {
                        
                    } else {
                        
                        ChaseTheBall();
                        
                    }
                    break;
                }
                default: {
                    if((player.ballWatchingTime > 0.3f || player.amIreceiver)
                        && ((player.groundDistanceFromBall < jumpMaxDistanceFromBall && (player.ball.transform.position.y > jumpMinHeight && player.ball.transform.position.y < jumpMaxHeight)))) {
                        
                        
                    } else {
                        
                        ChaseTheBall();
                        
                    }
                    break;
                }
            }
        }
			
	}

    public override void Callback_PlayRunAnimation() {
        if(ballGrabState == StateDictionary.BallGrabState.NONE) {
            player.animationControl_Tutorial.CrossFade_StateName(StateDictionary.PlayerAnimationState.Run, 0.2f, true);
        }
    }

    public override void Callback_PlayIdleAnimation() {
        if(ballGrabState == StateDictionary.BallGrabState.NONE) {
            player.animationControl_Tutorial.CrossFade_StateName(StateDictionary.PlayerAnimationState.Idle, 0.1f, true);
        }
    }
	
	// player 객체가 볼을 추적하는 코드
	private void ChaseTheBall()
	{
		BasketBall_Tutorial ball = player.ball;
		if(player.movingControl_Tutorial != null) {
			player.movingControl_Tutorial.LookAt(ball.transform);
		}

        // Inside the jump zone the player only keeps facing the ball and does not move toward it.
        if ((player.groundDistanceFromBall < jumpMaxDistanceFromBall && (ball.transform.position.y > jumpMinHeight && ball.transform.position.y < jumpMaxHeight)))
        {
            
        }
        else
        {
            if (player.ballWatchingTime > 0.5f || player.amIreceiver)
            {
                float t = GetReachingTheBallTime();
                // The grab window is contact within 0.3 s or a ball already nearer than 1. Outside
                // that window both hand weights drop to 0.
                if ((t >= 0 && t < 0.3f) || player.distanceFromBall < 1f)
                {
                    BallGrabAction(t);
                }
                else
                {
                    player.animationControl_Tutorial.leftHandWeight = 0;
                    player.animationControl_Tutorial.rightHandWeight = 0;
                }
            }

            if (player.movingControl_Tutorial != null) {
                player.movingControl_Tutorial.MoveTo(ball.transform.position);
            }
        }
	}
	
	// 공에 도달하기까지 걸리는 시간을 계산하는 메소드
	public float GetReachingTheBallTime() {
		
		Vector3 ballVel = player.ball.GetComponent<Rigidbody>().velocity;
		// Positions are taken relative to a point 1.2 above the player's origin.
		Vector3 relativePos = player.ball.transform.position - (player.transform.position + Vector3.up * 1.2f);
		Vector3 relativeVel = ballVel - player.velocity; //ballVel - playerVel 인데 이게 최종 벨로시티(공기저항같은 변수 무시)
		
		// a is zero when both bodies move with identical velocity: the gap never changes, so no
		// contact is predicted (-1) rather than dividing by a below.
		float a = relativeVel.sqrMagnitude;
		if (a == 0f)
			return -1;
		float b = Vector3.Dot(relativePos, relativeVel);
		float c = relativePos.sqrMagnitude;
		
		// 판별식 of a*t^2 + 2b*t + (c - 1) = 0: the ball 1 unit from the hands
		float d = b*b - a*(c - 1);
		
		// 판별식이 0 이상이면 해가 존재
		if (d >= 0) {
			// Because a is positive and the root is never negative, t1 >= t2, so the earlier root
			// t2 is returned when it is not negative. For example, relative position (2,0,0) and
			// velocity (-4,0,0) give a 16, b -8, c 4 and d 16, so t1 0.75, t2 0.25, and the result
			// is 0.25.
			float t1 = (-b + Mathf.Sqrt(d)) / a;
			float t2 = (-b - Mathf.Sqrt(d)) / a;
			
			if(t1 < t2) {
				if(t1 >= 0)
					return t1;
				return t2;
			} else  {
				if(t2 >= 0) 
					return t2;
				return t1;
			}
		}
		
		// With no real root, the time of closest approach -b/a is used, and the distance there
		// comes from expanding the squared length of relativePos + relativeVel·t. That time is
		// returned only if it lies ahead and the distance is under 1.
		float t = -b / a;
		float dist = Mathf.Sqrt(a*t*t + 2*b*t + c);
		if (t>=0 && dist < 1f)
			return t;
		return -1;
		
	}
	
	// 캐릭터가 볼 잡는 행동 일어나는 코드
	private void BallGrabAction(float t) {
		// Only one grab runs at a time; Callback_FinishAnimation or a state change clears the grab
		// state.
		if(ballGrabState != StateDictionary.BallGrabState.NONE) return;
		
		player.animationControl_Tutorial.leftHandWeight = 1f;
		player.animationControl_Tutorial.rightHandWeight = 1f;
		
		// Predicted ball height at time t assuming constant vertical velocity, e.g. y 3 with vy -4
		// and t 0.25 gives 2; with t = -1 (no contact predicted, ball within 1 unit) the present height.
		float ballYPos = Mathf.Abs(player.ball.transform.position.y 
								   + player.ball.GetComponent<Rigidbody>().velocity.y * (t > 0f ? t : 0f));
	
		// Above 2 the grab state becomes AIR_CATCH, with no animation started here. Lift and
		// receive also require that no other player has claimed the ball, and they claim it
		// through the ball's setters.
		if (ballYPos > 2f) {
			ballGrabState = StateDictionary.BallGrabState.AIR_CATCH;
		} else if (ballYPos < 0.55f && player.ball.actionPlayer == null) {
			ballGrabState = StateDictionary.BallGrabState.LIFT_UP;
			player.ball.Set_LiftActionPlayer(player);
			player.animationControl_Tutorial.CrossFade_StateName(StateDictionary.PlayerAnimationState.LiftUpBall, 0.1f, false);
		}  else if (player.ball.actionPlayer == null) {
			ballGrabState = StateDictionary.BallGrabState.DIRECT_RECEIVE;
			player.ball.Set_ActionPlayer(player);
			player.animationControl_Tutorial.CrossFade_StateName(StateDictionary.PlayerAnimationState.Receive, 0.1f, false);
		}else {
			player.animationControl_Tutorial.leftHandWeight = 0f;
			player.animationControl_Tutorial.rightHandWeight = 0f;
		}
	}
	
    public override void Callback_FinishAnimation(StateDictionary.PlayerAnimationState state)
    {
        // Only the lift and receive animations reset the grab state here; AIR_CATCH is cleared by
        // StopState or ActionState.
        if (state == StateDictionary.PlayerAnimationState.LiftUpBall || state == StateDictionary.PlayerAnimationState.Receive)
        {
            ballGrabState = StateDictionary.BallGrabState.NONE;
        }
    }
	
	public override bool CheckCondition()
	{
		// The state can be entered when the ball is in play and either this player is the receiver
		// or the ball is FREE or in a jump ball.
		if (player.ball.state != StateDictionary.BallState.OUT_OF_PLAY) {
			if (player.amIreceiver) {
				return true;
			}
			if (player.ball.state == StateDictionary.BallState.FREE || player.ball.state == StateDictionary.BallState.JUMP_BALL) {
				return true;
			}
		}
		return false;
	}

    public override void StopState()
    {
        // All ignore timers and the grab state are reset, and the hand weights, chase target and
        // look-at target are cleared so the next state starts clean.
        prevCheckIgnoreTime = 0;
        startIgnoreReboundMoveTime = 0;
        ignoreReboundMoveTime = 0;
        ballGrabState = StateDictionary.BallGrabState.NONE;
        player.animationControl_Tutorial.leftHandWeight = 0f;
        player.animationControl_Tutorial.rightHandWeight = 0f;
        player.movingControl_Tutorial.ClearChase();
		player.movingControl_Tutorial.LookAt(null);
    }

    public override void ActionState()
    {
        prevCheckIgnoreTime = 0;
        startIgnoreReboundMoveTime = 0;
        ignoreReboundMoveTime = 0;
        ballGrabState = StateDictionary.BallGrabState.NONE;
        // A receiver halts and drops its chase target on entry, and FixedUpdate then sets a fresh
        // target through ChaseTheBall.
        if (player.amIreceiver)
        {
            player.movingControl_Tutorial.Stop();
            player.movingControl_Tutorial.ClearChase();
        }
    }
}
