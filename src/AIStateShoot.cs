/*
 * Runs a player's jump shot or dunk as an AI state. ActionState picks a special move by position
 * and distance, or else the plain Shoot animation. Update polls the animation flag enableShoot and
 * calls Shoot_Relese, which frees the ball and sets its velocity through Get_BallVelocity2. For
 * the user's team, the gap between the C-button release and the ball's launch sets the timing
 * factor, and a release shortly after launch can still re-aim the ball. Once a shot animation
 * finishes, Update hands over to roaming, and StopState resets every per-shot flag.
 */
using UnityEngine;
using System.Collections;

public class AIStateShoot : AIState
{
	/// <summary>
	/// Cached from player.ball in ActionState; Get_BallVelocity2 reads its position, so ActionState
	/// must run before any release.
	/// </summary>
	BasketBall ball;
	
	public float baseShootTime;		// 슛 또는 덩크 동작을 한 시간
	public float buttonReleseTime = 0;		// 버튼을 눌렀다 뗀 시간

	/// <summary>
	/// Stamped on each press and on entering the state; a release 0.05 s or less after it counts as
	/// a tap and turns the shot into a fake.
	/// </summary>
	public float buttonDownTime = 0;

	/// <summary>
	/// Set at the end of Shoot_Relese once the ball is in the air; after that a release can only
	/// adjust the velocity within allowAfterReleseTime.
	/// </summary>
	bool releseShoot;
	/// <summary>
	/// Set by Callback_FinishAnimation; Update then leaves the state and Move input is accepted.
	/// </summary>
	bool finishShootAnimation;
	/// <summary>
	/// While faking, A and B are accepted and the next C press resumes the real shot.
	/// </summary>
	bool isFake;
	/// <summary>
	/// Set only by the forward and center special moves; makes the ball fly straight at the hoop
	/// and starts the slow-motion coroutine.
	/// </summary>
	bool isDunk;
	/// <summary>
	/// Chooses which hoop animation Shoot_Relese plays when the ball leaves the hand; isOnehandDunk
	/// is checked only when this is false.
	/// </summary>
	bool isAttachRing;
	bool isOnehandDunk;

	/// <summary>
	/// True when a special animation replaced the plain shot; Shoot_Relese then forces timing
	/// factor 1 and normal time scale.
	/// </summary>
	bool isSpecial;

	/// <summary>
	/// Time of the last random refusal in CheckCondition; no shot is allowed again until
	/// shootIgnoreTime has passed.
	/// </summary>
	float prevIgnoreShootTime;

	public AIStateShoot()
	{
	}

	public override void InitState()
	{
		stateEnum = StateDictionary.AIState.AISTATE_SHOOT;
	}

	/// <summary>
	/// Returns whether this state consumes the action; C press and release are handled only for
	/// their side effects and return false.
	/// </summary>
	public override bool Check_CanUserInputAction(UIEventEnum_Action action)
	{
		if(releseShoot && action == UIEventEnum_Action.UIGameEvent_Abutton )
			return true;
		
		if(action == UIEventEnum_Action.UIGameEvent_Move && finishShootAnimation)
		{	// 이동키를 누르면 처리한다(동작 종료상태에서)
			return true;
		}
		
		if(action == UIEventEnum_Action.UIGameEvent_Abutton ||
		   action == UIEventEnum_Action.UIGameEvent_Bbutton)
		{	// AIStateShoot 은 A, B 버튼 같이 사용
			if(isFake)
			{
				return true;
			}
			
			return false;
		}
		else if(action == UIEventEnum_Action.UIGameEvent_CbuttonRelese)
		{
			// A release within 0.05 s of the press, during the plain Shoot animation and before the
			// ball has left the hand, counts as a tap and turns the shot into a fake.
			if(!releseShoot && Time.realtimeSinceStartup - buttonDownTime <= 0.05f &&
				player.animationControl.IsCurState(StateDictionary.PlayerAnimationState.Shoot))
			{
				GotoShootFake();
				return false;
			}
			
			// Only the first release is recorded; later ones are ignored until the stamp goes back
			// to 0.
			if(buttonReleseTime == 0)
			{
				buttonReleseTime = Time.realtimeSinceStartup;
				
				// Example: launch at 10.00 and release at 10.10 gives 0.10, under 0.15, so the
				// ball is re-aimed. A release before launch keeps its stamp for Shoot_Relese.
				if(releseShoot && buttonReleseTime - baseShootTime < allowAfterReleseTime)
				{
					ChangeBallVel_AfterRelese();
				}
				else if(releseShoot)
				{
					// Too late to count; clearing the stamp lets Co_DelaydShootTiming still see 0
					// and show "Too Late".
					buttonReleseTime = 0;
				}
			}
		}
		else if(action == UIEventEnum_Action.UIGameEvent_CbuttonPress)
		{
			buttonDownTime = Time.realtimeSinceStartup;	

			if(isFake)
			{
				ReturnToShoot();
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Attaches the ball to the animation bone for the fake; ReturnToShoot puts it back on the
	/// default bone.
	/// </summary>
	void GotoShootFake()
	{
		isFake = true;

		player.animationControl.Set_BallToAnimationBone();
		player.animationControl.Play_StateName(StateDictionary.PlayerAnimationState.Shoot_Fake);
	}

	void ReturnToShoot()
	{
		isFake = false;
		player.animationControl.Play_StateName(StateDictionary.PlayerAnimationState.Shoot);
		player.animationControl.Set_BallToDefaultBone();
	}

	/// <summary>
	/// Defaults only; CheckCondition overwrites them by position. The default branch sets only
	/// minLocationDegree, so minOpen keeps its last value.
	/// </summary>
	float minLocationDegree = 2.2f;
	float minOpen = -2.5f;

	/// <summary>
	/// Window after launch in which a release still re-aims the ball; Co_DelaydShootTiming waits
	/// this plus 0.1 s.
	/// </summary>
	float allowAfterReleseTime = 0.15f;

	/// <summary>
	/// Same timing rule as Shoot_Relese, but here the release comes after launch, so the difference
	/// is negative. Example: -0.1 × probability 2 = -0.2; |-0.2| - ability 0.05 = 0.15, giving a
	/// factor of 0.85.
	/// </summary>
	void ChangeBallVel_AfterRelese()
	{
		float diffTime = baseShootTime - buttonReleseTime;

		// diffTime 이는 음수일 수 있다
		diffTime *= player.shootUserProbability;

		float prevValue = 1;
		if(diffTime < 0)
		{
			prevValue = -1;
		}
		// The sign is kept, the magnitude is reduced by shootUserAbility and clamped to 0..5.
		// Errors inside the ability margin become exactly 0, giving factor 1, the same value the
		// AI uses for golden timing.
		diffTime = Mathf.Clamp(Mathf.Abs(diffTime)-player.shootUserAbility, 0, 5) * prevValue;

		float shootVel = 1 + diffTime;

		player.ball.GetComponent<Rigidbody>().velocity = Get_BallVelocity2(shootVel);

		// Stopping by name works because Shoot_Relese starts this coroutine with its string name.
		StopCoroutine("Co_DelaydShootTiming");
	}

	void Update()
	{
		if(player.inPlay.playState != StateDictionary.PlayState.PLAY)
			return;

		// Cleared before Shoot_Relese so one animation event launches the ball only once.
		if(player.animationControl.enableShoot)
		{   // 이벤트로 실제 레이팅
			player.animationControl.enableShoot = false;
			Shoot_Relese();
		}
		else if(finishShootAnimation)
		{	// 동작이 종료되면 무브 상태로 이동
			// A true result from CheckChildren means a child state took over; otherwise the player
			// returns to roaming.
			if(! CheckChildren())
			{
				aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_ROAMING,false);
			}
		}
	}

	public override void Callback_FinishAnimation (StateDictionary.PlayerAnimationState state)
	{
		// Shoot_Fake is not in this list, so a fake that plays to its end does not finish the
		// state.
		if(state == StateDictionary.PlayerAnimationState.Shoot ||
		   state == StateDictionary.PlayerAnimationState.Shoot_DoubleClutch ||
		   state == StateDictionary.PlayerAnimationState.Shoot_Fadeway ||
		   state == StateDictionary.PlayerAnimationState.Shoot_Hook ||
		   state == StateDictionary.PlayerAnimationState.Shoot_ForwardDunk ||
		   state == StateDictionary.PlayerAnimationState.Shoot_CenterTwoHandDunk ||
		   state == StateDictionary.PlayerAnimationState.Shoot_CenterOneHandDunk ||
		   state == StateDictionary.PlayerAnimationState.Shoot_ForwardDunkLong ||
		   state == StateDictionary.PlayerAnimationState.Shoot_CenterDunkLong ||
		   state == StateDictionary.PlayerAnimationState.Shoot_NewDunk1 ||
		   state == StateDictionary.PlayerAnimationState.Shoot_NewDunk2)
		{
			finishShootAnimation = true;
		}
	}

	public override bool CheckCondition()
	{
		// A player under user control never shoots on its own.
		if(player.curUserInput == true)
			return false;
		
		// 남은 시간이 1초 이하일 때는 무조건 슛을 한다.
		if(player.inPlay.remainedGameTime <= 1)
		{
			// With 1 s or less left, either team owning the ball is enough, and every check below
			// is skipped.
			if(player.ball.state == StateDictionary.BallState.BELONG_TO_NORTH ||
			   player.ball.state == StateDictionary.BallState.BELONG_TO_SOUTH)
			{
				return true;
			}
		}


		// Only the team's best-positioned attacker may shoot.
		if(player != player.team.inBestPositionToAttack)
			return false;

		if(ShootScope.Get_EnableShootPos(player.transform.position , player.team.enemyGoal.transform.position) == false)
		{
		}

		if(player.inPlay.zoneSystem.IsRightUnderTheGoal(player.transform.position))
			return false;

		// Too close to the goal: within 1.5 for non-centers, 0.5 for centers.
		if(player.playerPosition != StateDictionary.PlayerPosition.CENTER)
		{
			if(player.distanceFromEnemyGoal < 1.5f)
			   return false;
		}
		else
		{
			if(player.distanceFromEnemyGoal < 0.5f)
				return false;
		}

		switch(player.playerPosition)
		{
			case StateDictionary.PlayerPosition.CENTER:
				minLocationDegree = 7;
				minOpen = 1.5f;
				break;
			case StateDictionary.PlayerPosition.FORWARD:
				minLocationDegree = 4.5f;
				minOpen = 2.5f;
				break;
			case StateDictionary.PlayerPosition.GUARD:
				minLocationDegree = 2.2f;
				minOpen = 3.5f;
				// A guard's openness requirement scales with active enemies: 3 gives 3.5, 2 gives
				// 2.33, 1 gives 1.16, any other count gives 3.5.
				if(player.team.enemyTeam.activePlyerCntInHierarchy == 3)
				{
					minOpen = 3.5f;
				}
				else if(player.team.enemyTeam.activePlyerCntInHierarchy == 2)
				{
					minOpen = 2.33f;		// 3.5 / 3 * 2
				}
				else if(player.team.enemyTeam.activePlyerCntInHierarchy == 1)
				{
					minOpen = 1.16f;		// 3.5 / 3 * 1
				}
				else
				{
					minOpen = 3.5f;
				}
				
				break;
			default:
				minLocationDegree = 3;
				break;
		}
		
		if(player.locationDegree > minLocationDegree && player.openDegree > minOpen &&
		   player.animationControl.isJumping == false)
		{
			// Within shootIgnoreTime of a refusal, this falls through to false without rolling, so
			// no shot happens at all during that cooldown.
			if(Time.realtimeSinceStartup - prevIgnoreShootTime > player.aiDifficultData.shootIgnoreTime)
			{
				// A roll in 0.1..100 at or below shootIgnoreProbability refuses the shot and
				// restarts the cooldown.
				float rand = Random.Range(0.1f,100);
				if(rand <= player.aiDifficultData.shootIgnoreProbability)
				{
					prevIgnoreShootTime = Time.realtimeSinceStartup;
					return false;	// 못 슛하러 가는것
				}
				else
				{
					return true;
				}

			}

		}
		
		return false;
	}

	public override void StopState ()
	{
		StopAllCoroutines();

		player.actionState = StateDictionary.PersonalActionState.NONE;

		// Undoes the 0.3 slow motion that Co_DelayTimeScale may have set for a dunk.
		if(isDunk && Time.timeScale < 1)
		{
			Time.timeScale = 1;
		}

		player.animationControl.enableShoot = false;

		baseShootTime = 0;
		buttonReleseTime = 0;
		buttonDownTime = 0;
		
		isFake = false;
		releseShoot = false;
		finishShootAnimation = false;
		isDunk = false;
		isAttachRing = false;
		isOnehandDunk = false;
		isSpecial = false;

		player.inPlay.isPlayingSpecialShootAni = false;
	}
	
	void Shoot_Relese()
	{
		// Launch time; timing differences are measured from here.
		baseShootTime = Time.realtimeSinceStartup;
		
		BasketBall tBall = player.ball;	// 이동시킬 공
		
		// Hands the ball from the hand to physics before its velocity is set.
		tBall.GetComponent<Rigidbody>().isKinematic = false;
		tBall.transform.parent = null;
		
		tBall.state = StateDictionary.BallState.SHOOTING_BALL;
		tBall.enableBlockBall = false;	// 스윗치 슛을 위해서..

		player.inPlay.isPlayingSpecialShootAni = false;
		float randVel = 0;

		if(player.team.isUserTeam)
		{	// 플레이어가 슛을 할 때, 버튼 타이밍으로 슛 속도를 정한다
			// Only if the user released before launch; otherwise the factor stays 0. Example:
			// release 9.90, launch 10.00, probability 1, ability 0.15 gives 0.10 - 0.15, clamped
			// to 0, so factor 1. A gap of 0.5 gives factor 1.35.
			if(buttonReleseTime != 0)
			{
				float diffTime = baseShootTime - buttonReleseTime;
				
				diffTime *= player.shootUserProbability;

				float prevValue = 1;
				if(diffTime < 0)
				{
					prevValue = -1;
				}
				diffTime = Mathf.Clamp(Mathf.Abs(diffTime)-player.shootUserAbility, 0, 5) * prevValue;

				randVel = 1 + diffTime;
			}
		}
		else
		{	// 인공지능(Auto) 가 슛을 할 때
			// AI shots are either golden (1) or factor 0, by a roll against shootProbability.
			float rand = Random.Range(0f,100f);

			if(rand <= player.shootProbability)
			{	// 황금 타이밍
				randVel = 1;
			}
			else
			{
				randVel = 0;
			}
		}

		if(isSpecial)
		{
			randVel = 1;

			Time.timeScale = 1;
		}

		tBall.GetComponent<Rigidbody>().velocity = Get_BallVelocity2(randVel);
		
		tBall.Set_ShootPosInfo(player.transform.position , player.team.enemyGoal.position , this.player, string.Empty);
		
		if(isDunk)
			Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_DunkTwoHand);
		else
			Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Shooting);

		if(isAttachRing)
		{
			AttachRing();
		}
		else if(isOnehandDunk)
		{
			Play_StandOneHandAni();
		}
		
		// Ownership is dropped only after the ball has its velocity and shot info.
		player.havingBall = false;
		
		player.team.LostBall();

		// The user shot without an early release, so a timer is started; it is started by name so
		// a late release can cancel it.
		if(player.team.isUserTeam  && buttonReleseTime == 0 && !isDunk )
		{	// 사용자가 슈팅을 했고 버튼타이밍이 없다면 시간초과 아크 출력
			StartCoroutine("Co_DelaydShootTiming");	
		}

		// Set last; from now on Check_CanUserInputAction treats a release as after-launch.
		releseShoot = true;


		player.inPlay.gameRule.GameRule_HalfCourtClear();
	}


	/// <summary>
	/// Both hoop helpers cache the enemy goal's GoalHoop in enemyGoalHoop before playing its
	/// animation.
	/// </summary>
	void AttachRing()
	{
		enemyGoalHoop =  player.team.enemyGoal.GetComponent<GoalHoop>();

		enemyGoalHoop.Play_StandAni(player);
	}

	void Play_StandOneHandAni()
	{
		enemyGoalHoop =  player.team.enemyGoal.GetComponent<GoalHoop>();
		
		enemyGoalHoop.Play_StandOneHandAni();
	}

	GoalHoop enemyGoalHoop;

	IEnumerator Co_DelaydShootTiming()
	{
		// WaitForSeconds uses scaled time, so under dunk slow motion this wait is longer in real
		// time.
		yield return new WaitForSeconds(allowAfterReleseTime+0.1f);

		if(buttonReleseTime == 0)
		{
			player.inPlay.root_InGameUI.PlayerText_SetShootTiming("Too Late");
		}
	}

	/// <summary>
	/// The argument is the timing factor from the callers (0, 1 or near 1), not a time; it drives
	/// the aim offset from ShootScope.
	/// </summary>
	Vector3 Get_BallVelocity2(float releseTime)
	{
		// Dunks ignore the factor: a fixed speed of 15 straight at a point 0.05 above the hoop,
		// with no arc.
		if(isDunk)
		{
			Vector3 goalPos = player.team.enemyGoal.position;

			goalPos.y += 0.05f;

			Vector3 vec = goalPos - ball.transform.position;

			return vec.normalized* 15;
		}

		Vector3 uncertainty = ShootScope.Get_ShootUncertaintyVector(releseTime, player);
		
		Vector3 currentBallPos = ball.transform.position;	// 공의 위치
		Vector3 targetPos = player.team.enemyGoal.position + uncertainty;
		
		// 수평 거리 계산
		Vector3 horiVel = targetPos - currentBallPos;
		horiVel.y = 0;
		
		float finalY = targetPos.y;	// 목표 위치
		// The apex lies above the target by distance × 0.5 - 0.5, clamped to 0.5..4. Example:
		// distance 3 gives 1.0; distance 1 gives 0, which is raised to 0.5.
		float height = finalY + Mathf.Clamp(player.distanceFromEnemyGoal*0.5f - 0.5f, 0.5f,4f);	// 골대에 넣기 위해서 설정된 높이차이...

		float gravity = -Physics.gravity.y;
		
		// Launch speed needed to rise to the apex, sqrt(2gh); this needs the apex to be above the
		// ball.
		float v = Mathf.Sqrt(2*(height - ball.transform.position.y)*gravity);
		
		float t1 = v/gravity;
		
		float t2 = Mathf.Sqrt(2*(height - finalY)/gravity);
		
		// Horizontal speed covers the flat distance in rise plus fall time. Example: g 9.81, ball
		// y 2, apex 4, target y 3 gives v 6.26, t1 0.64, t2 0.45; 5 m becomes about 4.59 m/s.
		Vector3 vel = horiVel.normalized * (horiVel.magnitude/(t1+t2));
		
		vel.y = v;
		
		return vel;
	}

	public override void ActionState ()
	{
		buttonReleseTime = 0;
		baseShootTime = 0;
		// Stamped on entry, so a release within 0.05 s of entering the state already counts as a
		// tap.
		buttonDownTime = Time.realtimeSinceStartup;
		releseShoot = false;
		finishShootAnimation = false;
		isFake = false;
		isDunk = false;
		isAttachRing = false;
		isOnehandDunk = false;
		
		player.actionState = StateDictionary.PersonalActionState.SHOOT;

		player.animationControl.enableShoot = false;
		
		ball = player.ball;		// 슛을 위한 공...
		// Clears any slide or slow-motion coroutine left from an earlier shot before new ones may
		// start.
		StopAllCoroutines();
		
		isSpecial = false;
		// Special moves are tried only from a position ShootScope accepts; otherwise the plain
		// shot plays.
		if(ShootScope.Get_EnableShootPos(player.transform.position , player.team.enemyGoal.transform.position))
		{
			if(player.playerPosition == StateDictionary.PlayerPosition.GUARD)
			{
				isSpecial = PlaySpecialShoot_Guard();
			}
			else if(player.playerPosition == StateDictionary.PlayerPosition.FORWARD)
			{
				isSpecial = PlaySpecialShoot_Forward();
			}
			else if(player.playerPosition == StateDictionary.PlayerPosition.CENTER)
			{
				isSpecial = PlaySpecialShoot_Center();
			}
		}

		player.ball.isSpecialShoot = isSpecial;
		player.inPlay.isPlayingSpecialShootAni = isSpecial;

		if(isSpecial == false)
		{
			player.animationControl.Play_StateName(StateDictionary.PlayerAnimationState.Shoot);
			player.animationControl.Set_BallToDefaultBone();
		}

		// isDunk was set by the special-move call above, so this order matters.
		if(isDunk)
		{
			StartCoroutine(Co_DelayTimeScale());
		}

		player.movingControl.LookAt(player.team.enemyGoal);
		player.movingControl.Stop();
	}

	IEnumerator Co_DelayTimeScale()
	{
		// After 0.2 s the camera move is started; if it did not start, time slows to 0.3 after
		// another 0.1 s.
		yield return new WaitForSeconds(0.2f);

		bool camMove = player.inPlay.gameViewCamera_SideView.Start_DunkMove();

		yield return new WaitForSeconds(0.1f);

		if(camMove == false)
		{
			Time.timeScale = 0.3f;
		}
	}

	bool PlaySpecialShoot_Guard()
	{
		// Fade-away below 1.8, double clutch from 1.8 to 2.8, otherwise a plain shot; guard moves
		// never set isDunk.
		if(player.distanceFromEnemyGoal < 1.8f)
		{
			player.animationControl.Play_StateName(StateDictionary.PlayerAnimationState.Shoot_Fadeway);
			player.animationControl.Set_BallToAnimationBone();

			UI_InGame.instance.PlayerText_SetShootSpecial("Perfect Fade Away", player.headBone, player.team.isUserTeam );

			if(player.team.isUserTeam)
			{
				if(InPlayManager.Instance.gameMode == StateDictionary.GameModeState.SINGLE)
				{
					Account_Manager.instance.IncrementDailyMission(MissionType.Single_Fadeaway);
				}
				else
				{
					Account_Manager.instance.IncrementDailyMission(MissionType.Career_Fadeaway);
				}
			}

			return true;
		}
		else if(player.distanceFromEnemyGoal >= 1.8f && player.distanceFromEnemyGoal <= 2.8f)
		{
			player.animationControl.Play_StateName(StateDictionary.PlayerAnimationState.Shoot_DoubleClutch);
			player.animationControl.Set_BallToAnimationBone();

			UI_InGame.instance.PlayerText_SetShootSpecial("All-Star Clutch", player.headBone, player.team.isUserTeam );


			if(player.team.isUserTeam)
			{
				if(InPlayManager.Instance.gameMode == StateDictionary.GameModeState.SINGLE)
				{
					Account_Manager.instance.IncrementDailyMission(MissionType.Single_DoubleClutch);
				}
				else
				{
					Account_Manager.instance.IncrementDailyMission(MissionType.Career_DoubleClutch);
				}
			}

			return true;
		}



		return false;
	}

	bool PlaySpecialShoot_Forward()
	{
		if(player.distanceFromEnemyGoal <= 2)
		{
			// Integer 0..99: 0–32 hook, 33–50 back dunk, 51–82 between the legs, 83–99 slam.
			// Because the roll is an integer, 50.3 acts as 50 and 82.6 as 82.
			int rand = Random.Range(0,100);

			if(rand < 33)
			{
				player.animationControl.Play_StateName(StateDictionary.PlayerAnimationState.Shoot_Hook);
				UI_InGame.instance.PlayerText_SetShootSpecial("Marvelous hook", player.headBone , player.team.isUserTeam);
				isDunk = false;
				isAttachRing = false;
				isOnehandDunk = false;

				if(player.team.isUserTeam)
				{
					if(InPlayManager.Instance.gameMode == StateDictionary.GameModeState.SINGLE)
					{
						Account_Manager.instance.IncrementDailyMission(MissionType.Single_Hookshoot);
					}
					else
					{
						Account_Manager.instance.IncrementDailyMission(MissionType.Career_Hookshoot);
					}
				}
			}
			else
			{
				if(rand <= 50.3f)
				{
					player.animationControl.Play_StateName(StateDictionary.PlayerAnimationState.Shoot_ForwardDunkLong);
					UI_InGame.instance.PlayerText_SetShootSpecial("BACK DUNK", player.headBone , player.team.isUserTeam);
					isAttachRing = true;
					isOnehandDunk = false;
				}
				else if(rand <= 82.6f)
				{
					player.animationControl.Play_StateName(StateDictionary.PlayerAnimationState.Shoot_NewDunk2);
					UI_InGame.instance.PlayerText_SetShootSpecial("BETWEEN THE LEGS", player.headBone , player.team.isUserTeam);
					isAttachRing = false;
					isOnehandDunk = true;
				}
				else
				{
					player.animationControl.Play_StateName(StateDictionary.PlayerAnimationState.Shoot_ForwardDunk);
					UI_InGame.instance.PlayerText_SetShootSpecial("SLAM DUNK", player.headBone , player.team.isUserTeam);
					isAttachRing = true;
					isOnehandDunk = false;
				}

				isDunk = true;

				// Only dunks slide the player toward the goal; the hook does not.
				StartCoroutine(Co_MoveToGoal(0.6f , 0.4f));

				if(player.team.isUserTeam)
				{
					if(InPlayManager.Instance.gameMode == StateDictionary.GameModeState.SINGLE)
					{
						Account_Manager.instance.IncrementDailyMission(MissionType.Single_Dunk);
					}
					else
					{
						Account_Manager.instance.IncrementDailyMission(MissionType.Career_Dunk);
					}
				}
			}

			player.animationControl.Set_BallToAnimationBone();
			
			return true;
		}
		
		return false;
	}
	
	bool PlaySpecialShoot_Center()
	{
		if(player.distanceFromEnemyGoal <= 2)
		{
			// Integer 0..99: 0–25 two-hand, 26–49 spin, 50–69 one-hand, 70–99 windmill; every
			// outcome is a dunk.
			int rand = Random.Range(0,100);

			if(rand < 50)
			{
				if(rand <= 25)
				{
					player.animationControl.Play_StateName(StateDictionary.PlayerAnimationState.Shoot_CenterTwoHandDunk);
					UI_InGame.instance.PlayerText_SetShootSpecial("SLAM DUNK", player.headBone , player.team.isUserTeam );
				}
				else
				{
					player.animationControl.Play_StateName(StateDictionary.PlayerAnimationState.Shoot_CenterDunkLong);
					UI_InGame.instance.PlayerText_SetShootSpecial("SPIN DUNK", player.headBone , player.team.isUserTeam);
				}

				isAttachRing = true;
				isOnehandDunk = false;

				if(player.team.isUserTeam)
				{
					if(InPlayManager.Instance.gameMode == StateDictionary.GameModeState.SINGLE)
					{
						Account_Manager.instance.IncrementDailyMission(MissionType.Single_Dunk);
					}
					else
					{
						Account_Manager.instance.IncrementDailyMission(MissionType.Career_Dunk);
					}
				}
			}
			else
			{
				if(rand < 70)
				{
					player.animationControl.Play_StateName(StateDictionary.PlayerAnimationState.Shoot_CenterOneHandDunk);
					UI_InGame.instance.PlayerText_SetShootSpecial("SLAM DUNK", player.headBone , player.team.isUserTeam);
				}
				else
				{
					player.animationControl.Play_StateName(StateDictionary.PlayerAnimationState.Shoot_NewDunk1);
					UI_InGame.instance.PlayerText_SetShootSpecial("WINDMILL DUNK", player.headBone , player.team.isUserTeam);
				}
				
				isOnehandDunk = true;
				isAttachRing = false;

				if(player.team.isUserTeam)
				{
					if(InPlayManager.Instance.gameMode == StateDictionary.GameModeState.SINGLE)
					{
						Account_Manager.instance.IncrementDailyMission(MissionType.Single_Dunk);
					}
					else
					{
						Account_Manager.instance.IncrementDailyMission(MissionType.Career_Dunk);
					}
				}
			}

			isDunk = true;

			StartCoroutine(Co_MoveToGoal(0.6f , 0.4f));

			player.animationControl.Set_BallToAnimationBone();
			
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Slides the player along the line from the goal until it is wantedDis away, over wantedTime
	/// seconds. Example: 2.0 away, target 0.6, time 0.4 gives about 0.6 after 0.4 s. Height is set
	/// to 0 each frame.
	/// </summary>
	IEnumerator Co_MoveToGoal(float wantedDis , float wantedTime)
	{
		Vector3 goalPos = player.team.enemyGoal.position;
		goalPos.y = 0;
		Vector3 dir = player.transform.position - goalPos;
		dir.y = 0;
		float dis = dir.magnitude;
		dir.Normalize();

		float disDir = wantedDis - dis;

		float curDis = dis;

		float curRate = 0;
		float speed = 1 / wantedTime;

		while(true)
		{
			curRate = Mathf.Clamp(curRate + (Time.deltaTime * speed) , 0, 1);

			curDis = dis + (disDir * curRate);

			player.transform.position = goalPos + (dir * curDis);

			if(curRate >= 1)
				break;

			yield return null;
		}

	}
}
