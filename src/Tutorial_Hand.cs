/*
 * Tracks whether one hand of a tutorial player is within reach of the ball. Each hand finds its
 * _PlayerInfo_Tutorial among its ancestors and registers itself as that player's left or right
 * hand. Each physics step it writes the matching touching flag. Booster afterimage copies set
 * isBoosterEffectDummy and stay out of both steps.
 */
using UnityEngine;

public class Tutorial_Hand : MonoBehaviour {
    public const float touchRadius = 0.8f;

    public _PlayerInfo_Tutorial player;
    BasketBall_Tutorial ball;
    public bool isLeftHand;
    public float distanceFromBall;
    public bool isBoosterEffectDummy;

    // Awake : 부모설정이 끝난후 호출됨
    void Awake()
    {
        
        Set_PlayerInfo();
    }

    void Start()
    {
        if(player == null)
        {
            Set_PlayerInfo();
        }
    }

    void Set_PlayerInfo()
    {
        if(player == null)
        {
            Transform parent = transform;
            // Checks this object first, then each ancestor, stopping at the root; player stays
            // null if none has the component.
            while (player == null)
            {
                player = parent.GetComponent<_PlayerInfo_Tutorial>();
                if (parent.parent != null)
                    parent = parent.parent;
                else
                    break;
            }
        }
        
        if (player != null && isBoosterEffectDummy == false)
        {
            if (isLeftHand)
                player.leftHand = gameObject;
            else
                player.rightHand = gameObject;
        }
    }
	
	void FixedUpdate () {
        if (player && isBoosterEffectDummy == false)
        {
            // The first step only caches the player's ball; measuring starts on the next step.
            if (!ball)
            {
                ball = player.ball;
                return;
            }

            distanceFromBall = Vector3.Distance(ball.transform.position, transform.position);

            // Example: a distance of 0.5 is under touchRadius 0.8, so the flag is set.
            if (distanceFromBall < touchRadius)
            {
                if (isLeftHand)
                    player.leftHandTouchingBall = true;
                else
                    player.rightHandTouchingBall = true;
            }
            else
            {
                if (isLeftHand)
                    player.leftHandTouchingBall = false;
                else
                    player.rightHandTouchingBall = false;
            }
        }
	}
}
