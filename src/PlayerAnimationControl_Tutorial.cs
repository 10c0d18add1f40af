/*
 * Drives a tutorial player's Animator and BipedIK rig and reports finished animations back to the
 * player's AI state or NPC script. Awake finds the owning _PlayerInfo_Tutorial up the hierarchy,
 * registers itself there, and builds a static map from state enum names to Animator hashes.
 * Play_StateName and CrossFade_StateName store the requested state, FixedUpdate checks those
 * states for completion and updates hand IK, and LateUpdate lifts or resets the body for jumps.
 * Animation events set the enable flags, which callers read and reset. When
 * isBoosterEffectDummyAnim is true, almost every method returns at once, leaving the object as a
 * visual copy.
 */
using System;
using System.Collections.Generic;
using RootMotion.FinalIK;
using UnityEngine;

public class PlayerAnimationControl_Tutorial : MonoBehaviour
{
    /// <summary>
    /// Used twice: as the per-second rate at which hand IK weight rises, and as a multiplier on the
    /// Animator's JumpHeight curve.
    /// </summary>
    public const float ikSpeed = 10f;

    /// <summary>
    /// Extra vertical scale applied after ikSpeed in LateUpdate.
    /// </summary>
    public float enableJumpHeight = 2f;

    /// <summary>
    /// Per-second rate at which hand IK weight falls, and also the cap on the sideways ball offset
    /// used for the left-hand target.
    /// </summary>
    public const float ikReleaseSpeed = 0.1f;

    public bool isBoosterEffectDummyAnim;

    public _PlayerInfo_Tutorial player_Tutorial;

    private Animator animator;

    public bool isJumping;

    public bool enableShoot;

    public bool enablePass;

    /// <summary>
    /// Target IK weight for the right hand; rightWeight moves toward it each IK update, and
    /// AnimationEvent_JumpEnd resets it to zero.
    /// </summary>
    public float rightHandWeight;

    public float leftHandWeight;

    public Transform ballAnimationBone;

    public BipedIK bipedIK;

    /// <summary>
    /// Weight actually written to the right-hand solver, kept between 0 and 0.5.
    /// </summary>
    private float rightWeight;

    private float leftWeight;

    public bool blockJump;

    public bool isAttchedRing;

    /// <summary>
    /// Last world-space offset from this transform to the ball. It is refreshed only while the ball
    /// is non-kinematic, so a held ball keeps the last free-flight offset.
    /// </summary>
    private Vector3 deltaBall;

    public bool enableSteal;

    public bool enableRebound;

    public StateDictionary.PlayerAnimationState curState;

    public StateDictionary.PlayerAnimationState curState_Layer1;

    public GameObject Obj_shadow;

    public GameObject body_obj;

    /// <summary>
    /// Shared by every instance and filled once by the first non-dummy instance to run
    /// InitStateHash.
    /// </summary>
    private static Dictionary<StateDictionary.PlayerAnimationState, int> stateHashDic = null;

    private void Awake()
    {
        Set_PlayerInfo();
        this.enableShoot = false;
        this.isJumping = false;
        this.animator = base.GetComponent<Animator>();
        this.bipedIK = base.GetComponent<BipedIK>();
        this.leftHandWeight = 0f;
        this.rightHandWeight = 0f;
        InitStateHash();
    }

    public Animator getAnimator()
    {
        return this.animator;
    }

    private void Start()
    {
        if (this.isBoosterEffectDummyAnim == true)
            return;

        Set_PlayerInfo();

        if (this.player_Tutorial == null)
            return;
    }

    /// <summary>
    /// Checks this transform and then each parent until a _PlayerInfo_Tutorial is found or the root
    /// is reached, then stores this component on that player so the player can call back into it.
    /// </summary>
    private void Set_PlayerInfo()
    {
        if (this.isBoosterEffectDummyAnim == true)
            return;

        if (this.player_Tutorial == null)
        {
            Transform parent = this.gameObject.transform;

            while (this.player_Tutorial == null)
            {
                this.player_Tutorial = parent.GetComponent<_PlayerInfo_Tutorial>();

                if (parent.parent != null)
                    parent = parent.parent;
                else
                    break;
            }
        }

        if (this.player_Tutorial != null)
            this.player_Tutorial.animationControl_Tutorial = this;
    }

    private void LateUpdate()
    {
        if (this.isBoosterEffectDummyAnim == true)
            return;

        // While a blocked jump is running, the body is raised by the curve value; for example
        // JumpHeight 0.05 gives 0.05 * 10 * 2 = 1.0 units. Otherwise it is snapped back to the
        // parent origin, unless it is attached to the ring.
        if (this.isJumping == true && this.blockJump == true)
        {
            float height = animator.GetFloat("JumpHeight") * ikSpeed;
            Vector3 pos = transform.localPosition;
            pos.y = height * enableJumpHeight;
            transform.localPosition = pos;
        }
        else if (this.isAttchedRing == false)
        {
            this.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Called by Unity and also from FixedUpdate. It points both hands at the ball, expressed in
    /// the player's forward, right and up axes.
    /// </summary>
    private void OnAnimatorIK(int layerIndex)
    {
        if (this.isBoosterEffectDummyAnim == true)
            return;

        if (this.player_Tutorial != null)
        {
            if (this.player_Tutorial.ball != null && this.player_Tutorial.ball.isActiveAndEnabled == true)
            {
                if (this.player_Tutorial.ball.GetComponent<Rigidbody>().isKinematic == false)
                {
                    this.deltaBall = this.player_Tutorial.ball.transform.position - base.transform.position;
                }

                float dotVal_Forward = Vector3.Dot(this.player_Tutorial.transform.forward, this.deltaBall);
                float dotVal_Right = Vector3.Dot(this.player_Tutorial.transform.right, this.deltaBall);
                float dotVal_Up = Vector3.Dot(this.player_Tutorial.transform.up, this.deltaBall);

                // Weight falls slowly (0.1 per second) when the target is lower or the ball is
                // behind the player, and rises quickly (10 per second) otherwise. With a 0.02 s
                // step it gains 0.2 per call, so it reaches the 0.5 cap in three calls.
                if (this.leftHandWeight < this.leftWeight || dotVal_Forward < 0)
                {
                    this.leftWeight -= Time.deltaTime * ikReleaseSpeed;
                }
                else if (this.leftHandWeight > this.leftWeight)
                {
                    this.leftWeight += Time.deltaTime * ikSpeed;
                }

                if (this.rightHandWeight < this.rightWeight || dotVal_Forward < 0)
                {
                    this.rightWeight -= Time.deltaTime * ikReleaseSpeed;
                }
                else if (this.rightHandWeight > this.rightWeight)
                {
                    this.rightWeight += Time.deltaTime * ikSpeed;
                }

                // Clamping after the step stops the slow release from going below zero. A
                // kinematic ball is parented to a bone, so both weights drop to zero at once.
                if (this.player_Tutorial.ball.GetComponent<Rigidbody>().isKinematic == false)
                {
                    this.leftWeight = Mathf.Clamp(this.leftWeight, 0f, 0.5f);
                    this.rightWeight = Mathf.Clamp(this.rightWeight, 0f, 0.5f);
                }
                else
                {
                    this.leftWeight = 0;
                    this.rightWeight = 0;
                }

                this.bipedIK.solvers.rightHand.IKPositionWeight = rightWeight;
                this.bipedIK.solvers.leftHand.IKPositionWeight = leftWeight;

                // A ball behind the player is projected onto the player's side plane, and the
                // sideways offset is capped at 0.1 before the left target is built.
                if (dotVal_Forward < 0)
                    dotVal_Forward = 0f;
                if (dotVal_Right > ikReleaseSpeed)
                    dotVal_Right = ikReleaseSpeed;

                Vector3 leftIkPosition
                    = this.player_Tutorial.transform.position
                    + this.player_Tutorial.transform.forward * dotVal_Forward
                    + this.player_Tutorial.transform.right * dotVal_Right
                    + this.player_Tutorial.transform.up * dotVal_Up;

                this.bipedIK.solvers.leftHand.IKPosition = leftIkPosition;

                // After the left target, the right hand's sideways offset is also floored at -0.1,
                // so the right target stays within 0.1 of the centre line.
                if (dotVal_Right < -0.1f)
                    dotVal_Right = -0.1f;

                Vector3 rightIkPosition
                    = this.player_Tutorial.transform.position
                    + this.player_Tutorial.transform.forward * dotVal_Forward
                    + this.player_Tutorial.transform.right * dotVal_Right
                    + this.player_Tutorial.transform.up * dotVal_Up;

                this.bipedIK.solvers.rightHand.IKPosition = rightIkPosition;
            }
        }
    }

    /// <summary>
    /// Parents the ball to ballAnimationBone at zero offset. Its velocity is cleared first, while
    /// it is still non-kinematic, and it is then made kinematic so physics no longer moves it.
    /// </summary>
    public void Set_BallToAnimationBone()
    {
        if (this.isBoosterEffectDummyAnim == true)
            return;

        BasketBall_Tutorial ball = this.player_Tutorial.ball;
        if (ball.GetComponent<Rigidbody>().isKinematic == false)
            ball.GetComponent<Rigidbody>().velocity = Vector3.zero;

        ball.GetComponent<Rigidbody>().isKinematic = true;
        ball.transform.parent = this.ballAnimationBone;
        ball.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Same as Set_BallToAnimationBone, but the ball is parented to the player's right hand at a
    /// fixed local offset.
    /// </summary>
    public void Set_BallToDefaultBone()
    {
        if (this.isBoosterEffectDummyAnim == true)
            return;

        BasketBall_Tutorial ball = this.player_Tutorial.ball;
        if (ball.GetComponent<Rigidbody>().isKinematic == false)
            ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
        ball.GetComponent<Rigidbody>().isKinematic = true;
        ball.transform.parent = this.player_Tutorial.rightHand.transform;
        ball.transform.localPosition = new Vector3(-0.04152321f, 0.1442939f, 0.001636573f);
    }

    public void PlaySteal()
    {
        if (this.isBoosterEffectDummyAnim == true)
            return;

        // Clears the steal flag before playing, so AnimationEvent_EnableSteal has to fire again
        // during the clip before another steal is allowed.
        this.enableSteal = false;
        this.Play_StateName(StateDictionary.PlayerAnimationState.Steal);
    }

    #region AnimationEvent

    private void AnimationEvent_EnableSteal()
    {
        if (this.isBoosterEffectDummyAnim == true)
            return;
        this.enableSteal = true;
    }

    private void AnimationEvent_EnableShoot()
    {
        this.enableShoot = true;
    }

    private void AnimationEvent_EnablePass()
    {
        if (this.isBoosterEffectDummyAnim == true)
            return;

        this.enablePass = true;
    }

    private void AnimationEvent_JumpStart()
    {
        if (this.isBoosterEffectDummyAnim == true)
            return;

        this.isJumping = true;
        Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Jump);
    }

    /// <summary>
    /// Ends the jump, which lets LateUpdate snap the body back, and zeroes both hand IK targets so
    /// the weights start releasing.
    /// </summary>
    public void AnimationEvent_JumpEnd()
    {
        if (this.isBoosterEffectDummyAnim == true)
            return;

        this.isJumping = false;

        this.leftHandWeight = 0f;
        this.rightHandWeight = 0f;
    }

    private void AnimationEvent_PlayDoubleClutchSound()
    {
        if (this.isBoosterEffectDummyAnim == true)
            return;

        Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_DoubleClutch);
    }

    private void AnimationEvent_PlayDribbleSound()
    {
        if (this.isBoosterEffectDummyAnim == true)
            return;

        Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Dribble);
    }

    private void AnimationEvent_EnableRebound()
    {
        if (this.isBoosterEffectDummyAnim == true)
            return;

        this.enableRebound = true;
    }

    private void AnimationEvent_PlayStepSound()
    {
    }

    #endregion AnimationEvent

    #region Set State
    /// <summary>
    /// Layer 1 plays on top of the base layer. Recording curState_Layer1 makes FixedUpdate watch
    /// that layer for completion.
    /// </summary>
    public void Play_Receive()
    {
        if (this.isBoosterEffectDummyAnim == true)
            return;

        this.curState_Layer1 = StateDictionary.PlayerAnimationState.Receive;
        this.animator.Play("Receive", 1);
    }

    public void Play_Layer1None()
    {
        if (this.isBoosterEffectDummyAnim == true)
            return;

        this.animator.Play("None", 1);
        this.curState_Layer1 = StateDictionary.PlayerAnimationState.None;
    }
    #endregion Set State

    /// <summary>
    /// Reparents this object to the player root with zero local position and rotation, and clears
    /// isAttchedRing so LateUpdate resets the position again.
    /// </summary>
    public void Detach_Ring()
    {
        if (this.isBoosterEffectDummyAnim == true)
            return;

        this.transform.parent = this.player_Tutorial.transform;
        this.transform.localPosition = Vector3.zero;
        this.transform.localEulerAngles = Vector3.zero;
        this.isAttchedRing = false;
    }

    #region check_Animation

    public int OpenGetStateHash(StateDictionary.PlayerAnimationState state)
    {
        return stateHashDic[state];
    }

    /// <summary>
    /// Uses the static map's indexer, so a state with no entry, such as None, throws
    /// KeyNotFoundException.
    /// </summary>
    int GetStateHash(StateDictionary.PlayerAnimationState state)
    {
        return stateHashDic[state];
    }

    private void InitStateHash()
    {
        if (this.isBoosterEffectDummyAnim == true)
            return;

        if (stateHashDic == null)
        {
            stateHashDic = new Dictionary<StateDictionary.PlayerAnimationState, int>();

            // Each non-None enum value maps to the hash of "Base." plus its name. For example,
            // Steal becomes the hash of "Base.Steal", so the base-layer states need names that
            // match the enum.
            foreach (StateDictionary.PlayerAnimationState state in Enum.GetValues(typeof(StateDictionary.PlayerAnimationState)))
            {
                if (state == StateDictionary.PlayerAnimationState.None)
                    continue;

                int hash = Animator.StringToHash("Base." + state);

                stateHashDic.Add(state, hash);
            }
        }
    }

    public StateDictionary.PlayerAnimationState GetCurState()
    {
        return this.curState;
    }

    public bool IsCurState(StateDictionary.PlayerAnimationState state)
    {
        return this.curState == state;
    }

    public void Play_StateName(StateDictionary.PlayerAnimationState state, bool isDoublecheck = false)
    {
        if (this.isBoosterEffectDummyAnim == true)
            return;

        // With isDoublecheck, a request for the state that is already current does nothing, so the
        // clip does not restart from the beginning.
        if (isDoublecheck == true && IsCurState(state))
            return;

        this.curState = state;
        this.animator.Play(GetStateHash(state));
    }

    public void CrossFade_StateName(StateDictionary.PlayerAnimationState state, float transitionDuration, bool isDoublecheck = false)
    {
        if (this.isBoosterEffectDummyAnim == true)
            return;

        if (isDoublecheck == true && IsCurState(state))
            return;

        // curState is stored even when the Animator is missing, so IsCurState reports the
        // requested state although nothing played.
        this.curState = state;

        if (this.animator == null)
            return;

        // Cross-fades on layer 0 and starts the target at normalized time 0.
        this.animator.CrossFade(GetStateHash(state), transitionDuration, 0, 0f);
    }

    void FixedUpdate()
    {
        if (this.isBoosterEffectDummyAnim == true)
            return;

        // Layer 0 is always checked and layer 1 only while it holds a state. OnAnimatorIK is also
        // driven from here, at the fixed timestep.
        Check_FinishAnimation(0, this.curState);
        if (this.curState_Layer1 != StateDictionary.PlayerAnimationState.None)
            Check_FinishAnimation(1, this.curState_Layer1);

        OnAnimatorIK(0);
    }

    /// <summary>
    /// For clips on the layer at full weight, once the state passes 95% of its normalized time, it
    /// tells the AI's current state or, when there is no AI, the NPC component. This repeats on
    /// every fixed step until the state changes.
    /// </summary>
    private void Check_FinishAnimation(int layerIndex, StateDictionary.PlayerAnimationState state)
    {
        if (this.isBoosterEffectDummyAnim == true)
            return;

        AnimatorClipInfo[] clipInfo = animator.GetCurrentAnimatorClipInfo(layerIndex);
        AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(layerIndex);
        foreach (AnimatorClipInfo ci in clipInfo)
        {
            if (ci.weight < 1)
                continue;

            if (stateInfo.normalizedTime >= 0.95f && this.player_Tutorial != null)
            {
                if (this.player_Tutorial.aiSystem != null)
                {
                    if (this.player_Tutorial.aiSystem.currentState != null)
                    {
                        this.player_Tutorial.aiSystem.currentState.Callback_FinishAnimation(state);
                        // Only the AI path stops the loop; the NPC path runs once for each
                        // full-weight clip.
                        break;
                    }
                }
                else if (this.player_Tutorial.is_NPC_Tutorial == true)
                {
                    this.player_Tutorial.GetComponent<Tutorial_NPC>().Callback_FinishAnimation(state);
                }
            }
        }
    }

    #endregion check_Animation

    /// <summary>
    /// Replaces every material on the body's skinned mesh with a fresh one using the named shader.
    /// The first four slots (or fewer) are tinted blue at alpha 0.2, and any further slots keep the
    /// shader's default color.
    /// </summary>
    public void BoosterEffect_ColorChange()
    {
        var smr = this.body_obj.GetComponentInChildren<SkinnedMeshRenderer>();

        if(smr != null && smr.materials.Length > 0)
        {
            var mats = new Material[smr.materials.Length];

            for (var i = 0; i < smr.materials.Length; i++)
                mats[i] = new Material(Shader.Find("Garlania/ToonTransparent"));

            Color color = new Color();
            color.r = 0f;
            color.g = 0f;
            color.b = 0.8f;
            color.a = 0.2f;
            mats[0].color = color;

            if (smr.materials.Length > 1)
                mats[1].color = color;

            if (smr.materials.Length > 2)
                mats[2].color = color;

            if (smr.materials.Length > 3)
                mats[3].color = color;

            // The whole array has to be assigned back, because changing elements of the returned
            // materials array does not update the renderer.
            smr.materials = mats;
        }
    }
}
