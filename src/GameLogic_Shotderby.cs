/*
 * Runs a timed basketball shooting contest, alone or against one networked peer, from setup to
 * result. Awake builds 17 shooting spots around the south goal. Init_SingleMode or Init_MultiMode
 * then spawns the player models on those spots and hangs the camera on the local one, and
 * Start_SingleMode or Start_MultiMode (after a StartSync handshake) starts Co_ShotderbyTimer. Each
 * made shot reaches GoalSuccess, which scores it with Calcu_GoalScore and updates the combo, fever
 * gauge and fever timer fields that the timer coroutine also reads. When time runs out, or the
 * peer finishes or disconnects, a Finish method pays coins, records scores and clears
 * Account_Manager.handler, which is what IsMultiMode tests.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameLogic_Shotderby : MonoBehaviour
{

	/// <summary>
	/// Static handle to the live instance, set in Awake and cleared in OnDestroy.
	/// </summary>
	public static GameLogic_Shotderby instance = null;

	public GoalHoop goal;
	public Transform pos_BackBoard;

	/// <summary>
	/// Host and guest models as spawned; playerMe and playerEnemy point at these same objects,
	/// chosen by Account_Manager.bIsHost. In single mode only playerHost is created and playerEnemy
	/// is never assigned here.
	/// </summary>
	Player_ShotDerby playerHost;
	Player_ShotDerby playerGuest;
	
	public Player_ShotDerby playerMe;
	public Player_ShotDerby playerEnemy;
	
	/// <summary>
	/// Goal position flattened to y = 0, used as the center when comparing the directions of
	/// shooting spots.
	/// </summary>
	public Vector3 groundGoalPos;
	public Vector3[] shootPosArray;


	/// <summary>
	/// Item flags read during play: Point scales local goal scores by 1.2, Time raises
	/// singleMaxTime to 100 in Start_SingleMode, and Miss absorbs one combo break in Stop_Combo.
	/// </summary>
	public bool useItemPoint = false;
	public bool useItemTime = false;
	public bool useItemMiss = false;
	public bool useItemClean = false;
	
	/// <summary>
	/// Fever lasts feverTime seconds (10 at start), counted down in Co_ShotderbyTimer.
	/// savedBgmVolume holds the BGM volume that was muted when fever began, so it can be restored
	/// when fever ends.
	/// </summary>
	public bool isFeverMode = false;
	float feverTime = 0;
	float savedBgmVolume;
	
	/// <summary>
	/// curFeverScore fills toward 5000 from non-fever goals; curScore is the local total.
	/// comboCount starts at -1, so the first goal lands on 0 and only the second goal in a row (1)
	/// earns a combo bonus.
	/// </summary>
	int curFeverScore = 0;
	int curScore = 0;
	public int comboCount = -1;

	/// <summary>
	/// enemyScore sums the peer's goals as scored on this client. isDisplyed_MultiResult is set by
	/// the remote finish and disconnect paths and cleared in Start_MultiMode.
	/// </summary>
	int enemyScore = 0;
	public bool isDisplyed_MultiResult = false;


	/// <summary>
	/// Static flags are set just before the main scene is reloaded, so they outlive this object and
	/// can still be read after the load.
	/// </summary>
	public static bool isRestart = false;
	public static bool isShotderbyUI = false;
	public static bool isMultiRestart = false;


	/// <summary>
	/// Court scenes loaded additively by SceneLoad_Shotderby; the multi court number indexes this
	/// array directly.
	/// </summary>
	public static string[] sceneArray = { "2. Game_Village", "2. Game_Championship", "Court_City_Night", "Court_village_Night", "Court_Beach", "2. Game_Downtown" };

	/// <summary>
	/// Order matters: goal must be read before groundGoalPos and Init_ShootPosArray use it. The
	/// in-game BGM starts only when Random.value &lt;= 0.33, about one match in three.
	/// </summary>
	void Awake()
	{
		instance = this;
		
		goal = InPlayManager.Instance.southGoal;
		pos_BackBoard = InPlayManager.Instance.pos_BackBoard;
		
		groundGoalPos = goal.transform.position;
		groundGoalPos.y = 0;

		InPlayManager.Instance.north.Set_ShotDerby();
		InPlayManager.Instance.south.Set_ShotDerby();


		Init_ShootPosArray();

		float randValue = Random.value;
		if (randValue <= 0.33f)
		{
			Sound_Manager.PlaySound_InGameBGM();
		}
	}
	
	/// <summary>
	/// Builds three rings of five directions at radii of about 6.8, 5.3 and 3.0 from the flattened
	/// goal, plus two close spots at 1.25. The axis-aligned spots use a radius 0.15 shorter than
	/// the forward and diagonal ones. Index 0 is the single-mode start, and 1 and 3 are the
	/// multi-mode starts.
	/// </summary>
	void Init_ShootPosArray()
	{
		// Diagonal unit vectors (±0.707, 0, 0.707), both on the +z side of the goal, the same side
		// as Vector3.forward.
		Vector3 leftDir = (new Vector3(1, 0, 1)).normalized;
		Vector3 rightDir = leftDir;
		rightDir.x *= -1;

		Vector3 goalPos = goal.transform.position;
		goalPos.y = 0;

		shootPosArray = new Vector3[17];

		shootPosArray[0] = goalPos + Vector3.forward * 6.8f;
		shootPosArray[1] = goalPos + leftDir * 6.8f;
		shootPosArray[2] = goalPos + Vector3.right * 6.65f;
		shootPosArray[3] = goalPos + rightDir * 6.8f;
		shootPosArray[4] = goalPos + Vector3.left * 6.65f;

		shootPosArray[5] = goalPos + Vector3.forward * 5.3f;
		shootPosArray[6] = goalPos + leftDir * 5.3f;
		shootPosArray[7] = goalPos + Vector3.right * 5.15f;
		shootPosArray[8] = goalPos + rightDir * 5.3f;
		shootPosArray[9] = goalPos + Vector3.left * 5.15f;

		shootPosArray[10] = goalPos + Vector3.forward * 3.0f;
		shootPosArray[11] = goalPos + leftDir * 3.0f;
		shootPosArray[12] = goalPos + Vector3.right * 2.85f;
		shootPosArray[13] = goalPos + rightDir * 3.0f;
		shootPosArray[14] = goalPos + Vector3.left * 2.85f;

		shootPosArray[15] = goalPos + leftDir * 1.25f;
		shootPosArray[16] = goalPos + rightDir * 1.25f;
	}
	
	/// <summary>
	/// Draws uniform indices until one passes. In single mode any spot but the current one passes.
	/// In multi mode the spot must also not be the enemy's target, nor lie within about 25.8
	/// degrees of the enemy's direction from the goal (cosine above 0.9). Example: with the enemy
	/// bound for index 1, spots 6, 11 and 15 lie on the same ray (dot 1) and are rejected, while 0
	/// (dot about 0.707) is allowed. Multi mode needs playerEnemy to be set.
	/// </summary>
	public int Get_RandomShootPositionIndex(int curPosIndex)
	{
		int newPositionIndex = 0;
		while (true)
		{
			newPositionIndex = Random.Range(0, shootPosArray.Length);

			if (IsMultiMode() == false)
			{
				if (newPositionIndex != curPosIndex)
				{
					break;
				}
			}
			else
			{
				if (( newPositionIndex != curPosIndex ) && ( newPositionIndex != playerEnemy.movePosIndex ))
				{
					Vector3 newDir = ( shootPosArray[newPositionIndex] - groundGoalPos );
					Vector3 enemyDir = ( shootPosArray[playerEnemy.movePosIndex] - groundGoalPos );
					
					newDir.Normalize();
					enemyDir.Normalize();
					
					float dot = Vector3.Dot(newDir, enemyDir);
					// dot의 값이 클수록 같은 방향임.
					
					if (dot <= 0.9f)
					{
						break;
					}
				}
			}
		}
		return newPositionIndex;
	}


	/// <summary>
	/// Stops the second BGM channel, the same one that fever end stops, so it does not keep playing
	/// after this object is disabled.
	/// </summary>
	void OnDisable()
	{
		Sound_Manager.Stop_BGM2();
	}

	void OnDestroy()
	{
		instance = null;
	}



	/// <summary>
	/// Picks one of two models with even odds, places it on spot 0, attaches the camera and marks
	/// it as the local player.
	/// </summary>
	public void Init_SingleMode()
	{
		if (Random.Range(0.0f, 1.0f) <= 0.5f)
		{
			playerHost = LoadModel("ShotDerby/D_team_center_lod_set");
		}
		else
		{
			playerHost = LoadModel("ShotDerby/D_team_forward_lod_set");
		}

		// Both indices start at 0, so the first Get_RandomShootPositionIndex call excludes spot 0.
		playerHost.curPosIndex = 0;
		playerHost.movePosIndex = 0;
		
		playerHost.transform.position = shootPosArray[0];
		
		Set_Camera(playerHost.transform);

		playerHost.isMe = true;
		playerMe = playerHost;


		Account_Manager.instance.IncrementDailyMission(MissionType.Shotderby_SinglePlay);
	}

	/// <summary>
	/// Both clients spawn the same two models on the same spots (the forward model on 1, the center
	/// model on 3). They differ only in which one bIsHost makes local, so spot indices in Move
	/// packets mean the same on both sides.
	/// </summary>
	public void Init_MultiMode()
	{
		playerHost = LoadModel("ShotDerby/D_team_forward_lod_set");
		playerGuest = LoadModel("ShotDerby/D_team_center_lod_set");

		playerHost.movePosIndex = 1;
		playerHost.curPosIndex = 1;
		playerGuest.movePosIndex = 3;
		playerGuest.curPosIndex = 3;
		
		playerHost.transform.position = shootPosArray[1];
		playerGuest.transform.position = shootPosArray[3];

		if (Account_Manager.instance.bIsHost == true)
		{
			playerHost.isMe = true;
			playerMe = playerHost;
			playerEnemy = playerGuest;

			Set_Camera(playerHost.transform);
		}
		else
		{
			playerGuest.isMe = true;
			playerMe = playerGuest;
			playerEnemy = playerHost;

			Set_Camera(playerGuest.transform);
		}



		Account_Manager.instance.IncrementDailyMission(MissionType.Shotderby_MultiPlay);
	}




	/// <summary>
	/// Instantiates a prefab from Resources and returns its Player_ShotDerby component. The fixed
	/// position is only a default that callers overwrite with a shooting spot. When this object has
	/// a CourtInfo with a court texture, each child renderer gets that texture as _ShadowTex;
	/// reading Renderer.material gives each renderer its own material instance.
	/// </summary>
	Player_ShotDerby LoadModel(string modelStr)
	{
		var obj = Resources.Load(modelStr) as GameObject;
		Player_ShotDerby model = Instantiate(obj).GetComponent<Player_ShotDerby>();
		model.transform.localEulerAngles = new Vector3(0, -180, 0);
		model.transform.position = new Vector3(-2, 0, -3);


		var courtInfo = gameObject.GetComponent<CourtInfo>();
		if ((courtInfo != null) && (courtInfo.tex_Court != null))
		{
			Renderer[] allRen = model.GetComponentsInChildren<Renderer>();
			for (int i = 0; i < allRen.Length; i++)
			{
				allRen[i].material.SetTexture("_ShadowTex", courtInfo.tex_Court);
			}
		}

		return model;
	}
	
	/// <summary>
	/// Parents the game camera to the player so it follows it, at a fixed local offset behind and
	/// above the player. The x angle -9.384094 is the same rest pitch that CameraRotate tweens
	/// from. Each call also registers CamTweenFinish on the camera's TweenRotation.
	/// </summary>
	public void Set_Camera(Transform parent)
	{
		InPlayManager.Instance.gameViewCamera.enabled = false;
		Transform tr = InPlayManager.Instance.gameViewCamera.transform;
		tr.parent = parent;
		tr.localRotation = Quaternion.identity;
		tr.localScale = Vector3.one;
		
		tr.localPosition = new Vector3(0.0f, 1.050402f, -5.632968f);
		tr.localEulerAngles = new Vector3(-9.384094f, 0, 0);

		
		camTween = tr.gameObject.GetComponent<TweenRotation>();
		camTween.AddOnFinished(new EventDelegate.Callback(CamTweenFinish));
	}

	TweenRotation camTween;
	/// <summary>
	/// Tweens the pitch from the rest value -9.384094 to -20 after 0.1 s and keeps y and z as they
	/// are. Calling ResetToBeginning after PlayForward restarts from the from value, even if an
	/// earlier tween was still running. CamTweenFinish then plays the tween back.
	/// </summary>
	public void CameraRotate()
	{        
		if (camTween.enabled == false)
		{
			camTween.enabled = true;
		}
		
		camTween.from = camTween.transform.localEulerAngles;
		camTween.to = camTween.transform.localEulerAngles;

		camTween.from.x = -9.384094f;
		camTween.to.x = -20f;

		camTween.delay = 0.1f;

		isReverse = false;
		
		camTween.PlayForward();
		camTween.ResetToBeginning();
	}

	bool isReverse = false;
	/// <summary>
	/// Runs on each tween finish. The first finish reverses the tween back to rest after 0.25 s,
	/// and the second disables it, which completes one tilt-and-return cycle.
	/// </summary>
	void CamTweenFinish()
	{
		if (isReverse == false)
		{
			isReverse = true;
			camTween.delay = 0.25f;
			camTween.PlayReverse();
		}
		else
		{
			camTween.enabled = false;
		}
	}

	/// <summary>
	/// Cuts the tween wherever it is and resets isReverse, so the next CameraRotate starts a fresh
	/// cycle. The pitch stays where the tween stopped.
	/// </summary>
	public void StopCamTween()
	{
		camTween.enabled = false;
		isReverse = false;
	}






	/// <summary>
	/// Ends the combo after a miss. With a combo of 1 or more and the Miss item active, the item is
	/// spent instead and the combo is kept; the item works only once. Otherwise the combo returns
	/// to -1, and the fail sound plays only if a bonus-earning combo was lost.
	/// </summary>
	public void Stop_Combo()
	{
		if (comboCount >= 1 && useItemMiss == true)
		{
			UI_ShotDerbyIngame.instance.Set_UseMissItem();
			useItemMiss = false;
			return;
		}

		if (comboCount >= 1)
		{
			Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_ComboFail);
		}

		comboCount = -1;
		UI_ShotDerbyIngame.instance.Set_Combo(comboCount);
	}

	/// <summary>
	/// Round length in seconds. Co_StartSync also uses it for multi rounds, but only
	/// Start_SingleMode applies the Time item.
	/// </summary>
	public float singleMaxTime = 65;
	public float remainTime;


	public void Start_SingleMode()
	{
		Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Start);

		if (useItemTime == true)
		{
			singleMaxTime = 100;
		}

		StartCoroutine(Co_ShotderbyTimer());

	}

	/// <summary>
	/// Counts remainTime down each frame. Multi mode stops as soon as it reaches 0. Single mode
	/// does not stop while fever runs, while the local shot is in flight (Shoot state with a ball)
	/// or while a swipe has begun. So remainTime can go below 0 and a last shot still counts.
	/// During fever the loop also counts feverTime down and ends fever at 0, restoring the saved
	/// BGM volume.
	/// </summary>
	IEnumerator Co_ShotderbyTimer()
	{
		remainTime = singleMaxTime;

		bool isAlram = false;

		UI_ShotDerbyIngame.instance.Set_Timer(remainTime, singleMaxTime);
		while (true)
		{
			yield return null;
			remainTime -= Time.deltaTime;
			UI_ShotDerbyIngame.instance.Set_Timer(remainTime, singleMaxTime);

			// The alarm fires once, at 5 s left; Co_Alram then plays five ticks one second apart.
			if (isAlram == false && remainTime <= 5)
			{
				isAlram = true;
				StartCoroutine(Co_Alram());
			}

			if (IsMultiMode() == true && remainTime <= 0)
			{
				break;
			}

			if (isFeverMode == true)
			{
				feverTime -= Time.deltaTime;
				// This second Set_Timer call in the same frame replaces the round time with the
				// fever countdown out of 10.
				UI_ShotDerbyIngame.instance.Set_Timer(feverTime, 10);
				if (feverTime <= 0)
				{
					feverTime = 0;
					isFeverMode = false;
					UI_ShotDerbyIngame.instance.End_FeverMode();
					Sound_Manager.SetVolume_BGM(savedBgmVolume);
					Sound_Manager.Stop_BGM2();
				}
			}
			else
			{
				if (playerMe.currentState.stateType == PlayerState_ShotDerby.ShotDerby_Shoot && playerMe.ball != null)
				{
					continue;
				}
				else if (playerMe.isSwipeStart == true)
				{
					continue;
				}
				else
				{
					if (remainTime <= 0)
					{
						break;
					}
				}
			}

		}

		// Single mode finishes locally. Multi mode finishes, clears the start-sync and rematch
		// flags, and tells the peer the round ended.
		if (IsMultiMode() == false)
		{
			Finish_SingleMode();
		}
		else
		{
			Finish_MultiMode();
			Account_Manager.instance.isReceivedStartSync = false;
			Account_Manager.instance.isReMatchShotDerby = false;

			SendPacket_SimpleAction(SimpleAction.SimpleAction_ShotDerbyEnd);
		}
	}


	IEnumerator Co_Alram()
	{
		int i = 0;
		while (i < 5)
		{
			yield return new WaitForSeconds(1);
			Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_AlarmCount);
			i++;
		}
	}


	/// <summary>
	/// Coins are 40% of curScore, truncated; for example 1234 gives 493. The stored best is
	/// replaced only by a strictly higher score, and the score is reported to the single
	/// leaderboard either way.
	/// </summary>
	void Finish_SingleMode()
	{
		Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_EndWin);
		Sound_Manager.PlaySound_InGameBGMWin();

		playerMe.ChangeToResult();

		int receiveGold = (int)(curScore * 0.4f);

		bool isNew = false;
		if (Account_Manager.instance.gameData.shotderbySingleBestScore < curScore)
		{
			isNew = true;
			Account_Manager.instance.gameData.shotderbySingleBestScore = curScore;
		}

		Account_Manager.instance.ReportScore_Shotderby(curScore, Account_Manager.instance.leaderBoard_Single_ShotDerby);

		Account_Manager.instance.IncrementCoin(receiveGold);
		UI_ShotDerbyIngame.instance.Init_SingleResult(curScore, receiveGold, isNew);
	}

	/// <summary>
	/// Used when the result is triggered from the peer's side; it sets the displayed flag and then
	/// runs the normal finish.
	/// </summary>
	public void remote_Finish_MultiMode()
	{
		isDisplyed_MultiResult = true;
		Finish_MultiMode();
	}
	/// <summary>
	/// Ends fever first so its music and volume are restored, then compares curScore with
	/// enemyScore: win gives winOrder 0 (+10 points), loss 1 (+0) and draw 2 (+5). The multi
	/// leaderboard gets the running win-point total, not the match score. Once handler is cleared
	/// at the end, IsMultiMode returns false.
	/// </summary>
	void Finish_MultiMode()
	{
		if (isFeverMode == true)
		{
			UI_ShotDerbyIngame.instance.Set_Timer(0, 10);
			feverTime = 0;
			isFeverMode = false;
			UI_ShotDerbyIngame.instance.End_FeverMode();
			Sound_Manager.SetVolume_BGM(savedBgmVolume);
			Sound_Manager.Stop_BGM2();
		}

		Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_EndWin);
		Sound_Manager.PlaySound_InGameBGMWin();
		playerMe.ChangeToResult();
		playerEnemy.ChangeToResult();



		int receiveGold = (int)(curScore * 0.4f);
		
		
		
		int winOrder = 2;
		int changedPoint = 0;
		if (curScore > enemyScore)
		{
			winOrder = 0;
			changedPoint = 10;
			
			Account_Manager.instance.IncrementDailyMission(MissionType.Shotderby_MultiWin);
		}
		else if (curScore < enemyScore)
		{
			winOrder = 1;
			changedPoint = 0;
		}
		else
		{
			winOrder = 2;
			changedPoint = 5;
		}

		Account_GameData gameData = Account_Manager.instance.gameData;

		gameData.shotderbyMultiWinPoint += changedPoint;

		Account_Manager.instance.ReportScore_Shotderby(gameData.shotderbyMultiWinPoint, Account_Manager.instance.leaderBoard_Multi_ShotDerby);

		Account_Manager.instance.IncrementCoin(receiveGold);
		UI_ShotDerbyIngame.instance.Init_MultiResult(curScore, receiveGold, gameData.shotderbyMultiWinPoint, changedPoint, winOrder);
		
		if (winOrder == 0)
		{
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_01", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_02", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_03", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_04", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_05", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_06", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_07", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_08", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_09", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_10", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_11", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_12", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_13", 1f, null);
		}
		else if (winOrder == 1)
		{
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_14", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_15", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_16", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_17", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_18", 1f, null);
		}
		
		if (Account_Manager.instance.handler != null)
		{
			Account_Manager.instance.handler = null;
		}
	}

	/// <summary>
	/// The outcome depends only on whether the peer's StartSync ever arrived: if it did the local
	/// player wins (+10), otherwise the match is a draw (+5). remainTime is zeroed and all
	/// coroutines are stopped before the payout, so Co_ShotderbyTimer cannot run its own finish
	/// afterwards.
	/// </summary>
	public void Finish_MultiMode_Enemy_Disconnected()
	{
		isDisplyed_MultiResult = true;
		if (isFeverMode == true)
		{
			UI_ShotDerbyIngame.instance.Set_Timer(0, 10);
			feverTime = 0;
			isFeverMode = false;
			UI_ShotDerbyIngame.instance.End_FeverMode();
			Sound_Manager.SetVolume_BGM(savedBgmVolume);
			Sound_Manager.Stop_BGM2();
		}
		
		Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_EndWin);
		Sound_Manager.PlaySound_InGameBGMWin();
		playerMe.ChangeToResult();
		playerEnemy.ChangeToResult();



		int receiveGold = (int)(curScore * 0.4f);



		int winOrder = 2;
		int changedPoint = 0;
		
		if (Account_Manager.instance.isReceivedStartSync == true)
		{
			//win
			winOrder = 0;
			changedPoint = 10;

			Account_Manager.instance.IncrementDailyMission(MissionType.Shotderby_MultiWin);
		}
		else
		{
			//draw
			winOrder = 2;
			changedPoint = 5;
		}



		UI_ShotDerbyIngame.instance.root_Sync.SetActive(false);

		remainTime = 0;
		StopAllCoroutines();

		Account_GameData gameData = Account_Manager.instance.gameData;
		
		gameData.shotderbyMultiWinPoint += changedPoint;
		
		Account_Manager.instance.ReportScore_Shotderby(gameData.shotderbyMultiWinPoint, Account_Manager.instance.leaderBoard_Multi_ShotDerby);

		Account_Manager.instance.IncrementCoin(receiveGold);
		UI_ShotDerbyIngame.instance.Init_MultiResult(curScore, receiveGold, gameData.shotderbyMultiWinPoint, changedPoint, winOrder);

		if (winOrder == 0)
		{
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_01", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_02", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_03", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_04", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_05", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_06", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_07", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_08", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_09", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_10", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_11", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_12", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_13", 1f, null);
		}
		else if (winOrder == 1)
		{
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_14", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_15", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_16", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_17", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_18", 1f, null);
		}
		
		if (Account_Manager.instance.handler != null)
		{
			Account_Manager.instance.handler = null;
		}
	}

	/// <summary>
	/// Same flow as the enemy-disconnect case, but no points change either way: a loss once
	/// StartSync had arrived, otherwise a draw.
	/// </summary>
	public void Finish_MultiMode_Player_Disconnected()
	{
		isDisplyed_MultiResult = true;
		if (isFeverMode == true)
		{
			UI_ShotDerbyIngame.instance.Set_Timer(0, 10);
			feverTime = 0;
			isFeverMode = false;
			UI_ShotDerbyIngame.instance.End_FeverMode();
			Sound_Manager.SetVolume_BGM(savedBgmVolume);
			Sound_Manager.Stop_BGM2();
		}

		Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_EndWin);
		Sound_Manager.PlaySound_InGameBGMWin();
		playerMe.ChangeToResult();
		playerEnemy.ChangeToResult();



		int receiveGold = (int)(curScore * 0.4f);
		
		
		
		int winOrder = 1;
		int changedPoint = 0;
		if (Account_Manager.instance.isReceivedStartSync == true)
		{
			//lose
			winOrder = 1;
			changedPoint = 0;
		}
		else
		{
			//draw
			winOrder = 2;
			changedPoint = 0;
		}
		
		
		
		UI_ShotDerbyIngame.instance.root_Sync.SetActive(false);
		
		remainTime = 0;
		StopAllCoroutines();

		Account_GameData gameData = Account_Manager.instance.gameData;
		
		gameData.shotderbyMultiWinPoint += changedPoint;
		
		Account_Manager.instance.ReportScore_Shotderby(gameData.shotderbyMultiWinPoint, Account_Manager.instance.leaderBoard_Multi_ShotDerby);

		Account_Manager.instance.IncrementCoin(receiveGold);
		UI_ShotDerbyIngame.instance.Init_MultiResult(curScore, receiveGold, gameData.shotderbyMultiWinPoint, changedPoint, winOrder);

		if (winOrder == 0)
		{
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_01", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_02", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_03", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_04", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_05", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_06", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_07", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_08", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_09", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_10", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_11", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_12", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_13", 1f, null);
		}
		else if (winOrder == 1)
		{
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_14", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_15", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_16", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_17", 1f, null);
			Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_18", 1f, null);
		}
		
		if (Account_Manager.instance.handler != null)
		{
			Account_Manager.instance.handler = null;
		}
	}





	/// <summary>
	/// Clears the result flag and starts the StartSync handshake; the round timer begins only in
	/// SyncStart.
	/// </summary>
	public void Start_MultiMode()
	{
		isDisplyed_MultiResult = false;
		StartCoroutine(Co_StartSync());
	}
	
	/// <summary>
	/// Start handshake. If the peer's StartSync already arrived, this client replies and starts at
	/// once. Otherwise it sends its own and polls each frame until the peer's arrives, then answers
	/// it too, since the peer may have dropped the first one on its result. The wait has no timeout.
	/// </summary>
	IEnumerator Co_StartSync()
	{
		remainTime = singleMaxTime;
		UI_ShotDerbyIngame.instance.Set_Timer(remainTime, singleMaxTime);

		yield return new WaitForSeconds(0.5f);
		
		if (Account_Manager.instance.isReceivedStartSync == true)
		{
			//먼저 상대편에서 패킷이 왔음.
			yield return new WaitForSeconds(0.1f);
			SendPacket_SimpleAction(SimpleAction.SimpleAction_StartSync);
			SyncStart();
			yield break;
		}
		
		//패킷 보내고 대기하기.
		SendPacket_SimpleAction(SimpleAction.SimpleAction_StartSync);
		while (true)
		{
			if (Account_Manager.instance.isReceivedStartSync == true)
			{
				SendPacket_SimpleAction(SimpleAction.SimpleAction_StartSync);
				SyncStart();
				yield break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Runs once the handshake completes on this client. It hides the sync panel, starts the UI,
	/// and starts both the round timer and the enemy visibility coroutine.
	/// </summary>
	void SyncStart()
	{
		UI_ShotDerbyIngame.instance.root_Sync.SetActive(false);
		UI_ShotDerbyIngame.instance.StartGame();

		Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Start);
		
		StartCoroutine(Co_ShotderbyTimer());
		StartCoroutine(Co_MultiCharacterAlpha());
	}

	/// <summary>
	/// Every 0.1 s, decides whether to hide the enemy's renderer. The enemy is shown while either
	/// player moves and hidden when both stand on the same spot. Otherwise it is hidden when it
	/// stands behind the local player along that player's facing (cosine 0.9 or more), which is the
	/// side the camera sits on. isAlpha records the current state, so the renderer is toggled only
	/// when that state changes.
	/// </summary>
	IEnumerator Co_MultiCharacterAlpha()
	{
		bool isAlpha = false;
		while (true)
		{
			yield return new WaitForSeconds(0.1f);
			
			if (playerMe.currentState.stateType == PlayerState_ShotDerby.ShotDerby_Move || playerEnemy.currentState.stateType == PlayerState_ShotDerby.ShotDerby_Move)
			{
				if (isAlpha == true)
				{
					playerEnemy.ren.enabled = true;
					isAlpha = false;
				}
				continue;
			}
			
			if (playerMe.curPosIndex == playerEnemy.curPosIndex)
			{
				if (isAlpha == false)
				{
					playerEnemy.ren.enabled = false;
					isAlpha = true;
				}
				continue;
			}
			
			Vector3 dir = Vector3.zero;
			dir = (playerMe.transform.position - playerEnemy.transform.position).normalized;
			
			float dot = Vector3.Dot(playerMe.transform.forward, dir);
			if (dot >= 0.9f && isAlpha == false)
			{
				playerEnemy.ren.enabled = false;
				isAlpha = true;
			}
			else if (dot < 0.9f && isAlpha == true)
			{
				playerEnemy.ren.enabled = true;
				isAlpha = false;
			}
		}
	}



	/// <summary>
	/// Single mode scores directly. Multi mode routes the goal by player and then refreshes the
	/// scoreboard with both totals.
	/// </summary>
	public void GoalSuccess(Player_ShotDerby player, ShotderbyGoalType goalType, bool isFever, bool isSpecial)
	{
		if (IsMultiMode() == false)
		{
			GoalSuccess_Single(goalType, isFever, isSpecial);
		}
		else
		{
			GoalSuccess_Multi(player, goalType, isFever, isSpecial);
			UI_ShotDerbyIngame.instance.Set_MultiScore(curScore, enemyScore);
		}
	}


	/// <summary>
	/// Also used for the local player in multi mode, which is why it checks IsMultiMode for
	/// missions. Score chain: Calcu_GoalScore, then ×1.2 for the Point item and ×2 for a special
	/// shot, truncated once when added. For example, 800 becomes 960 and then 1920.
	/// </summary>
	void GoalSuccess_Single(ShotderbyGoalType goalType, bool isFever, bool isSpecial)
	{
		if (goalType == ShotderbyGoalType.GoalType_Clean)
		{
			if (IsMultiMode() == true)
			{
				Account_Manager.instance.IncrementDailyMission(MissionType.Shotderby_MultiCleanshot);
			}
			else
			{
				Account_Manager.instance.IncrementDailyMission(MissionType.Shotderby_SingleCleanshot);
			}
		}
		else if (goalType == ShotderbyGoalType.GoalType_Bank)
		{
			if (IsMultiMode() == true)
			{
				Account_Manager.instance.IncrementDailyMission(MissionType.Shotderby_MultiBankshot);
			}
			else
			{
				Account_Manager.instance.IncrementDailyMission(MissionType.Shotderby_SingleBankshot);
			}
		}

		if (isFever == true)
		{
			Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_FeverShootingOk);
		}
		else
		{
			Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_ShottingOk);
		}

		Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Cheer1);

		float score = Calcu_GoalScore(goalType, playerMe.ShootAreaIndex(), isFever, comboCount);

		if (useItemPoint == true)
		{
			score *= 1.2f;
		}

		if (isSpecial == true)
		{
			score *= 2.0f;
		}

		curScore += (int)score;

		UI_ShotDerbyIngame.instance.GoalSuccess_Single(goalType, curScore, isSpecial);

		// Fever goals neither extend the combo nor fill the gauge. Reaching 5000 resets the gauge
		// to 0 and discards any overflow; for example, 4800 + 900 starts fever with an empty
		// gauge.
		if (isFever == false)
		{
			comboCount++;
			UI_ShotDerbyIngame.instance.Set_Combo(comboCount);
			if (comboCount >= 1)
			{
				Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_ComboOk);
			}


			curFeverScore += (int)score;
			if (curFeverScore >= 5000)
			{
				curFeverScore = 0;
				
				feverTime = 10;
				isFeverMode = true;
				UI_ShotDerbyIngame.instance.Start_FeverMode();
				UI_ShotDerbyIngame.instance.Set_Timer(10, 10);
				Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_FeverStart);

				// The current volume is saved before muting, so fever end can put it back.
				savedBgmVolume = Sound_Manager.GetVolume();
				Sound_Manager.SetVolume_BGM(0.0f);
				Sound_Manager.PlaySound_InGameBGMFever();

				if (IsMultiMode() == false)
				{
					Account_Manager.instance.IncrementDailyMission(MissionType.Shotderby_SingleFeverTime);
					
					Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_19", 1f, null);
					Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_20", 1f, null);
					Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_21", 1f, null);
					Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_22", 1f, null);
					Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_23", 1f, null);
					Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_24", 1f, null);
					Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_25", 1f, null);
				}
				else
				{
					Account_Manager.instance.IncrementDailyMission(MissionType.Shotderby_MultiFeverTime);

					Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_26", 1f, null);
					Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_27", 1f, null);
					Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_28", 1f, null);
					Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_29", 1f, null);
					Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_30", 1f, null);
					Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_31", 1f, null);
					Account_Manager.instance.IncrementAchievement("ACHIEVEMENT_ID_32", 1f, null);
				}

			}
			else
			{
				// The gauge is shown as a fraction of 5000; for example, 2500 shows as 0.5.
				float gage = curFeverScore;
				UI_ShotDerbyIngame.instance.Set_FeverGage(gage / 5000);;
			}
		}
	}

	/// <summary>
	/// Peer goals are scored on this client with the peer's own combo count and doubled for a
	/// special shot. The Point item is not applied to them.
	/// </summary>
	void GoalSuccess_Multi(Player_ShotDerby player, ShotderbyGoalType goalType, bool isFever, bool isSpecial)
	{
		if (player.isMe == false)
		{
			float score = Calcu_GoalScore(goalType, player.ShootAreaIndex(), isFever, player.enemyComboCount);
			
			if (isSpecial == true)
			{
				score *= 2.0f;
			}
			
			enemyScore += (int)score;
		}
		else
		{
			GoalSuccess_Single(goalType, isFever, isSpecial);
		}
	}


	/// <summary>
	/// Each score is a base plus (4 - areaIndex) steps. Normal is 500 + 100 per step (×3 in fever),
	/// Clean is 750 + 100 per step or 1750 + 350 in fever, and Bank is 1000 + 100 per step or 2000
	/// + 400 in fever. areaIndex 4 gets the base alone, and larger indices lower it. For example,
	/// Normal at area 1 is 800, or 2400 in fever. Any other goal type scores 0.
	/// </summary>
	public int Calcu_GoalScore(ShotderbyGoalType goalType, int areaIndex, bool isFever, int comboCount)
	{
		int score = 0;

		if (goalType == ShotderbyGoalType.GoalType_Normal)
		{
			score = 500;
			score += (4 - areaIndex) * 100;

			if (isFever == true)
			{
				score *= 3;
			}
		}
		else if (goalType == ShotderbyGoalType.GoalType_Clean)
		{
			if (isFever == true)
			{
				score = 1750;
				score += (4 - areaIndex) * 350;
			}
			else
			{
				score = 750;
				score += (4 - areaIndex) * 100;
			}
		}
		else if (goalType == ShotderbyGoalType.GoalType_Bank)
		{
			if (isFever == true)
			{
				score = 2000;
				score += (4 - areaIndex) * 400;
			}
			else
			{
				score = 1000;
				score += (4 - areaIndex) * 100;
			}
		}

		// Outside fever, a combo of n >= 1 multiplies the score by 0.9 + 0.2n: 1.1 at n = 1 and
		// 1.5 at n = 3. So Normal at area 2 (700) becomes about 1050 at combo 3; the int cast
		// truncates.
		if (isFever == false && comboCount >= 1)
		{
			float add = 0.2f;
			float mul = 0.9f + (add * comboCount);

			float scoreF = score;

			scoreF *= mul;

			score = (int)scoreF;
		}

		return score;
	}











	/// <summary>
	/// Reloads the main scene with isRestart set. Unlike Result_Lobby, it does not stop the BGM
	/// first.
	/// </summary>
	public void Result_Restart()
	{
		isRestart = true;
		Application.LoadLevel("_Game_Scn_GameMain");
	}

	/// <summary>
	/// Flags a rematch both statically and on Account_Manager, then leaves through Result_Mode.
	/// </summary>
	public void Result_MultiRestart()
	{
		isMultiRestart = true;
		Account_Manager.instance.isReMatchShotDerby = true;
		Result_Mode();
	}

	public void Result_Lobby()
	{
		Sound_Manager.Stop_BGM();
		Application.LoadLevel("_Game_Scn_GameMain");
	}

	/// <summary>
	/// Sets isShotderbyUI, then stops the BGM and loads the main scene via Result_Lobby.
	/// </summary>
	public void Result_Mode()
	{
		isShotderbyUI = true;
		Result_Lobby();
	}








	// 이하, Send, Receive
	public bool IsMultiMode()
	{
		// Multi mode means only that a network handler exists. The Finish methods null it, so
		// after a result every check here reads as single mode.
		return ( Account_Manager.instance.handler != null );
	}

	/// <summary>
	/// Sends the local comboCount with the shot; the peer receives it in ReceivePacket_Shoot as
	/// enemyComboCount.
	/// </summary>
	public void SendPacket_Shoot(Vector3 goalPos, Vector3 shootPos, bool isFever, bool isSpecial)
	{
		NetworkProtocol_Shoot packet = new NetworkProtocol_Shoot(goalPos.x, goalPos.y, goalPos.z, shootPos.x, shootPos.y, shootPos.z, isFever, comboCount, isSpecial);
		packet.send();
	}

	public void SendPacket_Move(int moveIndex)
	{
		NetworkProtocol_Move packet = new NetworkProtocol_Move(moveIndex);
		packet.send();
	}

	public void SendPacket_ChangeState(PlayerState_ShotDerby wantedState)
	{
		NetworkProtocol_ChangeState packet = new NetworkProtocol_ChangeState(wantedState);
		packet.send();
	}
	
	public void SendPacket_SimpleAction(SimpleAction actionType)
	{
		NetworkProtocol_SimpleAction packet = new NetworkProtocol_SimpleAction(actionType);
		packet.send();
	}








	/// <summary>
	/// Replays the peer's shot on playerEnemy with the peer's fever, combo and special flags.
	/// </summary>
	public void ReceivePacket_Shoot(Vector3 goalPos, Vector3 shootPos, bool isFever, int enemyComboCount, bool isSpecial)
	{
		playerEnemy.Enemy_ChangeToShoot(goalPos, shootPos, isFever, enemyComboCount, isSpecial);
	}

	/// <summary>
	/// Moves playerEnemy to the spot index the peer chose.
	/// </summary>
	public void ReceivePacket_Move(int moveIndex)
	{
		playerEnemy.ChangeToMove(moveIndex);
	}

	/// <summary>
	/// Maps the wire integer 0..5 to states in this fixed order; any other value falls back to
	/// ShotDerby_None.
	/// </summary>
	public void ReceivePacket_ChangeState(int wantedState)
	{
		PlayerState_ShotDerby receiveState = PlayerState_ShotDerby.ShotDerby_None;
		
		switch (wantedState)
		{
		case 0: receiveState = PlayerState_ShotDerby.ShotDerby_None; break;
		case 1: receiveState = PlayerState_ShotDerby.ShotDerby_Dribble; break;
		case 2: receiveState = PlayerState_ShotDerby.ShotDerby_Shoot; break;
		case 3: receiveState = PlayerState_ShotDerby.ShotDerby_Move; break;
		case 4: receiveState = PlayerState_ShotDerby.ShotDerby_Pass; break;
		case 5: receiveState = PlayerState_ShotDerby.ShotDerby_Result; break;
		default: break;
		}

		playerEnemy.ChangeState(receiveState, false);
	}



	/// <summary>
	/// Returns the index into sceneArray that was loaded additively. Single mode picks a court at
	/// random; multi mode uses shootDerbyCourtNum_Multi, falling back to index 0 when it is 0, so
	/// both peers load the same court when they share that value. A value outside 0..5 would throw
	/// on the array access.
	/// </summary>
	public static int SceneLoad_Shotderby(bool isMulti)
	{
		int sceneIndex = UnityEngine.Random.Range(0, sceneArray.Length);
		if (isMulti == true)
		{
			sceneIndex = 0;
			
			if (Account_Manager.instance.shootDerbyCourtNum_Multi != 0)
			{
				sceneIndex = Account_Manager.instance.shootDerbyCourtNum_Multi;
			}
		}

		Application.LoadLevelAdditive(sceneArray[sceneIndex]);
		
		return sceneIndex;
	}
}
