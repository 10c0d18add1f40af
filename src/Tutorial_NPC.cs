/*
 * Runs the NPC side of the tutorial pass drill. When told to receive, the NPC steers the incoming
 * ball toward its right hand each physics step and catches it once close. After the catch
 * animation it holds the ball for a second, then starts a pass animation toward target_player. The
 * pass itself fires from FixedUpdate when the animation control raises enablePass: the ball is
 * launched on a computed arc, target_player switches to its receive AI state, and the manager's
 * pass practice count goes up.
 */
using UnityEngine;

public class Tutorial_NPC : MonoBehaviour {

    public PlayerAnimationControl_Tutorial _Anim_Ctrl;

    public bool Is_NPC_Receive_Ball;

    // NEW------------------------
    public _PlayerInfo_Tutorial player;
    public _PlayerInfo_Tutorial target_player;
    //---------------------------


    public bool isGrabAnimation;
    private float ballSpeed;

    private BasketBall_Tutorial ball;
    Quaternion passLookDir;

    public void OnEnable()
    {
        Is_NPC_Receive_Ball = false;
    }

    public void onDisable()
    {
        
    }

    public void NPC_Event_Idle_Animation()
    {
            _Anim_Ctrl.Play_StateName(StateDictionary.PlayerAnimationState.Idle, true);
    }

    public void NPC_Event_Normal_Run_Animation()
    {
            _Anim_Ctrl.Play_StateName(StateDictionary.PlayerAnimationState.Run, true);
    }

    public void ActionState_Receive_Ball()
    {
        // ballSpeed is the ball's horizontal speed, floored at 10; a pass arriving at 6 is pulled
        // in at 10.
        Is_NPC_Receive_Ball = true;
        isGrabAnimation = false;
        Vector3 ballVelocity = player.ball.GetComponent<Rigidbody>().velocity;
        ballVelocity.y = 0f;
        ballSpeed = ballVelocity.magnitude;
        if (ballSpeed < 10f)
            ballSpeed = 10f;
        Check_MoveStop();

        player.animationControl_Tutorial.rightHandWeight = 1f;
        player.animationControl_Tutorial.leftHandWeight = 1f;
    }

    public void StopState_Receive_Ball()
    {
        Is_NPC_Receive_Ball = false;
        isGrabAnimation = false;
        ballSpeed = 0f;

        player.animationControl_Tutorial.rightHandWeight = 0f;
        player.animationControl_Tutorial.leftHandWeight = 0f;
        player.amIreceiver = false;
        player.animationControl_Tutorial.Play_Layer1None();
    }

    void FixedUpdate()
    {
        float distanceToHands = 0f;
        if (Is_NPC_Receive_Ball)
        {
            // Horizontal velocity is redirected straight at the right hand at ballSpeed while the
            // vertical component is kept, so the ball keeps its arc but is pulled sideways onto
            // the hand.
            if (!player.ball.GetComponent<Rigidbody>().isKinematic && !isGrabAnimation)
            {
                Vector3 toHand = player.rightHand.transform.position - player.ball.transform.position;
                toHand.y = 0f;
                distanceToHands = toHand.magnitude;
                toHand.Normalize();
                toHand *= ballSpeed;
                toHand.y = player.ball.GetComponent<Rigidbody>().velocity.y;
                player.ball.GetComponent<Rigidbody>().velocity = toHand;
            }

            if (!isGrabAnimation)
            {
                // Catch when the ball is under 0.07 seconds away or within 0.3. Example: 0.6 away
                // at speed 10 gives 0.06, so it catches. A kinematic ball leaves distanceToHands
                // at 0 and is caught at once.
                if ((distanceToHands / ballSpeed) < 0.07f || distanceToHands <= 0.3f)
                {
                    // start animation
                    player.animationControl_Tutorial.Play_Receive();
                    isGrabAnimation = true;

                    // stop the ball moving
                    if (!player.ball.GetComponent<Rigidbody>().isKinematic)
                        player.ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
                    player.ball.GetComponent<Rigidbody>().isKinematic = true;
                    player.animationControl_Tutorial.rightHandWeight = 0f;
                    player.animationControl_Tutorial.leftHandWeight = 0f;
                    HaveBall();
                }
                
            }
        }
        else
        {
            // Outside the receive state this polls a flag from the animation control; clearing it
            // first makes each raise produce one pass.
            if(player.animationControl_Tutorial.enablePass)
            {
                player.animationControl_Tutorial.enablePass = false;
                Pass_NPC();
                NPC_Event_Idle_Animation();
            }
        }
    }

    void HaveBall()
    {
        BasketBall_Tutorial ball = player.ball;
        // Sets the ball's owner state by team, only for NORTH_TEAM or SOUTH_TEAM; any other team
        // leaves the state as it was.
        if (player.teamID == StateDictionary.TeamID.NORTH_TEAM)
        {
            ball.state = StateDictionary.BallState.BELONG_TO_NORTH;
        }
        else if (player.teamID == StateDictionary.TeamID.SOUTH_TEAM)
            ball.state = StateDictionary.BallState.BELONG_TO_SOUTH;

        ball.Invoke_ClearActionPlayer();
        ball.GetComponent<Rigidbody>().useGravity = true;
        player.animationControl_Tutorial.Set_BallToDefaultBone();

        player.havingBall = true;
        Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Receive);
    }

    void Check_MoveStop()
    {
    }

    public void Callback_FinishAnimation(StateDictionary.PlayerAnimationState state)
    {
        if (Is_NPC_Receive_Ball)
        {
            // Only the end of LiftUpBall or Receive, while receiving and actually holding the
            // ball, ends the catch; Return_Pass_Player then runs one second later through Invoke,
            // which finds it by name.
            if(state ==StateDictionary.PlayerAnimationState.LiftUpBall || state == StateDictionary.PlayerAnimationState.Receive)
            {
                player.animationControl_Tutorial.Play_Layer1None();
                if(player.havingBall)
                {
                    StopState_Receive_Ball();
                    _Anim_Ctrl.Play_StateName(StateDictionary.PlayerAnimationState.Dribble_Idle, true);
                    player.animationControl_Tutorial.Set_BallToAnimationBone();
                    Invoke("Return_Pass_Player", 1f);
                }
            }
        }
    }

    public void Return_Pass_Player()
    {
        
        if(player.havingBall)
        {
            ball = player.ball;
            ball.transform.parent = player.rightHand.transform;
            // The ball rides the right hand at a fixed local offset during the pass animation.
            ball.transform.localPosition = new Vector3(0, 0.1f, 0.25f);
            player.animationControl_Tutorial.Set_BallToAnimationBone();
            

            player.animationControl_Tutorial.Play_StateName(StateDictionary.PlayerAnimationState.Pass, false);

            Vector3 lookPos = target_player.transform.position - player.transform.position;
            lookPos.Normalize();
            passLookDir = Quaternion.LookRotation(lookPos);
        }

    }

    private void Pass_NPC()
    {
        ball = player.ball;
        ball.state = StateDictionary.BallState.PASS;
        // The ball leaves the hand with physics back on and no parent before its launch velocity
        // is set.
        ball.GetComponent<Rigidbody>().isKinematic = false;
        ball.transform.parent = null;
        player.havingBall = false;
        DirectPass_NPC();

        // 패스하는 캐릭터의 기본 리시브 NPC AI로 바꾸기
            target_player.amIreceiver = true;

		target_player.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_RECEIVE, false);
        player._Tutorial_Mgr.cnt_Pass_Pratice = player._Tutorial_Mgr.cnt_Pass_Pratice + 1;

    }
    
    void DirectPass_NPC()
    {
        // Flight time grows with distance from 0.2 toward 0.7 seconds; the target point is the
        // receiver's position raised to height 1.6.
        float time_gap = GetFlyingTime(ball.transform.position, target_player.transform.position, 0.2f, 0.7f, 0.3f);
        Vector3 position = target_player.transform.position;
        position.y = 1.6f;

        // s = v0 t + 0.5 * a  * t^2
        // -s + 0.5 * a * t^2 = -v0 * t
        // s / t - 0.5 * a * t = v0

        Vector3 displacement = position - ball.transform.position;
        // Solves s = v0 t + g t²/2 for v0. Example: 10 m horizontal in 0.5 s needs 20 m/s
        // sideways, and with gravity -9.81 the vertical part gains 9.81 × 0.5 × 0.5 ≈ 2.45 m/s
        // upward.
        Vector3 v0 = displacement / time_gap - Physics.gravity * time_gap * 0.5f;

        float magnitude = v0.magnitude;
        v0 = v0.normalized * magnitude;

        ball.GetComponent<Rigidbody>().velocity = v0;
    }

    private float GetFlyingTime(Vector3 start, Vector3 end, float min, float max, float factor)
    {
        float distance = Vector3.Distance(end, start);
        float time;
        // range is negative while min < max; with min 0.2, max 0.7 and factor 0.3 it is -2, so
        // time = 0.7 - 1/(0.3d + 2): 0.2 at d = 0, 0.5 at d = 10, approaching 0.7 for long passes.
        float range = 1.0f / (min - max);

        time = (-1.0f / (factor * distance - range)) + max;

        return time;
    }


}
