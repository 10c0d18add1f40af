/*
 * Drives one player model's Animator and links it to the player's AI and ball. States are started
 * by name through a shared table of hashes, and curState records the latest request; FixedUpdate
 * reports a nearly finished, fully weighted clip to the AI's current state. Hand IK weights and
 * goals follow the ball's offset, animation events set flags and jump state, and the ball is
 * parented to bones. When isBoosterEffectDummyAnim is set, most methods return at once.
 */
using UnityEngine;
using RootMotion.FinalIK;
using System.Collections.Generic;
using static StateDictionary;
using System;

public enum BoosterEffectAnimationType {
    Type_None,
    Type_Booster_ShootReady,
}

[RequireComponent(typeof(Animator))]
public class PlayerAnimationControl : MonoBehaviour {

    /// <summary>
    /// The IK weight rise rate per second, also used in LateUpdate to scale the JumpHeight curve.
    /// </summary>
    public const float  ikSpeed         = 10.0f;
    /// <summary>
    /// The slower per-second rate at which hand weights fall.
    /// </summary>
    public const float  ikReleaseSpeed  = 0.1f;

	/// <summary>
	/// Multiplies the scaled jump curve to give the model's local y while jumping.
	/// </summary>
	public float	enableJumpHeight	= 2.0f;
    /// <summary>
    /// BoosterEffect_ColorChange, AnimationEvent_EnableShoot and the getters still act when this is
    /// set.
    /// </summary>
    public bool     isBoosterEffectDummyAnim;
    public _PlayerInfo  player;
    [HideInInspector]
    public Animator      animator;
    [HideInInspector]
    public bool isJumping;
    [HideInInspector]
    public bool         enableShoot = false;
    [HideInInspector]
    public bool         enablePass = false;
    /// <summary>
    /// These are the targets that OnAnimatorIK moves rightWeight and leftWeight toward.
    /// </summary>
    public float        rightHandWeight;
    public float        leftHandWeight;
    public Transform ballAnimationBone;

    [HideInInspector]
    public BipedIK bipedIK;
    [HideInInspector]
    public CharacterModelColor modelColor;

    /// <summary>
    /// The weights actually applied to the BipedIK solvers each step.
    /// </summary>
    private float rightWeight;
    private float leftWeight;

    [HideInInspector]
    public bool blockJump;

    /// <summary>
    /// While true, LateUpdate stops snapping the model back to its parent's origin.
    /// </summary>
    public bool isAttchedRing;
    /// <summary>
    /// This table is static, so every instance shares it and it is built once.
    /// </summary>
    private static Dictionary<StateDictionary.PlayerAnimationState, int> stateHashDic = null;
    /// <summary>
    /// Keeps its last value while the ball is kinematic, because OnAnimatorIK refreshes it only for
    /// a free ball.
    /// </summary>
    private Vector3 deltaBall;

    [HideInInspector]
    public bool     enableSteal = false;
    [HideInInspector]
    public bool     enableRebound = false;
    [HideInInspector]
    public StateDictionary.PlayerAnimationState curState;
    [HideInInspector]
    public StateDictionary.PlayerAnimationState curState_Layer1;
    public GameObject Obj_shadow ;

    public string Str_Idle_Pose;
    public string Str_Win_Pose;
    public string Str_Lose_Pose;

    public GameObject body_obj;

    void Awake() {
        Set_PlayerInfo();
        enableShoot = false;
        isJumping = false;
        animator = GetComponent<Animator>();
        bipedIK = GetComponent<BipedIK>();
        leftHandWeight = 0.0f;
        rightHandWeight = 0.0f;
        // Awake builds the hash table so Play calls from other components' Start find it ready.
        InitStateHash();
    }

    /// <summary>
    /// 스크립트 상 실행되고, 기본적인 애니메이터를 가져온다.
    /// 로비에서 본인 캐릭터를 셋팅하는데 쓰임
    /// </summary>
    public Animator getAnimator()
    {
         return animator;
    }

    // Use this for initialization
    void Start() {
        if (isBoosterEffectDummyAnim)
        {
            return;
        }
        
        // A second attempt; the parent walk runs only while player is still null.
        Set_PlayerInfo();
    }

    void Set_PlayerInfo() {
        if (isBoosterEffectDummyAnim)
        {
            return;
        }
        // Checks this transform first, then each ancestor, stopping at the first _PlayerInfo or at
        // the root.
        if (player == null) {
            Transform parentTr = transform;

            while (player == null) {
                player = parentTr.GetComponent<_PlayerInfo>();

                if (parentTr.parent != null) {
                    parentTr = parentTr.parent;
                }
                else {
                    break;
                }
            }
        }

        if (player != null) {
            player.animationControl = this;
        }
    }

    // Update is called once per frame
    void LateUpdate() {
        if (isBoosterEffectDummyAnim) {
            return;
        }
        // Example: a JumpHeight of 0.05 times 10 times 2 puts the model at local y 1.0.
        if (isJumping && blockJump) {
            float height = animator.GetFloat("JumpHeight") * PlayerAnimationControl.ikSpeed;

            Vector3 pos		= transform.localPosition;
            pos.y		= height * enableJumpHeight;
            transform.localPosition	= pos;
        }
        else {
            // Outside a blocked jump, the model is pinned to its parent's origin every frame
            // unless it is on the ring.
            if (!isAttchedRing) {
                transform.localPosition = Vector3.zero;
            }
        }

        // Layer 1 is forced back to None each frame, so Play_Receive only holds while the AI is in
        // its receive state.
        if (player.aiSystem.currentState.stateEnum != StateDictionary.AIState.AISTATE_RECEIVE) {
            Play_Layer1None();
        }
    }

    /// <summary>
    /// FixedUpdate calls this directly every physics step with layer 0.
    /// </summary>
    void OnAnimatorIK(int layerIndex) {
        if (isBoosterEffectDummyAnim) {
            return;
        }
        // The offset is only refreshed while the ball moves freely.
        if (!player.ball.GetComponent<Rigidbody>().isKinematic)
            deltaBall = player.ball.transform.position - transform.position;

        //Output values:
        float dotBallForward = Vector3.Dot(player.transform.forward, deltaBall);
        float dotBallRight = Vector3.Dot(player.transform.right, deltaBall);
        float dotBallUp = Vector3.Dot(player.transform.up, deltaBall);

        // Set the IK goal positions
        if (leftHandWeight < leftWeight || dotBallForward < 0)
            leftWeight -= Time.deltaTime * PlayerAnimationControl.ikReleaseSpeed;
        else if (leftHandWeight > leftWeight)
            leftWeight += Time.deltaTime * PlayerAnimationControl.ikSpeed;

        // Weights fall slowly when the target is lower or the ball is behind, and rise fast
        // otherwise. At a 0.02 s step a rise adds 0.2 but a fall removes only 0.002.
        if (rightHandWeight < rightWeight || dotBallForward < 0)
            rightWeight -= Time.deltaTime * PlayerAnimationControl.ikReleaseSpeed;
        else if (rightHandWeight > rightWeight)
            rightWeight += Time.deltaTime * PlayerAnimationControl.ikSpeed;

        // A free ball caps both weights at 0.5, while a kinematic, held ball drops them to 0 at
        // once.
        if (!player.ball.GetComponent<Rigidbody>().isKinematic) {
            leftWeight = Mathf.Clamp(leftWeight, 0.0f, 0.5f);
            rightWeight = Mathf.Clamp(rightWeight, 0.0f, 0.5f);
        }
        else {
            leftWeight = 0.0f;
            rightWeight = 0.0f;
        }
        bipedIK.solvers.rightHand.IKPositionWeight = rightWeight;
        bipedIK.solvers.leftHand.IKPositionWeight = leftWeight;

        // A ball behind the player is flattened onto the body plane so hands never reach backward.
        if (dotBallForward < 0.0f)
        {
            dotBallForward = 0.0f;
        }

        // The left hand may reach any distance left but at most 0.1 to the right.
        if (dotBallRight > 0.1f)
        {
            dotBallRight = 0.1f;
        }
        // The goal is rebuilt in world space from the player's axes, and the up component is left
        // uncapped.
        Vector3 leftHandIKPosition = player.transform.position
            + player.transform.forward * dotBallForward
            + player.transform.right * dotBallRight
            + player.transform.up * dotBallUp;

        bipedIK.solvers.leftHand.IKPosition = leftHandIKPosition;

        // The right hand starts again from the uncapped value, so it can reach to its own side.
        dotBallRight = Vector3.Dot(player.transform.right, deltaBall);
        // Mirrors the left hand: leftward reach is capped at 0.1, with the same forward and up
        // values.
        if (dotBallRight < -0.1f)
        {
            dotBallRight = -0.1f;
        }
        Vector3 rightHandIKPosition = player.transform.position
            + player.transform.forward * dotBallForward
            + player.transform.right * dotBallRight
            + player.transform.up * dotBallUp;

        bipedIK.solvers.rightHand.IKPosition = rightHandIKPosition;
    }

    /// <summary>
    /// Zeroes any velocity, makes the ball kinematic and seats it at the animation bone's origin.
    /// </summary>
    public void Set_BallToAnimationBone() {
        if (isBoosterEffectDummyAnim) {
            return;
        }
        BasketBall basketBall = player.ball;

        if (!basketBall.GetComponent<Rigidbody>().isKinematic) {
            basketBall.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
        basketBall.GetComponent<Rigidbody>().isKinematic = true;
        basketBall.transform.parent = ballAnimationBone;
        basketBall.transform.localPosition	= Vector3.zero;
    }
    /// <summary>
    /// Same as Set_BallToAnimationBone, but the parent is the right hand at a fixed local offset.
    /// </summary>
    public void Set_BallToDefaultBone() {
        if (isBoosterEffectDummyAnim) {
            return;
        }
        BasketBall basketBall = player.ball;

        if (!basketBall.GetComponent<Rigidbody>().isKinematic) {
            basketBall.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
        basketBall.GetComponent<Rigidbody>().isKinematic = true;
        basketBall.transform.parent = player.rightHand.transform;
        basketBall.transform.localPosition = new Vector3(-0.04152321f, 0.1442939f,0.001636573f);
    }

    public void	PlaySteal() {
        if (isBoosterEffectDummyAnim) {
            return;
        }
        // The flag is cleared first, so only the clip's AnimationEvent_EnableSteal can set it
        // again.
        enableSteal	= false;
        Play_StateName(StateDictionary.PlayerAnimationState.Steal);
    }

    void AnimationEvent_EnableSteal() {
        if (isBoosterEffectDummyAnim) {
            return;
        }
        enableSteal = true;
    }

    void AnimationEvent_EnableShoot() {
        enableShoot = true;
    }

    void AnimationEvent_EnablePass() {
        if (isBoosterEffectDummyAnim) {
            return;
        }
        enablePass = true;
    }

    void AnimationEvent_JumpStart() {
        if (isBoosterEffectDummyAnim) {
            return;
        }
        // With blockJump set, this turns on the LateUpdate height offset; navigation is turned off
        // until JumpEnd.
        isJumping = true;
        player.movingControl.TurnOffNav();

        Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Jump);    
    }

    public void AnimationEvent_JumpEnd() {
        if (isBoosterEffectDummyAnim) {
            return;
        }
        isJumping = false;
        player.movingControl.TurnOnNav();
        // Zeroing the targets makes the applied IK weights decay at the release rate.
        leftHandWeight = 0.0f;
        rightHandWeight = 0.0f;
    }

    void AnimationEvent_PlayDoubleClutchSound() {
        if (isBoosterEffectDummyAnim) {
            return;
        }
        Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_DoubleClutch);
    }

    void AnimationEvent_PlayDribbleSound() {
        if (isBoosterEffectDummyAnim) {
            return;
        }
        Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Dribble);
    }

    void AnimationEvent_EnableRebound() {
        if (isBoosterEffectDummyAnim) {
            return;
        }
        enableRebound = true;
    }

    void AnimationEvent_PlayStepSound() {
    }

    public void Play_Receive() {
        if (isBoosterEffectDummyAnim) {
            return;
        }
            
        // Plays by name on layer 1 and records it, so FixedUpdate checks that layer too.
        animator.Play("Receive", 1);
        curState_Layer1 = StateDictionary.PlayerAnimationState.Receive;
    }

    public void Play_Layer1None() {
        if (isBoosterEffectDummyAnim) {
            return;
        }
        animator.Play("None", 1);
        curState_Layer1 = StateDictionary.PlayerAnimationState.None;
    }


    public void Detach_Ring() {
        if (isBoosterEffectDummyAnim) {
            return;
        }
        // Returns the model under the player root with its local pose reset, and turns the
        // LateUpdate pinning back on.
        transform.parent = player.transform;
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
        isAttchedRing = false;
    }

    public int OpenGetStateHash(StateDictionary.PlayerAnimationState state) {
        // None is never stored, so looking it up throws a KeyNotFoundException.
        return stateHashDic[state];
    }

    int GetStateHash(StateDictionary.PlayerAnimationState state) {
        return stateHashDic[state];
    }

    void InitStateHash() {
        if (isBoosterEffectDummyAnim) {
            return;
        }
        // Hashes are built from "Base." plus the enum name, so Animator states must carry those
        // exact names. A dummy instance leaves the table unbuilt until a non-dummy instance wakes.
        if (stateHashDic == null) {
            stateHashDic = new Dictionary<StateDictionary.PlayerAnimationState, int>();

            foreach (StateDictionary.PlayerAnimationState state in Enum.GetValues(typeof(StateDictionary.PlayerAnimationState))) {
                if (state == StateDictionary.PlayerAnimationState.None) {
                    continue;
                }
                string layerName = "Base.";
                int hash = Animator.StringToHash(layerName + state.ToString());
                stateHashDic.Add(state, hash);
            }
        }
    }

    public StateDictionary.PlayerAnimationState   GetCurState() {
        return curState;
    }

    public bool IsCurState(StateDictionary.PlayerAnimationState state) {
        return (curState == state);
    }
    //동일한 동작을 다시 호출하지 않는 옵션이 추가됨 -> isDoublecheck가 true면 다시 호출하지 않음.
    public void Play_StateName(StateDictionary.PlayerAnimationState state, bool isDoublecheck = false) {
        if (isBoosterEffectDummyAnim) {
            return;
        }
        
        // curState is set before Play so that the finish check reports this state.
        if (isDoublecheck && IsCurState(state)) {
            return;
        }
        curState = state;
        animator.Play(GetStateHash(state));
    }

    //동일한 동작을 다시 호출하지 않는 옵션이 추가됨 -> isDoublecheck가 true면 다시 호출하지 않음.
    public void CrossFade_StateName(StateDictionary.PlayerAnimationState state, float transitionDuration, bool isDoublecheck = false) {
        if (isBoosterEffectDummyAnim) {
            return;
        }

        if (isDoublecheck && IsCurState(state)) {
            return;
        }

        // curState still advances when there is no Animator, even though nothing is played.
        curState = state;

        if (animator == null)
        {
            return;
        }
        
        // Blends on layer 0 from normalized time 0.
        animator.CrossFade(GetStateHash(state), transitionDuration, 0, 0);
    }


    void FixedUpdate() {
        if (isBoosterEffectDummyAnim) {
            return;
        }

        // Layer 0 is always checked, and layer 1 only while something other than None is recorded
        // there.
        Check_FinishAnimation(0, curState);

        if (curState_Layer1 != StateDictionary.PlayerAnimationState.None) {
            Check_FinishAnimation(1, curState_Layer1);
        }
        
        // IK runs here each physics step after the finish checks.
        OnAnimatorIK(0);
    }

    void Check_FinishAnimation(int layerIndex, StateDictionary.PlayerAnimationState state) {
        if (isBoosterEffectDummyAnim) {
            return;
        }
            
        // A clip counts only at full weight, so blends are skipped. At normalizedTime 0.95 or more
        // the AI is told, and this repeats every step while that holds.
        AnimatorClipInfo[] clipInfo = animator.GetCurrentAnimatorClipInfo(layerIndex);
        AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(layerIndex);

        foreach (AnimatorClipInfo clip in clipInfo) {
            if (clip.weight < 1) {
                continue;
            }

            if (stateInfo.normalizedTime >= 0.95f) {
                if (player.aiSystem.currentState != null) {
                    player.aiSystem.currentState.Callback_FinishAnimation(state);
                    // At most one notification per check.
                    break;
                }
            }
        }
    }

    public void BoosterEffect_ColorChange() {
        // Every material is replaced by a new one using the named shader.
        SkinnedMeshRenderer smr = body_obj.GetComponentInChildren<SkinnedMeshRenderer>();
        if (smr != null
            && smr.materials.Length > 0) {
            Material[] tempMaterial = new Material[smr.materials.Length];

            for(int i = 0; i < smr.materials.Length; i++) {
                tempMaterial[i] = new Material(Shader.Find("Garlania/ToonTransparent"));
            }

            Color color;
            color       = new Color();
            color.r     = 0;
            color.g     = 0;
            color.b     = 0.8f;
            color.a     = 0.2f;
            // The first four slots get translucent blue (0, 0, 0.8, 0.2), and any further slots
            // keep the shader's default color.
            tempMaterial[0].color = color ;

            if (smr.materials.Length > 1) {
                tempMaterial[1].color = color ;
            }

            if (smr.materials.Length > 2) {
                tempMaterial[2].color = color ;
            }

            if (smr.materials.Length > 3) {
                tempMaterial[3].color = color ;
            }

            smr.materials = tempMaterial;
        }
    }
}
