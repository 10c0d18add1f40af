/*
 * Runs a scripted basketball tutorial as a step machine held in _Tutorial_Steps, which each input
 * handler checks before acting. Finish_Fade_Black calls LaunchTutorial, which shows the welcome
 * message after a one-second Invoke. Button_Ok does the setup for whichever step is current.
 * LateUpdate watches ball ownership and counters to move from welcome to movement and from passing
 * to shooting. Change_Pratice_Shot_Position walks the shot drills into OFFENSE_ETC, where
 * Event_Tutorial_Pass_Show_Button schedules the final message, whose OK loads the main menu.
 * Booster and score-label helpers run alongside the steps.
 */
using UnityEngine;
using System;
using System.Collections;

public class TutorialManager : MonoBehaviour {

	public _PlayerInfo_Tutorial ballOwner_Tutorial;
	public BasketBall_Tutorial ball_Tutorial;
	public Vector3 BallLaunchVelocity;
	public SceneControl _SceneControl;
	private AsyncOperation loadOp_Stage;

	public GameObject Msg_Object;
	public UILabel Msg_Title;
	public UILabel Msg_Body;
	public GameObject Button_Back;
	public GameObject Button_OK;
	public GameObject Percent_Slider;

	public SWS.splineMove moveRef;
	public Struct_Tutorial_Path[] Tutorial_Path_Array;
	public StateDictionary.Tutorial_Steps _Tutorial_Steps;

	public GameObject Obj_UI_Joystick;
	public UI_JoyStick uiJoystick;
	public UIButton sprite_A;
	public UIButton sprite_B;
	public UIButton sprite_C;
	public UIButton sprite_D;
	public GameObject Obj_UI_Booster;

	public GameObject NPC_01_Obj;
	public GameObject NPC_02_Obj;
	public GameObject Pass_A_Lable;
	public GameObject Pass_B_Lable;
	public _PlayerInfo_Tutorial receiver;
	public Jacovone.PathMagic path_magic;

	/// <summary>
	/// LateUpdate leaves the pass step once cnt_Pass_Pratice exceeds 1 and resets it.
	/// cnt_Shot_Pratice picks the drill spot in Change_Pratice_Shot_Position: 1 and 2 are separate
	/// spots, 3 and 4 share one, and above 4 the drills end.
	/// </summary>
	public int cnt_Pass_Pratice;
	public int cnt_Shot_Pratice;

	public GameObject EnemyGoal;
	public GameObject ourGoal;
	public bool isPlayingSpecialShootAni;

	public GameObject boosterPrefab;
	private ParticleSystem createdBoosterEffect;
	public bool isBooster;
	private ParticleSystem[] ps;

	public GameObject Sub_Desc_box_BoosterBar;
	public GameObject Sub_Desc_box_Joystick;
	public GameObject Sub_Desc_box_A_Btn;
	public GameObject Sub_Desc_box_B_Btn;
	public GameObject Sub_Desc_box_C_Btn;
	public GameObject Sub_Desc_box_BoosterBtn;

	public CameraControl gameViewCamera;
	public ARPGCameraController gameViewCamera_SideView;
	/// <summary>
	/// A one-shot latch that each step event clears, so the per-step trigger in LateUpdate fires
	/// only once per step.
	/// </summary>
	public bool isStarted_Mission;

	public UILabel label_RedScore;
	public UILabel label_BlueScore;

	void Awake() {
		// NeverSleep keeps the screen from dimming or sleeping during the tutorial.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// The additive load keeps this scene's objects and adds the stage scene's objects; because
		// it is async, Awake returns before the stage finishes loading.
		loadOp_Stage = Application.LoadLevelAdditiveAsync("_Stage_001");
	}

	void OnEnable() {
		// Re-enabling the component restarts the step machine from NONE, where movement input is
		// dropped, with both practice counters at zero.
		_Tutorial_Steps = StateDictionary.Tutorial_Steps.NONE;
		isStarted_Mission = false;
		cnt_Pass_Pratice = 0;
		cnt_Shot_Pratice = 0;
		isPlayingSpecialShootAni = false;
	}

	void OnDisable() {
		Sound_Manager.Stop_BGM();
	}

	void Start() {
		Sound_Manager.PlaySound_InGameBGM();
	}

	void LateUpdate() {
		// Once either team owns the ball that Button_Ok launched, the A/B/C buttons are hidden and
		// the movement step is scheduled. The latch stops every later frame from scheduling it
		// again while the one-second Invoke is pending.
		if(_Tutorial_Steps == StateDictionary.Tutorial_Steps.WELCOME) {
			if(ball_Tutorial.state == StateDictionary.BallState.BELONG_TO_NORTH || ball_Tutorial.state == StateDictionary.BallState.BELONG_TO_SOUTH) {
				if(!isStarted_Mission) {
					isStarted_Mission = true;
					sprite_A.gameObject.SetActive(false);
					sprite_B.gameObject.SetActive(false);
					sprite_C.gameObject.SetActive(false);
					// Invoke finds the method by its string name, so renaming
					// Event_Tutorial_Common_Move_Grab_Dribble breaks this transition.
					Invoke("Event_Tutorial_Common_Move_Grab_Dribble", 1f);
					return;
				}
			}
		}

		// The move mission starts at the first real movement: a speed above 0.1 hides the
		// instructions and shows the progress slider. The latch was cleared by
		// Event_Tutorial_Common_Move_Grab_Dribble.
		if(_Tutorial_Steps == StateDictionary.Tutorial_Steps.COMMON_MOVE_GRAB_DRIBBLE && !isStarted_Mission) {
			if(ballOwner_Tutorial.speed > 0.1f) {
				isStarted_Mission = true;
				Msg_Object.SetActive(false);
				Percent_Slider.SetActive(true);
			}
		} else if(_Tutorial_Steps == StateDictionary.Tutorial_Steps.OFFENSE_PASS && cnt_Pass_Pratice > 1) {
			// This fires at two passes. Resetting the counter first keeps the branch from firing
			// again, and the shot step then takes over.
			cnt_Pass_Pratice = 0;
			Event_Tutorial_Pass_Hide_Button();
			Event_Tutorial_Normal_Shot();
		}
	}

	public void Input_Event_Move(Vector3 moveDir, bool pressed) {
		// Movement is dropped in NONE, WELCOME and OFFENSE_ETC; every other step forwards it to
		// the ball owner's PlayerMovingControl_Tutorial.
		if(_Tutorial_Steps == StateDictionary.Tutorial_Steps.OFFENSE_ETC
			|| _Tutorial_Steps == StateDictionary.Tutorial_Steps.WELCOME
			|| _Tutorial_Steps == StateDictionary.Tutorial_Steps.NONE) {
			return;
		}
		if(ballOwner_Tutorial != null) {
			ballOwner_Tutorial.GetComponent<PlayerMovingControl_Tutorial>().Input_Event_Move(moveDir, pressed);
		}
	}

	public void Input_A_Button() {
		if(_Tutorial_Steps == StateDictionary.Tutorial_Steps.OFFENSE_PASS) {
			// Pressing without the ball does nothing, and receiver keeps its previous value.
			if(!ballOwner_Tutorial.havingBall) {
				return;
			}
			// A passes to NPC_01 and B passes to NPC_02. Waypoints 0 and 2 are the passer and the
			// receiver, and waypoint 1 is their midpoint dropped to y 0; for example, (0,1,0) and
			// (4,1,2) give (2,0,1). Forcing AISTATE_PASS then starts the throw.
			receiver = NPC_01_Obj.GetComponent<_PlayerInfo_Tutorial>();
			path_magic.Waypoints[0].position = ballOwner_Tutorial.transform.position;
			path_magic.Waypoints[2].position = receiver.transform.position;
			path_magic.Waypoints[1].position = new Vector3((ballOwner_Tutorial.transform.position.x + receiver.transform.position.x) / 2f, 0f,
				(ballOwner_Tutorial.transform.position.z + receiver.transform.position.z) / 2f);
			ballOwner_Tutorial.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_PASS, true);
		}
	}

	public void Input_B_Button() {
		if(_Tutorial_Steps == StateDictionary.Tutorial_Steps.OFFENSE_PASS) {
			if(!ballOwner_Tutorial.havingBall) {
				return;
			}
			receiver = NPC_02_Obj.GetComponent<_PlayerInfo_Tutorial>();
			path_magic.Waypoints[0].position = ballOwner_Tutorial.transform.position;
			path_magic.Waypoints[2].position = receiver.transform.position;
			path_magic.Waypoints[1].position = new Vector3((ballOwner_Tutorial.transform.position.x + receiver.transform.position.x) / 2f, 0f,
				(ballOwner_Tutorial.transform.position.z + receiver.transform.position.z) / 2f);
			ballOwner_Tutorial.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_PASS, true);
		}
	}

	public void Input_C_Button() {
		if(_Tutorial_Steps == StateDictionary.Tutorial_Steps.OFFENSE_NORAMAL_SHOT) {
			if(!ballOwner_Tutorial.havingBall) {
				return;
			}
			// The press first forces the shoot state, then forwards the C press only if the AI
			// system really entered AISTATE_SHOOT. The release below uses the same check and hides
			// the C button either way.
			ballOwner_Tutorial.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_SHOOT, true);
			if(ballOwner_Tutorial.aiSystem.currentState.stateEnum == StateDictionary.AIState.AISTATE_SHOOT) {
				ballOwner_Tutorial.aiSystem.currentState.Check_CanUserInputAction(UIEventEnum_Action.UIGameEvent_CbuttonPress);
			}
		}
	}

	public void Input_C_Button_Release() {
		if(_Tutorial_Steps == StateDictionary.Tutorial_Steps.OFFENSE_NORAMAL_SHOT) {
			if(ballOwner_Tutorial.aiSystem.currentState.stateEnum == StateDictionary.AIState.AISTATE_SHOOT) {
				ballOwner_Tutorial.aiSystem.currentState.Check_CanUserInputAction(UIEventEnum_Action.UIGameEvent_CbuttonRelese);
			}
			sprite_C.gameObject.SetActive(false);
		}
	}

	public void Input_D_Button() {
		BoosterOn();
	}

	public void Input_D_Button_Release() {
		BoosterOff();
	}

	public void LaunchTutorial() {
		// Marks the start on the ball owner; the welcome message appears one second later by
		// name-based Invoke.
		ballOwner_Tutorial.is_Tutorial_Started = true;
		Invoke("Event_Tutorial_Welcome", 1f);
	}

	public void Finish_Fade_Black() {
		LaunchTutorial();
	}

	/// <summary>
	/// Hands the ball to physics with gravity on and BallLaunchVelocity. Setting the state to FREE
	/// is what lets Tutorial_AIStateChaseTheBall.CheckCondition accept it.
	/// </summary>
	public void LaunchTutorial_Ball() {
		if(ball_Tutorial != null) {
			ball_Tutorial.GetComponent<Rigidbody>().useGravity = true;
			ball_Tutorial.GetComponent<Rigidbody>().velocity = BallLaunchVelocity;
			ball_Tutorial.state = StateDictionary.BallState.FREE;
		}
	}

	public void Launch_HomeMenu() {
		Application.LoadLevel("_Game_Scn_FirstMain");
	}

	public void Button_Ok() {
		// Button_Ok never changes the step itself; the Event_ methods do that.
		switch(_Tutorial_Steps) {
			case StateDictionary.Tutorial_Steps.WELCOME:
				Msg_Object.SetActive(false);
				Sub_Desc_box_BoosterBar.SetActive(false);
				Sub_Desc_box_Joystick.SetActive(false);
				Sub_Desc_box_A_Btn.SetActive(false);
				Sub_Desc_box_B_Btn.SetActive(false);
				Sub_Desc_box_C_Btn.SetActive(false);
				Sub_Desc_box_BoosterBtn.SetActive(false);
				LaunchTutorial_Ball();
				// With curUserInput false, the ChaseTheBall state's FixedUpdate no longer bails
				// out, so the AI runs to the launched ball.
				ballOwner_Tutorial.curUserInput = false;
				break;
			case StateDictionary.Tutorial_Steps.COMMON_MOVE_GRAB_DRIBBLE:
				break;
			// Joystick, booster and D are hidden while the player follows Tutorial_Path_Array[0]
			// at speed 5. Both NPCs run their own named waypoint paths, and the Pass A/B labels
			// mark them as targets.
			case StateDictionary.Tutorial_Steps.OFFENSE_PASS:
				Msg_Object.SetActive(false);
				moveRef.moveToPath = true;
				moveRef.SetPath(SWS.WaypointManager.Paths[Tutorial_Path_Array[0].pathName]);
				moveRef.ChangeSpeed(5f);
				Obj_UI_Joystick.SetActive(false);
				Obj_UI_Booster.SetActive(false);
				sprite_D.gameObject.SetActive(false);
				NPC_01_Obj.GetComponent<Tutorial_NPC>()._Anim_Ctrl.Play_StateName(StateDictionary.PlayerAnimationState.Run, true);
				NPC_02_Obj.GetComponent<Tutorial_NPC>()._Anim_Ctrl.Play_StateName(StateDictionary.PlayerAnimationState.Run, true);
				NPC_01_Obj.GetComponent<SWS.splineMove>().moveToPath = true;
				NPC_01_Obj.GetComponent<SWS.splineMove>().SetPath(SWS.WaypointManager.Paths["Path_1_NPC_01"]);
				NPC_02_Obj.GetComponent<SWS.splineMove>().moveToPath = true;
				NPC_02_Obj.GetComponent<SWS.splineMove>().SetPath(SWS.WaypointManager.Paths["Path_2_NPC_02"]);
				Pass_A_Lable.SetActive(true);
				Pass_B_Lable.SetActive(true);
				break;
			case StateDictionary.Tutorial_Steps.OFFENSE_NORAMAL_SHOT:
				Msg_Object.SetActive(false);
				sprite_C.gameObject.SetActive(true);
				sprite_C.normalSprite = "btn_shoot";
				break;
			// OK on the final message loads the main menu scene, replacing this one.
			case StateDictionary.Tutorial_Steps.END_TUTORIAL:
				Launch_HomeMenu();
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Each Event_ method fills the message and then sets the step. Clearing isStarted_Mission here
	/// re-arms the welcome trigger in LateUpdate.
	/// </summary>
	public void Event_Tutorial_Welcome() {
		Msg_Object.SetActive(true);
		Button_Back.SetActive(true);
		Msg_Title.text = "TUTOURIAL";
		Msg_Body.text = "Welcome !\nIt is a simple guide";
		_Tutorial_Steps = StateDictionary.Tutorial_Steps.WELCOME;
		isStarted_Mission = false;
	}

	/// <summary>
	/// OK and Back are hidden, so in this step the message only closes through LateUpdate's
	/// movement check. The booster gauge restarts full and control returns to the user.
	/// </summary>
	public void Event_Tutorial_Common_Move_Grab_Dribble() {
		Msg_Object.SetActive(true);
		Msg_Title.text = "MOVE";
		Msg_Body.text = "Use Joystick \nAnd Booster";
		Button_OK.SetActive(false);
		Button_Back.SetActive(false);
		Obj_UI_Joystick.SetActive(true);
		Obj_UI_Booster.SetActive(true);
		sprite_D.gameObject.SetActive(true);
		uiJoystick.boosterGage = 1f;
		uiJoystick.Start_BoosterGage();
		ballOwner_Tutorial.curUserInput = true;
		_Tutorial_Steps = StateDictionary.Tutorial_Steps.COMMON_MOVE_GRAB_DRIBBLE;
		isStarted_Mission = false;
	}

	/// <summary>
	/// isStarted_Mission is not touched; the pass step's exit in LateUpdate depends only on
	/// cnt_Pass_Pratice.
	/// </summary>
	public void Event_Tutorial_Pass() {
		Msg_Object.SetActive(true);
		Msg_Title.text = "PASS";
		Msg_Body.text = "You can Pass to\nTeammate A or B";
		Button_OK.SetActive(true);
		_Tutorial_Steps = StateDictionary.Tutorial_Steps.OFFENSE_PASS;
	}

	public void Event_Tutorial_Pass_Show_Button() {
		// In OFFENSE_ETC all controls and their descriptions return, and the end message follows
		// after two seconds. The A/B pass buttons below are shown in every step.
		if(_Tutorial_Steps == StateDictionary.Tutorial_Steps.OFFENSE_ETC) {
			sprite_C.gameObject.SetActive(true);
			sprite_C.normalSprite = "btn_shoot";
			Obj_UI_Joystick.SetActive(true);
			Obj_UI_Booster.SetActive(true);
			sprite_D.gameObject.SetActive(true);
			Sub_Desc_box_BoosterBar.SetActive(true);
			Sub_Desc_box_Joystick.SetActive(true);
			Sub_Desc_box_A_Btn.SetActive(true);
			Sub_Desc_box_B_Btn.SetActive(true);
			Sub_Desc_box_C_Btn.SetActive(true);
			Sub_Desc_box_BoosterBtn.SetActive(true);
			Invoke("Event_Tutorial_Enter_End_Tutorial", 2f);
		}
		sprite_A.gameObject.SetActive(true);
		sprite_A.normalSprite = "btn_pass_a";
		sprite_B.gameObject.SetActive(true);
		sprite_B.normalSprite = "btn_pass_b";
	}

	public void Event_Tutorial_Pass_Hide_Button() {
		// Hides only A and B; C keeps its state.
		sprite_A.gameObject.SetActive(false);
		sprite_B.gameObject.SetActive(false);
	}

	public void Event_Tutorial_Normal_Shot() {
		Msg_Object.SetActive(true);
		Msg_Title.text = "SHOT";
		Msg_Body.text = "Pratice \nNormal/Special Shot";
		_Tutorial_Steps = StateDictionary.Tutorial_Steps.OFFENSE_NORAMAL_SHOT;
	}

	public void Event_Tutorial_Enter_End_Tutorial() {
		_Tutorial_Steps = StateDictionary.Tutorial_Steps.END_TUTORIAL;
		Msg_Object.SetActive(true);
		Msg_Title.text = "DONE";
		Msg_Body.text = "Simple Tutorial Finished.\nBack To Menu";
		Button_OK.SetActive(true);
		Button_Back.SetActive(false);
	}

	// 슛 연습 횟수에 따라 다음 슛 위치로 이동
	public void Change_Pratice_Shot_Position() {
		// Counts 1, 2 and 3 or 4 run the player to three fixed spots facing EnemyGoal. Above 4 the
		// step becomes OFFENSE_ETC, which drops movement input, and the player follows path 0. A
		// count of 0 does nothing.
		if(cnt_Shot_Pratice == 1) {
			if(ballOwner_Tutorial != null) {
				ballOwner_Tutorial.animationControl_Tutorial.Play_StateName(StateDictionary.PlayerAnimationState.Run, false);
			}
			ballOwner_Tutorial.movingControl_Tutorial.MoveTo(new Vector3(3f, 0f, -11.6f));
			ballOwner_Tutorial.movingControl_Tutorial.LookAt(EnemyGoal.transform);
		} else if(cnt_Shot_Pratice == 2) {
			if(ballOwner_Tutorial != null) {
				ballOwner_Tutorial.animationControl_Tutorial.Play_StateName(StateDictionary.PlayerAnimationState.Run, false);
			}
			ballOwner_Tutorial.movingControl_Tutorial.MoveTo(new Vector3(-2.19f, 0f, -11.63f));
			ballOwner_Tutorial.movingControl_Tutorial.LookAt(EnemyGoal.transform);
		} else if(cnt_Shot_Pratice == 3 || cnt_Shot_Pratice == 4) {
			if(ballOwner_Tutorial != null) {
				ballOwner_Tutorial.animationControl_Tutorial.Play_StateName(StateDictionary.PlayerAnimationState.Run, false);
			}
			ballOwner_Tutorial.movingControl_Tutorial.MoveTo(new Vector3(0.03f, 0f, -10.952f));
			ballOwner_Tutorial.movingControl_Tutorial.LookAt(EnemyGoal.transform);
		} else if(cnt_Shot_Pratice > 4) {
			_Tutorial_Steps = StateDictionary.Tutorial_Steps.OFFENSE_ETC;
			moveRef.moveToPath = true;
			moveRef.SetPath(SWS.WaypointManager.Paths[Tutorial_Path_Array[0].pathName]);
			moveRef.ChangeSpeed(5f);
		}
	}

	public bool IsRightUnderTheGoal(Vector3 position) {
		// Absolute values make both court ends count. With a goal at z -12, (1,0,11.7) is true
		// because 11.7 > 11.6, while (2.5,0,11.7) fails the width test.
		if(Mathf.Abs(position.x) < 2.2f) {
			if(Mathf.Abs(position.z) > Mathf.Abs(ourGoal.transform.position.z) - 0.4f) {
				return true;
			}
			if(Mathf.Abs(position.z) > Mathf.Abs(EnemyGoal.transform.position.z) - 0.4f) {
				return true;
			}
		}
		return false;
	}

	public void BoosterOn() {
		isBooster = true;
		// Tutorial_BoosterEffect is added to the animation object on the first press and reused
		// afterwards; D press and release map to on and off.
		if(ballOwner_Tutorial.boosterEffect == null) {
			ballOwner_Tutorial.boosterEffect = ballOwner_Tutorial.animationControl_Tutorial.gameObject.AddComponent<Tutorial_BoosterEffect>();
		}
		ballOwner_Tutorial.boosterEffect.enabled = true;
	}

	private void ChangeBooster(Transform playerTrans) {
		// This does nothing until createdBoosterEffect is set. The child particle list is cached
		// on first use, all particles are cleared, and the effect is reparented at a fixed local
		// offset.
		if(createdBoosterEffect == null) {
			return;
		}
		createdBoosterEffect.Clear();
		if(ps == null) {
			ps = createdBoosterEffect.GetComponentsInChildren<ParticleSystem>();
		}
		for(int i = 0; i < ps.Length; i++) {
			ps[i].Clear();
		}
		createdBoosterEffect.transform.parent = playerTrans;
		createdBoosterEffect.transform.localPosition = new Vector3(0.02142724f, 1.07f, -0.09019326f);
	}

	public void BoosterOff() {
		isBooster = false;
		// Both parts are null-checked, so a release before any press only clears isBooster.
		if(createdBoosterEffect != null) {
			createdBoosterEffect.gameObject.SetActive(false);
		}
		if(ballOwner_Tutorial.boosterEffect != null) {
			ballOwner_Tutorial.boosterEffect.enabled = false;
		}
	}

	public void test_Tutorial_Action_1() {
		ballOwner_Tutorial.animationControl_Tutorial.Play_StateName(StateDictionary.PlayerAnimationState.Shoot_CenterOneHandDunk, false);
	}

	public void Update_Score(StateDictionary.TeamID team, int score) {
		// NORTH_TEAM scores go to the red label, and any other team value goes to the blue one.
		if(team == StateDictionary.TeamID.NORTH_TEAM) {
			GameInfo_RedScore(score);
		} else {
			GameInfo_BlueScore(score);
		}
	}

	public void GameInfo_RedScore(int score) {
		label_RedScore.text = score.ToString();
		// A score of 0 only sets the text, with no pulse.
		if(score > 0) {
			StartCoroutine(Co_ScoreScale(label_RedScore));
		}
	}

	// 점수 라벨을 잠깐 키웠다가 원래 크기로 되돌림
	private IEnumerator Co_ScoreScale(UILabel label) {
		// The label grows to 1.3 over 0.1 s and shrinks back to 1 over 0.1 s, then the tween
		// component is removed. ignoreTimeScale false keeps the tweens on scaled time like
		// WaitForSeconds.
		float time = 0.1f;
		TweenScale ts = TweenScale.Begin(label.gameObject, time, new Vector3(1.3f, 1.3f, 1f));
		ts.ignoreTimeScale = false;
		yield return new WaitForSeconds(time);
		ts = TweenScale.Begin(label.gameObject, time, Vector3.one);
		ts.ignoreTimeScale = false;
		yield return new WaitForSeconds(time);
		Destroy(ts);
	}

	public void GameInfo_BlueScore(int score) {
		label_BlueScore.text = score.ToString();
		if(score > 0) {
			StartCoroutine(Co_ScoreScale(label_BlueScore));
		}
	}

	/// <summary>
	/// Serializable, so Tutorial_Path_Array can be filled in the inspector; Button_Ok and
	/// Change_Pratice_Shot_Position read pathName from element 0.
	/// </summary>
	[Serializable]
	public struct Struct_Tutorial_Path {
		public string pathName;
		public string Msg_Title;
		public string Msg_Body;
	}
}
