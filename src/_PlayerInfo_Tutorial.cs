/*
 * Holds the shared state of one tutorial player, which hands, NPC logic, AI states and movement
 * read and write. Awake creates a fresh AI system from its prefab and links the moving control
 * back to this player. Once is_Tutorial_Started is set, a coroutine runs about every 0.1 seconds.
 * It refreshes distance and direction to the ball and times how long the ball has stayed in front
 * of the player while it is free or shot.
 */
using UnityEngine;
using System.Collections;

public class _PlayerInfo_Tutorial : MonoBehaviour {

    #region variables
    public const float loopPeriod = 0.1f;
    public float reach = 1f;

    // location in the court
    public StateDictionary.PlayerPosition playerPosition;

    // Touch hand
    public bool leftHandTouchingBall;
    /// <summary>
    /// Both touching flags are written each physics step by this player's Tutorial_Hand components,
    /// true within 0.8 of the ball.
    /// </summary>
    public bool rightHandTouchingBall;

    // basic info
    public bool havingBall; // 볼을 소유하고 있는지
    public StateDictionary.TeamID teamID;
    public Tutorial_AISystem aiSystem;
    public bool amIreceiver = false; //패스를 받는 선수를 체크

    public bool curUserInput = false;

    public BasketBall_Tutorial ball;
    public GameObject leftHand;
    /// <summary>
    /// Both hand objects are filled in by Tutorial_Hand when it finds this player among its
    /// ancestors.
    /// </summary>
    public GameObject rightHand;
    public PlayerAnimationControl_Tutorial animationControl_Tutorial;
    public PlayerMovingControl_Tutorial movingControl_Tutorial;
    

    // calulated every 0.1 seconds
    public float distanceFromOurGoal;
    /// <summary>
    /// Ground distance ignores height, unlike distanceFromBall.
    /// </summary>
    public float groundDistanceFromBall;
    public float distanceFromBall;
    public Vector3 ballDirection;
    /// <summary>
    /// Seconds the free or shot ball has stayed in front of the player; reset to 0 otherwise.
    /// </summary>
    public float ballWatchingTime;


    public Vector3 enemyGoalDirection;
    public Vector3 ourGoalDirection;
    public Transform destinationBall;

    // move speed
    public Vector3 velocity;
    public float maxSpeed;
    public float speed;
    public float angle;
    public Tutorial_AISystem aiSystemPrefab;

    public bool is_Tutorial_Started = false;
    #endregion
    public StateDictionary.PersonalActionState actionState;
    
    public Transform headBone;
    public Tutorial_BoosterEffect boosterEffect;

    public TutorialManager _Tutorial_Mgr;
    float previousTime;
    float deltaTime;

    public bool is_NPC_Tutorial;
    public GameObject[] block_Colliders;
    #region unity callbacks

    void Awake()
    {
        ballWatchingTime = 0f;

        Init_AISystem();

        movingControl_Tutorial = GetComponent<PlayerMovingControl_Tutorial>();
        if(movingControl_Tutorial != null)
            movingControl_Tutorial.player = this; // circular connection

        amIreceiver = false;
    }

    public void Init_AISystem()
    {
        // An existing AI system object is destroyed first, so calling this again leaves one
        // instance.
        if(aiSystem != null)
        {
            Destroy(aiSystem.gameObject);
        }
        if (aiSystemPrefab != null)
        {
            aiSystem = Instantiate(aiSystemPrefab);
            aiSystem.transform.parent = transform;
        }
        if (aiSystem)
        {
            aiSystem.player = this;
            aiSystem._Tutorial_Mgr = _Tutorial_Mgr;
            // The states learn their player in Start, but the moving control's first pass may call
            // the current state before that.
            foreach (Tutorial_AIState state in aiSystem.GetComponentsInChildren<Tutorial_AIState>(true))
                state.player = this;
        }
    }

    // Use this for initialization
    void Start ()
    {
        previousTime = Time.time;

        StartCoroutine(PlayerInfoUpdate());
	
	}

    
    IEnumerator PlayerInfoUpdate()
    {
        // The first pass waits for the end of the first frame and the following physics step.
        yield return new WaitForEndOfFrame();
        yield return new WaitForFixedUpdate();

        while (true)
        {
            if (!is_Tutorial_Started)
            {
                // Keeping previousTime current while waiting makes the first deltaTime after the
                // start cover one period, not the whole wait.
                previousTime = Time.time;
                yield return null;
                continue;
            }

            deltaTime = Time.time - previousTime;
            previousTime = Time.time;

            UpdateBallPosition();
            if (ball != null && (ball.state == StateDictionary.BallState.FREE || ball.state == StateDictionary.BallState.SHOOTING_BALL))
            {
                // A positive dot product means the ball lies less than 90 degrees off the facing
                // direction, counting height too; three such ticks add about 0.3 seconds.
                if (Vector3.Dot(transform.forward, ballDirection) > 0f)
                {
                    ballWatchingTime += deltaTime;
                }
                else
                {
                    ballWatchingTime = 0f;
                }
            }
            else
            {
                ballWatchingTime = 0f;
            }

            yield return new WaitForSeconds(loopPeriod);
        }
    }

    #endregion

    #region methods

    void UpdateBallPosition()
    {
		if(ball == null) return;
		
        Vector3 toBall = ball.transform.position - transform.position;
        distanceFromBall = toBall.magnitude;
        // ballDirection is normalized before height is zeroed, so it keeps the vertical component.
        ballDirection = toBall.normalized;
        toBall.y = 0f;
        groundDistanceFromBall = toBall.magnitude;
    }

    public void block_Collider_Enable()
    {
        if(block_Colliders != null)
        {
            for (int i = 0; i < block_Colliders.Length; i++)
            {
                // Each entry must carry a BoxCollider.
                block_Colliders[i].GetComponent<BoxCollider>().enabled = true;
            }
        }
    }
    public void block_Collider_Disable()
    {
        if(block_Colliders != null)
        {
            for (int i = 0; i < block_Colliders.Length; i++)
            {
                block_Colliders[i].GetComponent<BoxCollider>().enabled = false;
            }
        }
        
    }
    #endregion
}
