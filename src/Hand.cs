/*
 * Tracks whether one hand of a player is within 0.8 units of the ball and decides a jump ball. On
 * Awake, or again on Start if needed, the hand finds its player and registers itself as the left
 * or right hand. Each physics step then sets that hand's touching flag. During a jump ball, the
 * first hand to touch the ball while it falls wins it for its team, which also starts the game
 * timer. Booster-effect dummies skip both registration and ball checks.
 */
using UnityEngine;

public class Hand : MonoBehaviour {
	
	public const float touchRadius = 0.8f;
	
	public _PlayerInfo player;
	private BasketBall ball;
	
	public bool isLeftHand = false;
	public float distanceFromBall;
	public bool isBoosterEffectDummy = false;
	
	void Awake()
	{
		Set_PlayerInfo();
	}
	
	void Start () {
		if(player == null)
		{
			Set_PlayerInfo();
		}
	}
	
	void Set_PlayerInfo()
	{
		if(player == null)
		{
			Transform currT = this.transform;
			// Checks this object first, then each parent up to the root; player stays null if none
			// has a _PlayerInfo.
			while(player == null)
			{
				player = currT.GetComponent<_PlayerInfo>();
				if(currT.parent != null)
				{
					currT = currT.parent;
				}
				else
				{
					break;	
				}
			}
		}
		
		if(player != null && !isBoosterEffectDummy)
		{
			if(isLeftHand)
			{
				player.leftHand = this.gameObject;
			}
			else
			{
				player.rightHand = this.gameObject;	
			}
		}
	}
	
	void FixedUpdate () 
	{
		if(player && !isBoosterEffectDummy)
		{
			// The ball is only cached on this step; distance checks start on the next step.
			if(!ball)
			{
				ball = player.ball; 
			}
			else
			{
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
					
					if(ball.state == StateDictionary.BallState.JUMP_BALL)
					{
						if(ball.GetComponent<Rigidbody>().velocity.y < 0)
						{
							player.inPlay.gameRule.Set_JumpBallTeam(player.teamID);
							player.inPlay.enableGameTimer = true;	
							
							ball.state = StateDictionary.BallState.FREE;
							// Sends the ball away from the hand at twice their offset, minus 6.5
							// along the player's facing. Example: ball 0.5 above the hand, facing
							// +z, gives (0,1,-6.5).
							ball.GetComponent<Rigidbody>().velocity = (ball.transform.position - transform.position) * 2f - player.transform.forward * 6.5f;
						}
					}
				}
				else
				{
					if(isLeftHand)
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
		
	}
		

}
