/*
 * Runs a pass by the ball carrier. CheckCondition decides whether to pass and picks the receiver.
 * ActionState fixes the ball in the right hand, chooses a direct, bounce or lob pass and starts
 * the matching animation. FixedUpdate turns the passer until the animation control raises
 * enablePass, then launches the ball and changes to roaming. Each launch sets a ballistic
 * Rigidbody velocity so the ball reaches its aim point after a flight time that grows with
 * distance within fixed bounds; the receiver is then switched to its receive state.
 */
using UnityEngine;

public class AIStatePass : AIState {
	float passDistance;
	
	public _PlayerInfo receiver;
	public StateDictionary.PassWayState passWay;

	/// <summary>
	/// Count from GetEnemyCountOnPassRoute; a nonzero count turns a short pass into a bounce pass.
	/// </summary>
	public int enemyOnPassRoute;
	/// <summary>
	/// Last counted route enemy that is also a neighbor of the passer or the receiver. It keeps its
	/// old value when no enemy qualifies.
	/// </summary>
	public _PlayerInfo passRouteEnemy;

	/// <summary>
	/// Facing the passer eases toward before release; set in ActionState.
	/// </summary>
	Quaternion passLookDir;
	/// <summary>
	/// State entered right after the ball leaves the hand.
	/// </summary>
	public AIState roaming;
	/// <summary>
	/// Distance in world units below which a pass is direct or bounce. Beyond it the receiver's
	/// lead point is checked, and a lob is used if that is still too far.
	/// </summary>
	public const float shortPassMaxDistance = 10f;
	BasketBall		ball;		

	/// <summary>
	/// Time of the last refused pass; another refusal needs passIgnoreTime seconds after it.
	/// </summary>
	float prevIgnorePassTime = 0;

	public override void InitState()
	{
		stateEnum = StateDictionary.AIState.AISTATE_PASS;
	}

	public override bool Check_CanUserInputAction(UIEventEnum_Action action)
	{
		return false;
	}
	
	void FixedUpdate()
	{
		if ( player.inPlay.playState != StateDictionary.PlayState.PLAY )
			return;
		
		if( true == CheckChildren() ) {
			return;
		}
		
		// enablePass is a one-shot flag. Clearing it before Pass keeps the ball from being
		// launched twice.
		if (player.animationControl.enablePass)
		{
			player.animationControl.enablePass = false;
			Pass();
			ChangeTo(roaming);
		}
		else
		{
			if( passWay!=StateDictionary.PassWayState.ARIRANG_PASS ) {
				// Lerp by 0.3 closes 30% of the remaining turn each physics step. A lob already
				// faces the receiver, so it is skipped.
				player.transform.rotation = Quaternion.Lerp( player.transform.rotation, passLookDir, 0.3f);
			}
		}
	}
	
	public override bool CheckCondition()
	{
	
		if (player.curUserInput == true)
		{
			return false;
		}
		
		if( player.inPlay.enableThrow == false ) {
			return false;
		}
		
		if (player.havingBall)
		{
			
			// This is a forced pass, from an out-of-play ball or a shouldPass request. The refusal
			// roll applies only while the ball is in play, so an inbound always passes once a
			// receiver exists and the cooldown is over.
			if (player.ball.state == StateDictionary.BallState.OUT_OF_PLAY || player.shouldPass )
			{		
				// 베스트 리시버를 고른다. 
				receiver = player.team.UpdateBestPassReceiver(player);
				player.team.passReceiver = receiver;
				
				if ( receiver != null && Time.realtimeSinceStartup - prevIgnorePassTime > player.aiDifficultData.passIgnoreTime)
				{	
					// The range 0.1 to 100 makes passIgnoreProbability a percentage chance to hold
					// the ball for now.
					float dice = Random.Range( 0.1f, 100f );
					if( dice <= player.aiDifficultData.passIgnoreProbability && player.ball.state != StateDictionary.BallState.OUT_OF_PLAY ) {
						prevIgnorePassTime = Time.realtimeSinceStartup;
						return false;
					}
					
					return true;
				}
			}
			else
			{
				// (1) 공을 갖고 있고
				if (player.havingBall && !player.animationControl.isJumping && player.havingBallBonus < 2.5f )
				{
					// (2) 공을 갖고 있는 팀 내에서 베스트 리시버가 내가 아니면
					if ( player != player.team.inBestPositionToAttack || player.openDegree < 1.5f)
					{
						// (3) 공을 갖고 있는 팀 내에서 베스트 리시버로 선정된 사람을 결정한다.
						receiver = player.team.UpdateBestPassReceiver(player);
						player.team.passReceiver = receiver;

						// The receiver must have openDegree above 3 and be more than 3 units away.
						// If the passer's locationDegree is 1 or more, the receiver's must also be
						// above 1.
						if (receiver != null && receiver.openDegree > 3f && Vector3.Distance (player.transform.position, receiver.transform.position) > 3f)
						{
							if( player.locationDegree >= 1 ) {
								// (4) 자신이 수비수가 밀집되어 있는 공간에 있고, 리시버가 그렇지 않은 깊숙한 곳에 있으면 패스한다.
								if ( receiver.locationDegree > 1 && Time.realtimeSinceStartup - prevIgnorePassTime > player.aiDifficultData.passIgnoreTime)
								{
									float dice = Random.Range( 0.1f, 100f );
									if( dice <= player.aiDifficultData.passIgnoreProbability ) {
										prevIgnorePassTime = Time.realtimeSinceStartup;
										return false;
									}
				
									return true;
								}
							} else {
								if(  Time.realtimeSinceStartup - prevIgnorePassTime > player.aiDifficultData.passIgnoreTime  ) {
									float dice = Random.Range( 0.1f, 100f );
									if( dice <= player.aiDifficultData.passIgnoreProbability ) {
										prevIgnorePassTime = Time.realtimeSinceStartup;
										return false;
									}
				
									return true;
								}
							}
						}
					}
				}
			}
		}

		return false;
	}
	
	public override void StopState()
	{
		// Clears the request so that a later forced pass needs a new one.
		player.shouldPass = false;
	}
		
	public override void ActionState()
	{
		
		// Falls back to a fresh pick. Every CheckCondition path that returns true has already
		// stored a non-null receiver here.
		if( player.team.passReceiver == null ) {
			receiver = player.team.passReceiver = player.team.UpdateBestPassReceiver(player);
		}
		
		player.inPlay.enableGameTimer = true;
		player.inPlay.gameRule.curHalfCourtViolation = false;
		
		receiver = player.team.passReceiver;
		ball = player.ball;
		
		// The ball stays parented to the right hand until Pass unparents it.
		ball.transform.parent = player.rightHand.transform;
		ball.transform.localPosition = new Vector3(0, 0.1f, 0.25f);		
		
		player.movingControl.LookAt(receiver.transform);
		player.movingControl.Stop();
	
		
		// * 패스할 타입을 결정한다.
		SelectWayAndPass();
				
		// * 결정된 타입에 따른 애니메이션을 지정한다.
		switch (passWay)
		{
			case StateDictionary.PassWayState.DIRECT_PASS:
				player.animationControl.Set_BallToAnimationBone();
				player.animationControl.Play_StateName( StateDictionary.PlayerAnimationState.Pass, false);			
				break;
				
			case StateDictionary.PassWayState.BOUND_PASS:
				player.animationControl.Set_BallToAnimationBone();
				player.animationControl.Play_StateName( StateDictionary.PlayerAnimationState.Pass, false);			
				break;
				
			case StateDictionary.PassWayState.ARIRANG_PASS:
				player.animationControl.Set_BallToAnimationBone();		
				player.animationControl.Play_StateName( StateDictionary.PlayerAnimationState.Throw, false);	
				break;

			default:
				break;
		}
		
	
		Team enemyTeam = player.team.enemyTeam;
		Vector3 dir = receiver.transform.position - player.transform.position;
		dir.Normalize();
		
		// The default aim is straight at the receiver. An enemy within 2 units that is ahead of
		// the passer changes it below.
		passLookDir = Quaternion.LookRotation( dir );
		// 패스 라인에 적이 날쌔회를 치는 놈이 없는지에 대한.~
		// 있을 경우 (1) 패스 라인의 코스를 반대 대각선 쪽으로 방향 수정 해야 함. 
		for( int i = 0, enemyPlayerCount = enemyTeam.player.Length; i < enemyPlayerCount; i++ ) {
			if( !enemyTeam.player[i].gameObject.activeInHierarchy ) continue;
			_PlayerInfo enemy = enemyTeam.player[i];
			
			Vector3 passToEnemy = enemy.transform.position-player.transform.position;
			float enemyDistance = passToEnemy.magnitude;
			
			if ( enemyDistance < 2f  ) {
				
				// passToEnemy is not normalized, so this checks that the enemy is more than 0.2
				// units ahead along the pass line. The passer then faces the sum of the pass
				// direction and the direction away from that enemy, turning aside from it. Only
				// the first such enemy counts.
				float cosTheta = Vector3.Dot(passToEnemy, dir);
				if( cosTheta > 0.2f ) {
					Vector3 passDir = dir;
					passDir.Normalize();
					
					//적의 방향					
					Vector3 enemyToPassPlayerDir = -passToEnemy.normalized;					
					Vector3 sumTwoDir = enemyToPassPlayerDir + passDir;
					sumTwoDir.Normalize();
					
					passLookDir = Quaternion.LookRotation( sumTwoDir );
					break;
				}
			}
		}			
		
		// 에어리언 패스 일때 받는 놈을 바라 본다.
		if( passWay == StateDictionary.PassWayState.ARIRANG_PASS ) {
			// A lob faces the receiver at once instead of easing toward it in FixedUpdate.
			player.movingControl.AllClear();
			player.movingControl.LookAt(receiver.transform);
			
			player.transform.forward = receiver.transform.position - player.transform.position;
		}
	}
	private void Pass()
	{
		// With game events disabled nothing is released, but FixedUpdate still changes to roaming.
		if (UI_GameEvent.Instance.enableEvent == false) return;
		
		ball.state = StateDictionary.BallState.PASS;
		// The ball leaves the hand and becomes a physics body before a pass method sets its
		// velocity.
		ball.GetComponent<Rigidbody>().isKinematic = false;

		ball.transform.parent = null;
		player.havingBall = false;
		player.team.LostBall();
		
		switch (passWay)
		{
			case StateDictionary.PassWayState.DIRECT_PASS:
				DirectPass();
				
				break;
				
			case StateDictionary.PassWayState.BOUND_PASS:
				BoundPass();
				break;
				
			case StateDictionary.PassWayState.ARIRANG_PASS:
				ArirangPass();
				break;

			default:
				break;
		}
		
		// The receiver is switched after the launch, when its passTarget is already set.
		receiver.amIreceiver = true;
		receiver.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_RECEIVE, false);
		
		if( player.team.isUserTeam ) {
			StateDictionary.TeamID playerTeamId = StateDictionary.TeamID.NONE;
			if( player.animationControl.modelColor == CharacterModelColor.ModelColor_Red ) {
				playerTeamId = StateDictionary.TeamID.SOUTH_TEAM;
			} else if( player.animationControl.modelColor == CharacterModelColor.ModelColor_Blue ) {
				playerTeamId = StateDictionary.TeamID.NORTH_TEAM;
			}
			
		}
		
		Sound_Manager.PlaySound_Effect( SoundClipType.SoundClipType_Pass );
	}
	
	private void SelectWayAndPass()
	{
		// Example: a receiver 12 units away running toward the passer at 3 units/s has a lead
		// point 12 - 2.4 = 9.6 away, under 10, so the pass is direct or bounce. Running away it
		// would be 14.4 away, giving a lob. The enemy count always uses the receiver's current
		// position.
		passDistance = Vector3.Distance(receiver.transform.position, player.transform.position);
		enemyOnPassRoute = GetEnemyCountOnPassRoute(player.transform.position, receiver.transform.position);
		if (passDistance < shortPassMaxDistance)
		{
			if (enemyOnPassRoute == 0)  // 짧은 거리에 적이 없다 : picked.
			{
				passWay = StateDictionary.PassWayState.DIRECT_PASS;
			}
			else               // 짧은 거리에 적이 있다 : SELECTED.
			{
				passWay = StateDictionary.PassWayState.BOUND_PASS;
			}
		}
		else // 거리가 멀어서 직접 받을 수 없음. 즉 적당한 거리로 슛백 해서 날린다. 
		{
			Vector3 InstancePassTarget = receiver.transform.position + receiver.velocity*0.8f;
			
			passDistance = Vector3.Distance(InstancePassTarget, player.transform.position);
			if (passDistance < shortPassMaxDistance)  // 위에 내용과 같다.
			{
				if (enemyOnPassRoute == 0)
				{
					passWay = StateDictionary.PassWayState.DIRECT_PASS;
				}
				else
				{
					passWay = StateDictionary.PassWayState.BOUND_PASS;
				}
			}
			else                                      // 받는 사람이 달리고 있고 그 사이의 거리도 비교적 멀다.
			{
				passWay = StateDictionary.PassWayState.ARIRANG_PASS;
			}
		}
	}
	
	private void DirectPass()
	{
		// The aim is where the receiver will be after the flight at its forward speed, at a height
		// of 1.6.
		float flyingTime = GetFlyingTime(ball.transform.position, receiver.transform.position, 0.2f, 0.7f, 0.3f);

        Vector3 destination = receiver.transform.position + receiver.transform.forward * receiver.movingControl.forwardSpeed * flyingTime;
        destination.y = 1.6f; //* 직접 패스는 겨드랑이로 준다.
        destination = TrimDestination(destination);

        receiver.passTarget = destination;
        receiver.passTarget.y = 0;
		// Ballistic launch: with v = delta/t - g*t/2, the ball is at start + v*t + g*t*t/2 =
		// destination after t seconds. Example: delta (0,0,4), t = 0.5 and g = (0,-9.81,0) give v
		// = (0, 2.45, 8).
		Vector3 delta = destination - ball.transform.position;
		Vector3 v1 = delta/flyingTime - Physics.gravity * flyingTime * 0.5f;
		float v0 = v1.magnitude;
		v1 = v1.normalized * v0;
		ball.GetComponent<Rigidbody>().velocity = v1;
	}
	
	private void BoundPass()
	{
		// The receiver's lead uses twice the flight time, because t covers only the leg to the
		// bounce point.
		float flyingTime = GetFlyingTime(ball.transform.position, receiver.transform.position, 0.25f, 0.35f, 0.1f);
		
		receiver.passTarget = receiver.transform.position + receiver.transform.forward * receiver.movingControl.forwardSpeed * (flyingTime*2);
		receiver.passTarget.y =0;
		receiver.passTarget = TrimDestination(receiver.passTarget);

		// The bounce point is halfway between the passer and the receiver's target, 0.3 above the
		// floor, and the launch reaches it after t.
		Vector3 dest = (receiver.passTarget+player.transform.position) * 0.5f;
		dest.y = 0.3f;
		Vector3 delta = dest - ball.transform.position;
		Vector3 v1 = delta/flyingTime - Physics.gravity * flyingTime * 0.5f;
		float v0 = v1.magnitude;
		v1 = v1.normalized * v0;
		ball.GetComponent<Rigidbody>().velocity = v1;
		// Set after Pass has set PASS, so the ball ends marked as a bounce pass.
		ball.state = StateDictionary.BallState.BOUNDPASS;
	}

	private void ArirangPass()
	{
		// A lob aims at the receiver's current position with no lead, at a height of 1.5. Unlike
		// the other passes, passTarget keeps the trimmed height.
		Vector3 destination = receiver.transform.position;
		receiver.passTarget = destination;
		receiver.passTarget.y =0f;
		destination = receiver.passTarget;
		destination.y = 1.5f;
		receiver.passTarget = destination = TrimDestination(destination);
		// The flight time is computed from the trimmed destination and lies between 0.5 and 1
		// second.
		float flyingTime = GetFlyingTime( ball.transform.position, destination, 0.5f, 1f, 0.1f);	
		
		Vector3 delta = destination - ball.transform.position;
		Vector3 v1 = delta/flyingTime - Physics.gravity * flyingTime * 0.5f;
		float v0 = v1.magnitude;
		v1 = v1.normalized * v0;
		
		ball.GetComponent<Rigidbody>().velocity = v1;
	}
	
	// 시작점 * 종점 * 각 시나리오에 따른 max min * 적용할 거리 팩터
	private float GetFlyingTime(Vector3 start, Vector3 end, float min, float max, float factor)
	{
		// Rewritten, t = max - 1/(factor*distance + 1/(max-min)), so t equals min at distance 0
		// and rises toward max. For a direct pass at distance 5: 0.7 - 1/(1.5 + 2) ≈ 0.414 s. min
		// must differ from max.
		float distance = Vector3.Distance(end, start);
		float range = 1f/(min-max);
		return -1f/(factor * distance - range) + max;
	}
	
	
	//----------------------------------------------
	/// <summary>
	/// 경계에 넘어온 패스를 경계에 맞게 좌표를 수정해준다.
	/// </summary>
	/// <param name="destination">패스될 예정위치</param>
	/// <returns>수정된 패스될 예정위치</returns>
	private Vector3 TrimDestination(Vector3 destination)
	{
		// A clamped coordinate also sets height to 0.
		if( destination.x < player.zoneSystem.leftTop.position.x ) {
			destination.x = player.zoneSystem.leftTop.position.x;
			destination.y = 0;
		} else if( player.zoneSystem.rightBottom.position.x < destination.x ) {
			destination.x = player.zoneSystem.rightBottom.position.x;
			destination.y = 0;
		}
		
		// The court runs in x from leftTop to rightBottom and in z from rightBottom up to leftTop.
		// For example, x = 9 with rightBottom.x = 7.5 becomes 7.5.
		if( destination.z < player.zoneSystem.rightBottom.position.z ) {
			destination.z = player.zoneSystem.rightBottom.position.z;
			destination.y = 0;
		} else if( player.zoneSystem.leftTop.position.z < destination.z ) {
			destination.z = player.zoneSystem.leftTop.position.z;
			destination.y = 0;
		}
		
		
		return destination;
	}
	
	//----------------------------------------------
	//*  경계에서 내 주변에의 도달 예상 경로 상에 장애물의 수를 세볼 것이다. 
	int GetEnemyCountOnPassRoute(Vector3 start, Vector3 end)
	{
		// Counts active enemies in a band around the pass line. The band runs along the line from
		// 3 units behind the start to 3 units past the end and reaches 3 units to each side. Only
		// enemies whose forward does not point along start-to-end are counted.
		int result = 0;
		Vector3 startToEnd = end - start;
		float startToEndMag = startToEnd.magnitude;
		startToEnd.Normalize();
		
		Vector3 startToEndRight = Vector3.Cross( startToEnd, Vector3.up );
		
		Team enemyTeam = player.team.enemyTeam;
		for( int i = 0, enemyPlayerCount = enemyTeam.player.Length; i < enemyPlayerCount; i++ ) {
			if( !enemyTeam.player[i].gameObject.activeInHierarchy ) continue;
			_PlayerInfo enemy = enemyTeam.player[i];
			
			Vector3 startToEnemy = enemy.transform.position - start;
			float cosStartToEnemyToEnd = Vector3.Dot( startToEnemy, startToEnd );
			
			// The dot with the unit line direction gives the enemy's distance along the line.
			if( cosStartToEnemyToEnd < -3f || cosStartToEnemyToEnd > startToEndMag + 3f ) continue;
			
			float cosRightTheta = Vector3.Dot( startToEndRight, startToEnemy );
			
			// Sideways distance from the line, measured along the line's right-hand vector.
			float distanceOnStartToEndLine = Mathf.Abs( cosRightTheta );
			
			bool isMoveToCenter = true;
			if( Vector3.Dot( enemy.transform.forward, -startToEnd ) < 0f ) {
				isMoveToCenter = false;
			}
			
			if ( isMoveToCenter && distanceOnStartToEndLine < 3f )
			{
				// Every enemy in the band is counted, but only those near the passer or the
				// receiver are reported in passRouteEnemy.
				if( player.neighbors.Contains( enemy ) || receiver.neighbors.Contains( enemy ) ) {
					passRouteEnemy = enemy;
				}
				result++;
			}
		}
		
		return result;
	}
	
}
