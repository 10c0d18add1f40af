/*
 * Finds the owning _PlayerInfo_Tutorial by walking up the transform parents and registers this
 * object as that player's left or right hand. Each physics step then sets the player's matching
 * touching flag from the hand's distance to the ball. The ball is copied from the player lazily,
 * so the step that caches it does no distance check.
 */
using UnityEngine;

public class Hand_Tutorial : MonoBehaviour 
{
    public _PlayerInfo_Tutorial player;
    private BasketBall_Tutorial ball;
    public bool isLeftHand;
    /// <summary>
    /// Compared with the center-to-hand distance; 0.79 counts as touching and 0.8 does not.
    /// </summary>
    public const float touchRadius = 0.8f;
    public float distanceFromBall;
    public bool isBoosterEffectDummy;

    void Awake()
    {
        Set_PlayerInfo();
    }

    void Start()
    {
        // A second lookup in case Awake found no player.
        if (player == null)
        {
            Set_PlayerInfo();
        }
    }

    void Set_PlayerInfo()
    {
        if (player == null)
        {
            Transform parent = transform;
            // The walk starts at this object itself and stops at the first match or at the root;
            // if nothing matches, player stays null.
            while(player == null)
            {
                player = parent.GetComponent<_PlayerInfo_Tutorial>();
                if (parent.parent)
                {
                    parent = parent.parent;
                }
                else
                {
                    break;
                }
            }
        }
        // Dummy hands and hands without a player skip registration so they do not take the hand
        // slots.
        if(!player || isBoosterEffectDummy)
        {
            return;
        }
        if (isLeftHand)
        {
            // Only an empty slot is filled, so the first hand to register keeps it.
            if (player.leftHand == null)
            {
                player.leftHand = gameObject;
            }
        }
        else
        {
            if (player.rightHand == null)
            {
                player.rightHand = gameObject;
            }
        }
        
    }

    void FixedUpdate()
    {
        if(!player || isBoosterEffectDummy)
        {
            return;
        }
        if(!ball)
        {
            ball = player.ball;
            return;
        }
        distanceFromBall = Vector3.Distance(ball.transform.position, transform.position);
        
        if(distanceFromBall < touchRadius)
        {
            if(isLeftHand)
            {
                player.leftHandTouchingBall = true;
            }
            else
            {
                player.rightHandTouchingBall = true;
            }
        }
        else
        {
            if (isLeftHand)
            {
                player.leftHandTouchingBall = false;
            }
            else
            {
                player.rightHandTouchingBall = false;
            }
        }
    }
}
