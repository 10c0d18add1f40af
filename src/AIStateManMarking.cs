/*
 * Drives an AI defender that follows one opponent while the other team holds the ball. Each Update
 * gets a target from Get_DefenceTargetPlayer and steers to one of two spots. A target whose
 * locationDegree is below defensiveDegree and who lacks the ball gets a loose spot, either a help
 * point or a side offset. Any other target gets a point 1.4 units toward our goal. A random pause,
 * set by aiDifficultData, can freeze the defender in the marking pose; the three timer fields hold
 * that pause and are zeroed on entry and exit. User-controlled players skip the steering and are
 * animated only through the two callbacks.
 */
using UnityEngine;

public class AIStateManMarking : AIState {

    /// <summary>
    /// Opponent being marked. It is refreshed on every Update and idle callback; when it is null
    /// all steering below is skipped.
    /// </summary>
    public _PlayerInfo targetPlayer;
	UnityEngine.Vector3 target ;
	/// <summary>
	/// Threshold on the target's locationDegree. A target below it and without the ball gets a
	/// loose help spot; otherwise the defender marks it tightly on the goal side.
	/// </summary>
	public float defensiveDegree = 1.7f;

	/// <summary>
	/// Start time and length in seconds of the current pause. The pause lasts while
	/// realtimeSinceStartup minus prevIgnoreMarkingTime is not above ignoreMarkingTime.
	/// </summary>
	float prevIgnoreMarkingTime = 0;
	float ignoreMarkingTime = 0;
	/// <summary>
	/// Time of the last pause roll; rolls happen at most once per 2 seconds.
	/// </summary>
	float prevCheckIgnoreTime = 0;

	public override void InitState()
	{
		stateEnum = StateDictionary.AIState.AISTATE_MANMARKING;
	}

	public override bool Check_CanUserInputAction(UIEventEnum_Action action)
	{
		return true;
	}
	
	/// <summary>
	/// These callbacks animate only user-controlled players; AI players get their animation at the
	/// end of Update.
	/// </summary>
	public override void Callback_PlayRunAnimation()
	{
		if ( player.curUserInput == true ) {
			player.animationControl.CrossFade_StateName( StateDictionary.PlayerAnimationState.Run, 0.1f, true );
		}
	}
	
	public override void Callback_PlayIdleAnimation()
	{
		if ( player.curUserInput == true ) {
			targetPlayer = Get_DefenceTargetPlayer();
			// Within 3 units of a target the marking pose plays, farther away or with none the idle pose.
			if( targetPlayer && Vector3.Distance( targetPlayer.transform.position, player.transform.position ) < 3f ) {
				player.animationControl.CrossFade_StateName( StateDictionary.PlayerAnimationState.Marking, 0.2f, true );
			} else {
				player.animationControl.CrossFade_StateName( StateDictionary.PlayerAnimationState.Idle, 0.2f, true );
			}
		}
	}
	
	
	void Update()
	{
		if( true == CheckChildren() ) {
			return;
		}

		// User-controlled players move by input, so the AI steering below does not run for them.
		if ( player.curUserInput == true )
		{
			return;
		}
		
		
		if ( player != null )
		{
			int enemyPlayerCount = player.team.enemyTeam.player.Length;
			targetPlayer = Get_DefenceTargetPlayer();
			
			if (targetPlayer)
			{
				if ( (targetPlayer.locationDegree < defensiveDegree) && !targetPlayer.havingBall )
				{
					
					// Deep help spot: the average of our goal, every active enemy, and the target
					// a second time.
					if( targetPlayer.locationDegree <= 1.1f ) {
						target = player.team.ourGoal.position;
						target.y = 0f;
						int activeEnemyCount = 0;
						for( int i = 0; i < enemyPlayerCount; i++ ) {
							if( !player.team.enemyTeam.player[i].gameObject.activeInHierarchy ) continue;
							_PlayerInfo enemy = player.team.enemyTeam.player[i];
							target = target + enemy.transform.position;
							activeEnemyCount++;
						}
						
						target = target + targetPlayer.transform.position;
						// The divisor also counts the goal and the extra target term. Example:
						// goal (0,0,-12), three active enemies summing to (3,0,-18) and target
						// (1,0,-6) give a sum of (4,0,-36), which over 5 is (0.8,0,-7.2).
						target = target/(activeEnemyCount+2);
					} else {
						// The spot is the target shifted 1.4 units in x toward x = 0. For example,
						// x = 4 becomes 2.6 and x = -4 becomes -2.6, while a target at x = 0.5
						// ends at -0.9.
						target = targetPlayer.transform.position;
						if( target.x < 0f ) {
							target.x += 1.4f;
						} else {
							target.x -= 1.4f;
						}
					}
					
					if ( player.curUserInput == false )
					{
						// Outside a pause, a new roll is taken only when more than 2 seconds have
						// passed since the last one; between rolls the defender keeps moving to
						// the spot.
						if( Time.realtimeSinceStartup-prevIgnoreMarkingTime > ignoreMarkingTime ) {
							float del = Time.realtimeSinceStartup-prevCheckIgnoreTime;
							if( del > 2f ) {
								prevCheckIgnoreTime = Time.realtimeSinceStartup;
								
								// The range 0.1 to 100 makes followIgnoreProbability a percentage:
								// 25 pauses about one roll in four. Each pause lasts a random time
								// between followIgnoreTimeMin and followIgnoreTimeMax.
								float dice = Random.Range( 0.1f, 100f );
								if( dice <= player.aiDifficultData.followIgnoreProbability ) {
									prevIgnoreMarkingTime = Time.realtimeSinceStartup;
									ignoreMarkingTime = Random.Range( player.aiDifficultData.followIgnoreTimeMin, player.aiDifficultData.followIgnoreTimeMax );
									
									player.movingControl.Stop();
									player.animationControl.CrossFade_StateName( StateDictionary.PlayerAnimationState.Marking, 0.2f, true );
									return;
								}
								
								player.movingControl.MoveTo( target );
								player.movingControl.ClearLookTarget();
							} else {
								player.movingControl.MoveTo( target );
								player.movingControl.ClearLookTarget();
							}
						} else {
							// During a pause the defender stands still in the marking pose and
							// skips the animation choice at the end.
							player.movingControl.Stop();
							player.animationControl.CrossFade_StateName( StateDictionary.PlayerAnimationState.Marking, 0.2f, true );
							return;
						}
					}
				}
				else
				{
					// Same pause timing and 2-second roll as above, but here the spot is tight
					// marking.
					if( player.curUserInput == false && Time.realtimeSinceStartup-prevIgnoreMarkingTime > ignoreMarkingTime) {
						float del = Time.realtimeSinceStartup-prevCheckIgnoreTime;
						if( del > 2f ) {
							
							prevCheckIgnoreTime = Time.realtimeSinceStartup;
							
							float dice = Random.Range( 0.1f, 100f );
							if( dice <= player.aiDifficultData.followIgnoreProbability ) {
								prevIgnoreMarkingTime = Time.realtimeSinceStartup;
								ignoreMarkingTime = Random.Range( player.aiDifficultData.followIgnoreTimeMin, player.aiDifficultData.followIgnoreTimeMax );
								
								player.movingControl.Stop();
								player.animationControl.CrossFade_StateName( StateDictionary.PlayerAnimationState.Marking, 0.2f, true );
								return;
							}
							
							// The spot is 1.4 units from the target along the flattened direction
							// to our goal, which keeps the defender between the target and the
							// goal.
							Vector3 ourGoalToTarget = player.team.ourGoal.position - targetPlayer.transform.position;
							ourGoalToTarget.y = 0f;
							ourGoalToTarget.Normalize();							
							target = targetPlayer.transform.position + ourGoalToTarget * 1.4f;
							player.movingControl.MoveTo(target);
							
							// cosTheta measures how much the target faces the defender. Looking
							// starts at 0.7 or more and stops at 0.4 or less, or when the defender
							// is stopped. Between 0.4 and 0.7 the current choice is kept, so the
							// look target does not flicker.
							Vector3 targetToPlayer = player.transform.position - targetPlayer.transform.position;
							targetToPlayer.Normalize();
							float cosTheta = Vector3.Dot(targetToPlayer, targetPlayer.transform.forward);
							if (player.movingControl.lookTarget != null)
							{
								if (player.speed <= 0.001f || cosTheta <= 0.4f)
								{
									player.movingControl.ClearLookTarget();
								}
							}
							else
							{
								if (cosTheta >= 0.7f)
								{
									player.movingControl.LookAt(targetPlayer.transform); 
								}
							}
						} else {
							// Between rolls the same tight-marking steering runs every frame.
							Vector3 ourGoalToTarget = player.team.ourGoal.position - targetPlayer.transform.position;
							ourGoalToTarget.y = 0f;
							ourGoalToTarget.Normalize();							
							target = targetPlayer.transform.position + ourGoalToTarget * 1.4f;
							player.movingControl.MoveTo(target);
							
							Vector3 targetToPlayer = player.transform.position - targetPlayer.transform.position;
							targetToPlayer.Normalize();
							float cosTheta = Vector3.Dot(targetToPlayer, targetPlayer.transform.forward);
							if (player.movingControl.lookTarget != null)
							{
								if (player.speed <= 0.001f || cosTheta <= 0.4f)
								{
									player.movingControl.ClearLookTarget();
								}
							}
							else
							{
								if (cosTheta >= 0.7f)
								{
									player.movingControl.LookAt(targetPlayer.transform); 
								}
							}					
						}
						
					} else {
						player.movingControl.Stop();
						player.animationControl.CrossFade_StateName( StateDictionary.PlayerAnimationState.Marking, 0.2f, true );
						return;
					}
				}
			}
			
			// Below speed 1 and within 3 units of a target, turn to face it in the marking pose.
			// Otherwise play the run animation.
			if( player.speed < 1f ) {
				if( targetPlayer && Vector3.Distance( targetPlayer.transform.position, player.transform.position ) < 3f ) {
					player.transform.forward = targetPlayer.transform.position - player.transform.position;
					player.animationControl.CrossFade_StateName( StateDictionary.PlayerAnimationState.Marking, 0.2f, true );
				} else {
					player.animationControl.CrossFade_StateName( StateDictionary.PlayerAnimationState.Run, 0.1f, true );
				}
				
			} else {
				player.animationControl.CrossFade_StateName( StateDictionary.PlayerAnimationState.Run, 0.1f, true );
			}
		}
	}
	
	
	/// <summary>
	/// Selectable only while the ball belongs to a team and neither this player nor its team holds
	/// it, that is, while defending.
	/// </summary>
	public override bool CheckCondition()
	{
		if ( player.ball.state == StateDictionary.BallState.BELONG_TO_SOUTH || player.ball.state == StateDictionary.BallState.BELONG_TO_NORTH ) {
			if ( player.team.havingBall == false && player.havingBall == false ) {
				return true;
			}
		}

		return false;
	}
	
	public override void StopState()
	{
		prevIgnoreMarkingTime = 0;	
		ignoreMarkingTime = 0;
		prevCheckIgnoreTime = 0;
	}
		
	/// <summary>
	/// Zeroing the timers ends any pause. Once the app has run for 2 seconds, this also lets the
	/// first AI Update roll at once. User-controlled players have every movement order cleared; AI
	/// players keep their move and lose only their look target.
	/// </summary>
	public override void ActionState()
	{
		prevIgnoreMarkingTime = 0;	
		ignoreMarkingTime = 0;
		prevCheckIgnoreTime = 0;
		
		if( player.curUserInput == true ) {
			player.movingControl.AllClear();
		} else {
			player.movingControl.ClearLookTarget();		
		}
	}
}
