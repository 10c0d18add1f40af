/*
 * Registers builders for the main game scene and the two stage scenes, and builds the main scene's
 * object graph in code. It builds the InPlayManager object with its logic, rule, difficulty table
 * and shot scope, then the court with walls, zone corners, hoops and ball, then the six players,
 * the cameras, the HUD and the lobby. Everything goes under one root that is built inactive and
 * activated last, so components wake with their fields set. The order of the Build calls matters,
 * because later builders read fields that earlier ones set. BuildLobby ends with the partial
 * method BuildLobbyScreens.
 */
using System;
using System.IO;
using UnityEngine;

// The single match: _Game_Scn_GameMain (lobby, team select, the court, the six players, the ball, the hoops,
// the cameras and the HUD) and the stage scenes _Stage_001/_Stage_002 that InPlayManager loads on top of it.
// The court runs along z: north defends the hoop at +z, south (the user) the one at -z.
public static partial class Scenes
{
	/// <summary>
	/// The hoop centre is 12.8 m from centre court along z and 3.05 m up; Hoop puts the north one
	/// at +12.8 and the south one at -12.8.
	/// </summary>
	public const float GoalZ = 12.8f, GoalY = 3.05f;

	static partial void RegisterMatch()
	{
		// Each scene name maps to the builder run for it; the two stages differ only in the number
		// passed to BuildStage.
		EngineHost.RegisterScene("_Game_Scn_GameMain", BuildGameMain);
		EngineHost.RegisterScene("_Stage_001", () => BuildStage(1));
		EngineHost.RegisterScene("_Stage_002", () => BuildStage(2));
	}

	// The lobby's other screens (My Team, missions, shot derby) are built by their own parts into these roots.
	static partial void BuildLobbyScreens(UI_Lobby lobby, UI_TeamSelect teamSelect, InPlayManager inPlay);

	static void BuildGameMain()
	{
		// Built inactive so that every Awake sees its references; switched on at the end.
		GameObject main = Obj("GameMain", null, false);

		// The difficulty table reads its CSV in Start, before InPlayManager's Start plays a restarted match.
		DifficultTable difficult = Add<DifficultTable>("InPlayManager", main);
		// InPlayManager, GameLogic, GameRule and ShootScope share the difficulty table's object,
		// which is named InPlayManager, and the lines below point them at one another.
		InPlayManager inPlay = difficult.gameObject.AddComponent<InPlayManager>();
		GameLogic logic = inPlay.gameObject.AddComponent<GameLogic>();
		GameRule rule = inPlay.gameObject.AddComponent<GameRule>();
		ShootScope scope = inPlay.gameObject.AddComponent<ShootScope>();
		inPlay.gameLogic = logic;
		inPlay.gameRule = rule;
		inPlay.difficultTable = difficult;
		logic.inPlay = inPlay;
		rule.inPlay = inPlay;
		// The CSV is read at once from Data/DifficultTable.csv under the program's base directory;
		// if the file is missing, ReadAllText throws and the scene is not built.
		difficult.csvTable = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "DifficultTable.csv")));
		scope.inManager = inPlay;
		scope.south_LR = Add<LineRenderer>("South_LR", inPlay.gameObject);
		scope.north_LR = Add<LineRenderer>("North_LR", inPlay.gameObject);
		// The five values are the rings from under the hoop out to 7.3 m: the centre gets the
		// widest values, 0.45 to 0.1, and the guard the narrowest, 0.35 to 0.15.
		scope.table_Center = ShootTable(0.45f, 0.35f, 0.2f, 0.12f, 0.1f);
		scope.table_Forward = ShootTable(0.4f, 0.3f, 0.25f, 0.15f, 0.12f);
		scope.table_Guard = ShootTable(0.35f, 0.3f, 0.25f, 0.2f, 0.15f);
		// The tip-off sends the ball straight up at 6 units a second.
		inPlay.jumpBallLaunchVelocity = new Vector3(0f, 6f, 0f);
		inPlay.mat_SelectedPlayer = new Material(Shader.Find("Unlit/Texture"));
		inPlay.deActive_North = Obj("DeActive_North", main);
		inPlay.deActive_South = Obj("DeActive_South", main);

		BuildCourt(main, inPlay);
		BuildPlayers(main, inPlay);
		BuildCameras(main, inPlay);
		BuildHud(main, inPlay, logic);
		BuildLobby(main, inPlay);

		main.SetActive(true);
	}

	// Miss windows by zone (index = ShootScope zone - 1): 1 out of range, 2-6 centre, 7 beyond 7.3 m, 8-12 left,
	// 13-17 right; rings from the hoop out: under it, 3 m, 5.3 m, 6.75 m, 7.3 m.
	static ShootDataTable ShootTable(float r0, float r1, float r2, float r3, float r4)
	{
		float[] rings = { r0, r1, r2, r3, r4 };
		float[] success = new float[17];
		for (int side = 0; side < 3; side++)
			for (int r = 0; r < 5; r++)
				success[(side == 0 ? 1 : side == 1 ? 7 : 12) + r] = rings[r];
		// Slot 0, out of range, stays 0, and slot 6, beyond 7.3 m, is set to 0.05 on every table.
		success[6] = 0.05f;
		int[] min = new int[17], max = new int[17];
		// Every zone gets the same uncertainty range, 3 to 8.
		for (int i = 0; i < 17; i++) { min[i] = 3; max[i] = 8; }
		return new ShootDataTable {
			successTimeForScope = success,
			sucessAddTime = new float[] { 0.3f, 0.25f, 0.2f, 0.15f, 0.2f, 0.25f, 0.3f, 0.35f },
			uncertaintyScope_Min = min,
			uncertaintyScope_Max = max,
			uncertaintyTime_Distance = new float[] { 0.3f, 0.2f, 0.15f, 0.1f }
		};
	}

	static void BuildCourt(GameObject main, InPlayManager inPlay)
	{
		GameObject court = Obj("Court", main);
		BoxCollider floor = Add<BoxCollider>("Floor", court);
		floor.tag = "Floor";
		floor.center = new Vector3(0f, -0.5f, 0f);
		// The floor's top is at y = 0: a box 1 m thick centred 0.5 m below, 30 by 40 m, wider than
		// the walled area.
		floor.size = new Vector3(30f, 1f, 40f);
		inPlay.fieldMat = floor.gameObject.AddComponent<MeshRenderer>();
		// The walls are 10 m tall and 0.5 m thick, so their inner faces are at x = ±7.75 and z =
		// ±14.25.
		Wall(court, "Wall_East", new Vector3(8f, 5f, 0f), new Vector3(0.5f, 10f, 30f));
		Wall(court, "Wall_West", new Vector3(-8f, 5f, 0f), new Vector3(0.5f, 10f, 30f));
		Wall(court, "Wall_North", new Vector3(0f, 5f, 14.5f), new Vector3(16f, 10f, 0.5f));
		Wall(court, "Wall_South", new Vector3(0f, 5f, -14.5f), new Vector3(16f, 10f, 0.5f));
		NavMesh.walkableArea = new Rect(-7.25f, -13.75f, 14.5f, 27.5f);	// the floor within the walls, less an agent's radius

		ZoneSystem zone = Add<ZoneSystem>("ZoneSystem", court);
		zone.leftTop = Obj("LeftTop", zone.gameObject).transform;
		// The zone corners span x -7.5 to 7.5 and z 14 to -14; left-top is the corner at -x and
		// +z.
		zone.leftTop.position = new Vector3(-7.5f, 0f, 14f);
		zone.rightBottom = Obj("RightBottom", zone.gameObject).transform;
		zone.rightBottom.position = new Vector3(7.5f, 0f, -14f);
		inPlay.zoneSystem = zone;

		// One goal effect, marked as an asset, is shared by both hoops.
		GameObject goalEffect = Obj("Effect_Goal");
		EngineHost.MarkAsset(goalEffect);
		// Hoop hands its backboard renderer back through the out parameter, straight into
		// InPlayManager's field.
		inPlay.northGoal = Hoop(court, "NorthGoal", 1f, goalEffect, out inPlay.backboard_North);
		inPlay.southGoal = Hoop(court, "SouthGoal", -1f, goalEffect, out inPlay.backboard_South);
		inPlay.northThrowIn = Obj("NorthThrowIn", court).transform;
		// The throw-in spots are 0.8 m behind each hoop's centre along z, and 1.5 m to opposite
		// sides in x.
		inPlay.northThrowIn.position = new Vector3(1.5f, 0f, 13.6f);
		inPlay.southThrowIn = Obj("SouthThrowIn", court).transform;
		inPlay.southThrowIn.position = new Vector3(-1.5f, 0f, -13.6f);
		inPlay.standTransMat = new Material(Shader.Find("Transparent"));
		inPlay.standNormalMat = new Material(Shader.Find("Diffuse"));

		BasketBall ball = Add<BasketBall>("BasketBall", main);
		// The ball's 0.12 m radius puts its bottom on the floor at centre court.
		ball.transform.position = new Vector3(0f, 0.12f, 0f);
		Rigidbody body = ball.gameObject.AddComponent<Rigidbody>();
		body.useGravity = false;	// LaunchJumpBall turns gravity on
		ball.state = StateDictionary.BallState.JUMP_BALL;	// held until the tip-off, as the players' AI and moving control expect
		SphereCollider sphere = ball.gameObject.AddComponent<SphereCollider>();
		sphere.radius = 0.12f;
		sphere.material = new PhysicMaterial { bounciness = 0.8f };
		ball.gameObject.AddComponent<MeshRenderer>();
		inPlay.ball = ball;

		// the court's decoration in the lobby, hidden when the match starts
		GameObject rootCourt = Obj("Root_Court", main);
		inPlay.gameLogic.root_Court = rootCourt;
	}

	static void Wall(GameObject parent, string name, Vector3 position, Vector3 size)
	{
		BoxCollider wall = Add<BoxCollider>(name, parent);
		wall.tag = "Wall";
		wall.transform.position = position;
		wall.size = size;
	}

	// side 1: the hoop at +z (facing -z), -1: at -z. The trigger is smaller than a miss's offset (0.3 m).
	static GoalHoop Hoop(GameObject parent, string name, float side, GameObject effect, out MeshRenderer backboard)
	{
		GoalHoop hoop = Add<GoalHoop>(name, parent);
		// For example, side -1 puts the south hoop at (0, 3.05, -12.8).
		hoop.transform.position = new Vector3(0f, GoalY, GoalZ * side);
		SphereCollider trigger = hoop.gameObject.AddComponent<SphereCollider>();
		trigger.isTrigger = true;
		trigger.radius = 0.15f;
		hoop.effect_Goal = effect;
		hoop.aNet = Add<Animation>("Net", hoop.gameObject);
		hoop.standAni = Add<Animation>("Stand", hoop.gameObject);
		hoop.playerBone = Obj("PlayerBone", hoop.gameObject).transform;
		BoxCollider board = Add<BoxCollider>("Backboard", hoop.gameObject);
		board.tag = "Goal";
		// The board's centre is 0.45 m above the rim and 0.65 m farther from centre court: z =
		// 13.45 on the north side and -13.45 on the south.
		board.transform.position = new Vector3(0f, GoalY + 0.45f, (GoalZ + 0.65f) * side);
		board.size = new Vector3(1.8f, 1.05f, 0.1f);
		backboard = board.gameObject.AddComponent<MeshRenderer>();
		return hoop;
	}

	/// <summary>
	/// The order is guard, forward, center. Player i takes Positions[i % 3], and the lobby's
	/// skill-up cards use the same order.
	/// </summary>
	static readonly StateDictionary.PlayerPosition[] Positions = {
		StateDictionary.PlayerPosition.GUARD, StateDictionary.PlayerPosition.FORWARD, StateDictionary.PlayerPosition.CENTER };
	// The jump ball's formation, as InPlayManager.GameStart_SetPlayerPosition places them (north first).
	static readonly Vector3[] Places = {
		new Vector3(0f, 0f, 4f), new Vector3(3f, 0f, 0f), new Vector3(0f, 0f, 0.6f),
		new Vector3(0f, 0f, -4f), new Vector3(-3f, 0f, 0f), new Vector3(0f, 0f, -0.6f) };

	static void BuildPlayers(GameObject main, InPlayManager inPlay)
	{
		inPlay.north = Add<Team>("Team_North", main);
		// The teams' player arrays start empty and nothing here fills them; the six players go
		// into inPlay.player.
		inPlay.north.player = new _PlayerInfo[0];
		inPlay.south = Add<Team>("Team_South", main);
		inPlay.south.player = new _PlayerInfo[0];

		AISystem aiPrefab = AIPrefab();
		// One selection effect, marked as an asset, is shared by every player's input controller.
		GameObject selected = Obj("SelectedEffect");
		selected.AddComponent<MeshRenderer>();
		EngineHost.MarkAsset(selected);

		inPlay.player = new _PlayerInfo[6];
		for (int i = 0; i < 6; i++) {
			// Indices 0-2 are north and 3-5 south, each trio in Positions order to match Places.
			// For example, i = 5 is South_CENTER at (0, 0, -0.6).
			StateDictionary.TeamID team = i < 3 ? StateDictionary.TeamID.NORTH_TEAM : StateDictionary.TeamID.SOUTH_TEAM;
			StateDictionary.PlayerPosition position = Positions[i % 3];
			GameObject root = Obj((i < 3 ? "North_" : "South_") + position, main);
			root.transform.position = Places[i];
			// Every player faces centre court, so the two centres, 0.6 m either side, face each
			// other for the jump ball.
			root.transform.LookAt(Vector3.zero);
			root.AddComponent<NavMeshAgent>();
			_PlayerInfo info = root.AddComponent<_PlayerInfo>();
			info.teamID = team;
			info.playerPosition = position;
			info.aiSystemPrefab = aiPrefab;
			root.AddComponent<PlayerMovingControl>();
			root.AddComponent<Player_InputController>().selectedEffectPrefab = selected;
			LocatorHUD locator = root.AddComponent<LocatorHUD>();
			locator.marker = Obj("Locator", root, false);
			locator.enabled = false;
			BoxCollider block = Add<BoxCollider>("BlockCollider", root);
			block.tag = "Player";
			block.center = new Vector3(0f, 2.4f, 0.3f);
			// The box spans 2.1 to 2.7 m up and sits 0.3 m forward. It starts disabled and is the
			// only entry in block_Colliders.
			block.size = new Vector3(0.8f, 0.6f, 0.4f);
			block.enabled = false;
			info.block_Colliders = new GameObject[] { block.gameObject };

			GameObject model = PlayerModel("Model", root);
			info.animationControl = model.GetComponent<PlayerAnimationControl>();
			// The head bone is looked up by _PlayerInfo.headBoneName under the model, so the
			// lookup depends on that name agreeing with PlayerModel's Bip001 Head child.
			info.headBone = Player_ModelResources.FindChild_Recur(_PlayerInfo.headBoneName, model.transform);
			inPlay.player[i] = info;
		}
	}

	// A blank placeholder model: Animator, PlayerAnimationControl, BipedIK, the head bone, the ball bone and
	// the two hands (at waist height, within reach of a ball on the floor).
	static GameObject PlayerModel(string name, GameObject parent = null)
	{
		GameObject model = Obj(name, parent);
		Animator animator = model.AddComponent<Animator>();
		animator.runtimeAnimatorController = PlayerController();
		model.AddComponent<RootMotion.FinalIK.BipedIK>();
		PlayerAnimationControl control = model.AddComponent<PlayerAnimationControl>();
		control.body_obj = Obj("Body", model);
		control.body_obj.AddComponent<SkinnedMeshRenderer>();
		// The head child sits 1.8 m up, above the hands at 0.7 m and below the ball bone at 2.1 m.
		Obj("Bip001 Head", model).transform.localPosition = new Vector3(0f, 1.8f, 0f);
		DunkBallBone bone = Add<DunkBallBone>("BallBone", model);
		// The bone and the animation control point at each other: the bone holds the control, and
		// the control's ballAnimationBone is the bone.
		bone.control = control;
		control.ballAnimationBone = bone.transform;
		control.ballAnimationBone.localPosition = new Vector3(0f, 2.1f, 0.2f);
		Hand left = Add<Hand>("Hand_L", model);
		// Only the left hand sets isLeftHand; the right hand keeps the field's default.
		left.isLeftHand = true;
		left.transform.localPosition = new Vector3(-0.25f, 0.7f, 0.3f);
		Hand right = Add<Hand>("Hand_R", model);
		right.transform.localPosition = new Vector3(0.25f, 0.7f, 0.3f);
		return model;
	}

	// The AI system's prefab: one child a state, linked as the states' conditions and comments imply.
	static AISystem AIPrefab()
	{
		AISystem system = Add<AISystem>("AISystem");
		AIStateChaseTheBall chase = Add<AIStateChaseTheBall>("ChaseTheBall", system.gameObject);
		AIStateGrabTheBall grab = Add<AIStateGrabTheBall>("GrabTheBall", system.gameObject);
		AIStateDribble dribble = Add<AIStateDribble>("Dribble", system.gameObject);
		AIStatePass pass = Add<AIStatePass>("Pass", system.gameObject);
		AIStateShoot shoot = Add<AIStateShoot>("Shoot", system.gameObject);
		AIStateReceive receive = Add<AIStateReceive>("Receive", system.gameObject);
		AIStateRoaming roaming = Add<AIStateRoaming>("Roaming", system.gameObject);
		AIStateManMarking marking = Add<AIStateManMarking>("ManMarking", system.gameObject);
		AIStateSteal steal = Add<AIStateSteal>("Steal", system.gameObject);
		AIStateBlock block = Add<AIStateBlock>("Block", system.gameObject);
		AIStateBackCourt backCourt = Add<AIStateBackCourt>("BackCourt", system.gameObject);
		AIStateTryAirGrab airGrab = Add<AIStateTryAirGrab>("TryAirGrab", system.gameObject);
		// These four states are added as children but are not linked below.
		Add<AIStateDribbleDamaged>("DribbleDamaged", system.gameObject);
		Add<AIStateQuaterStart>("QuaterStart", system.gameObject);
		Add<AIStateQuaterEnd>("QuaterEnd", system.gameObject);
		Add<AIStateReult>("Result", system.gameObject);

		// The links form cycles, e.g. chase to grab to dribble to shoot and back to chase. Pass
		// reaches roaming through its own field, grab reaches dribble through startOffense, and
		// air grab leads only to grab.
		chase.children = new AIState[] { grab, marking, roaming, backCourt };
		grab.startOffense = dribble;
		dribble.children = new AIState[] { pass, shoot };
		pass.roaming = roaming;
		shoot.children = new AIState[] { chase, marking, backCourt };
		roaming.children = new AIState[] { chase, backCourt, marking };
		marking.children = new AIState[] { steal, block, chase, roaming, backCourt };
		block.children = new AIState[] { chase, marking, roaming };
		airGrab.children = new AIState[] { grab };
		backCourt.children = new AIState[] { chase, marking, roaming };
		system.currentState = chase;	// the jump ball
		EngineHost.MarkAsset(system.gameObject);
		return system;
	}

	static void BuildCameras(GameObject main, InPlayManager inPlay)
	{
		GameObject cam = Obj("GameCamera", main, false);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		CameraControl control = cam.AddComponent<CameraControl>();
		// The lobby, My Team and tutorial views are empty transforms on the -x side. Each is yawed
		// 90 degrees to look along +x and pitched down 20, 10 or 30 degrees.
		control.pos_LobbyCam = Mark(main, "Cam_Lobby", new Vector3(-12f, 6f, 0f), new Vector3(20f, 90f, 0f));
		control.pos_MyTeamCam = Mark(main, "Cam_MyTeam", new Vector3(-6f, 2f, 0f), new Vector3(10f, 90f, 0f));
		control.pos_TutorialCam = Mark(main, "Cam_Tutorial", new Vector3(-12f, 8f, -8f), new Vector3(30f, 90f, 0f));
		control.lobbyBall = Add<Rotate_earth>("LobbyBall", main);
		ARPGCameraController side = cam.AddComponent<ARPGCameraController>();
		// The side-view controller follows the ball and both teams, so it must be built after
		// BuildCourt and BuildPlayers have set those fields.
		side.target_BasketBall = inPlay.ball;
		side.team_North = inPlay.north;
		side.team_South = inPlay.south;
		side.inPlay = inPlay;
		side.final_rot_y = 90f;	// the side view: looking along +x, as the arrow keys (Right = -z, Up = +x) are laid out
		inPlay.gameViewCamera = control;
		inPlay.gameViewCamera_SideView = side;
	}

	static Transform Mark(GameObject parent, string name, Vector3 position, Vector3 euler)
	{
		Transform t = Obj(name, parent).transform;
		t.position = position;
		t.rotation = Quaternion.Euler(euler);
		return t;
	}

	// The match HUD: score, time, quarter, player texts, the pad and the result panel.
	static void BuildHud(GameObject main, InPlayManager inPlay, GameLogic logic)
	{
		GameObject events = Obj("UI_GameEvent", main);
		events.AddComponent<UI_GameEvent>();
		// UI_GameEvent and Input_Manager get their own object under GameMain, not the in-game UI
		// root, which starts inactive.
		events.AddComponent<Input_Manager>();

		GameObject parent = Obj("UI_InGame_Root", main, false);
		UI_InGame ui = Add<UI_InGame>("UI_InGame", parent, false);
		inPlay.root_InGameUI = ui;
		inPlay.root_InGameUI_ParentObj = parent;
		// The orthographic UI camera under the same root is given to every follower text.
		Camera uiCam = Add<Camera>("UICamera", parent);
		uiCam.orthographic = true;
		ui.uiCam = uiCam;

		GameObject hud = ui.root_Hud = Obj("Hud", ui.gameObject);
		ui.label_TimeLeft = Label("Time_Min", hud);
		ui.label_TimeRight = Label("Time_Sec", hud);
		// The user's south side uses the Red fields and north uses Blue; label_RedScore is
		// Score_South.
		ui.label_RedScore = Label("Score_South", hud);
		ui.label_BlueScore = Label("Score_North", hud);
		ui.label_Quater = Label("Quarter", hud);
		ui.label_TeamnameLeft = Label("TeamName_User", hud);
		ui.label_TeamnameRight = Label("TeamName_Enemy", hud);
		ui.Sprite_flag_P1 = Add<UISprite>("Flag_User", hud);
		ui.Sprite_flag_P2 = Add<UISprite>("Flag_Enemy", hud);
		ui.label_RedOffenseTime = Label("OffenseTime_South", hud);
		ui.label_BlueOffenseTime = Label("OffenseTime_North", hud);
		ui.sprite_RedOffenseTime = Add<UISprite>("OffenseClock_South", hud);
		ui.sprite_BlueOffenseTime = Add<UISprite>("OffenseClock_North", hud);
		// Texts that start hidden get an empty string and are built inactive.
		ui.startEndLabel = Label("QuarterText", hud, "", false);
		ui.label_ShootTiming = Label("ShootTiming", hud, "", false);
		ui.alaram_OverOffenseTime = Obj("Alarm_OffenseTime", hud, false);
		Label("Text", ui.alaram_OverOffenseTime, "15 SECONDS");
		ui.alaram_HalfCourtViolation = Obj("Alarm_HalfCourt", hud, false);
		Label("Text", ui.alaram_HalfCourtViolation, "HALF COURT VIOLATION");
		Button("Btn_Pause", hud, ui, "ButtonDelegate_Pause");

		GameObject pad = ui.root_Joystick = Obj("Joystick", ui.gameObject);
		UI_JoyStick stick = Add<UI_JoyStick>("Stick", pad);
		stick.thumb = Obj("Thumb", stick.gameObject).transform;
		stick.sprite_BoosterGage = Add<UISprite>("BoosterGage", pad);
		logic.uiJoystick = stick;
		// A, B and C go to the joystick's handlers and are also stored on UI_InGame; D is only
		// wired.
		ui.sprite_A = Button("Btn_A", pad, stick, "ButtonDelegate_A");
		ui.sprite_B = Button("Btn_B", pad, stick, "ButtonDelegate_B");
		ui.sprite_C = Button("Btn_C", pad, stick, "ButtonDelegate_C");
		Button("Btn_D", pad, stick, "ButtonDelegate_D");

		GameObject texts = ui.root_PlayerText = Obj("PlayerText", ui.gameObject);
		ui.uf_Guard = Follow("Text_Guard", texts, uiCam, "G");
		ui.uf_Foward = Follow("Text_Forward", texts, uiCam, "F");
		ui.uf_Center = Follow("Text_Center", texts, uiCam, "C");
		ui.uf_A = Follow("Text_PassA", texts, uiCam, "A", false);
		ui.uf_B = Follow("Text_PassB", texts, uiCam, "B", false);
		ui.uf_RedShootSuccess = Follow("Text_ShootSuccess_South", texts, uiCam, "");
		// Because the label is on the follower's own object, hiding the label's object hides the
		// whole follower.
		ui.uf_RedShootSuccess.label.gameObject.SetActive(false);
		ui.uf_BlueShootSuccess = Follow("Text_ShootSuccess_North", texts, uiCam, "");
		ui.uf_BlueShootSuccess.label.gameObject.SetActive(false);
		// The three action followers are built inactive and added to list_ActionLabel, which must
		// already exist on UI_InGame.
		for (int i = 0; i < 3; i++)
			ui.list_ActionLabel.Add(Follow("Text_Action" + i, texts, uiCam, "", false));

		// The result panels start hidden. The single result's buttons call InPlayManager, except
		// My Team and Exit, which call UI_InGame.
		GameObject result = ui.root_Result = Obj("Result", ui.gameObject, false);
		ui.root_SingleResult = Obj("SingleResult", result, false);
		GameObject single = ui.root_SingleResult;
		inPlay.Label_Win_Lose = Label("Result_WinLose", single);
		inPlay.Label_P1_Name = Label("Result_User_Name", single);
		inPlay.Label_P2_Name = Label("Result_Enemy_Name", single);
		inPlay.Label_P1_1Q_Score = Label("Result_User_1Q", single);
		inPlay.Label_P2_1Q_Score = Label("Result_Enemy_1Q", single);
		inPlay.Label_P1_2Q_Score = Label("Result_User_2Q", single);
		inPlay.Label_P2_2Q_Score = Label("Result_Enemy_2Q", single);
		inPlay.Label_P1_Total_Score = Label("Result_User_Total", single);
		inPlay.Label_P2_Total_Score = Label("Result_Enemy_Total", single);
		inPlay.Label_Result_Coin = Label("Result_Coin", single);
		inPlay.Button_Next_Stage = Button("Btn_NextStage", single, inPlay, "Next_Stage_Button").gameObject;
		inPlay.Button_Retry_Stage = Button("Btn_Retry", single, inPlay, "Button_Retry_SingleMode").gameObject;
		inPlay.Button_Return_To_Lobby = Button("Btn_ResultLobby", single, inPlay, "Button_Result_To_Lobby").gameObject;
		Button("Btn_ResultRestart", single, inPlay, "Restart_New_Button");
		Button("Btn_ResultMyTeam", single, ui, "ButtonDelegate_MyTeam");
		Button("Btn_ResultExit", single, ui, "ButtonDelegate_Exit");
		// The reward labels sit under Result itself, outside SingleResult.
		ui.label_BasicReward = Label("Reward_Basic", result);
		ui.label_WinReward = Label("Reward_Win", result);
		ui.label_SkillReward = Label("Reward_Skill", result);
		ui.label_TotalReward = Label("Reward_Total", result);
		ui.root_Morecoin = Obj("Morecoin", result, false);
		ui.root_CareerResult = Obj("CareerResult", result, false);
	}

	// The label sits on the follower's own object: UI_InGame shows and hides a text by its label's object
	// and takes a free action label by the follower's.
	static UI_Follow3D Follow(string name, GameObject parent, Camera uiCam, string text, bool active = true)
	{
		UI_Follow3D follow = Add<UI_Follow3D>(name, parent, active);
		follow.uiCam = uiCam;
		follow.label = follow.gameObject.AddComponent<UILabel>();
		follow.label.text = text;
		return follow;
	}

	// The lobby panel, the account panel and the single match team select with its globe.
	static void BuildLobby(GameObject main, InPlayManager inPlay)
	{
		GameObject uiRoot = Obj("UI_Root_Lobby", main);
		// UI_Lobby's object is a child of UI_Root_Lobby; BuildLobbyScreens reaches that root
		// through lobby.transform.parent.
		UI_Lobby lobby = Add<UI_Lobby>("UI_Root_FirstMain", uiRoot);

		// The coin label before the panel that fills it in, as a scene enables them: a logged-in account fills it at once.
		GameObject panel = Obj("UI_Account", uiRoot);
		GameObject coin = Obj("Root_Coin", panel);
		UILabel coinLabel = Label("Label_Coin", coin);
		UI_Account account = panel.AddComponent<UI_Account>();
		account.black_BeforeLogin = Obj("Black_BeforeLogin", account.gameObject);
		account.label_Coin = coinLabel;
		account.label_Log_IN = Label("Label_LogIn", account.gameObject, "LOG IN");
		account.label_Log_OFF = Label("Label_LogOff", account.gameObject, "LOG OFF", false);
		Button("Btn_Signin", account.gameObject, account, "ButtonDelegate_Signin");

		UI_TeamSelect select = Add<UI_TeamSelect>("UI_TeamSelect", uiRoot, false);
		select.isMyTeamSelect = false;
		select.delay_time_select_2P = 0.1f;
		// The team select's first-main, root-first-main and lobby targets all point at the lobby
		// panel.
		select.root_FirstMain = lobby.gameObject;
		select.UI_Root_FirstMain = lobby.gameObject;
		select.root_Lobby = lobby.gameObject;
		select.root_Coin = coin;
		select.root_Account = account.gameObject;
		lobby.root_SingleTeamSelect = select.gameObject;
		Button("Btn_Single", lobby.gameObject, lobby, "ButtonDelegate_Single");
		Button("Btn_MyTeam", lobby.gameObject, lobby, "ButtonDelegate_MyTeam");
		Button("Btn_Mission", lobby.gameObject, lobby, "ButtonDelegate_Mission");
		Button("Btn_ShotDerby", lobby.gameObject, lobby, "ButtonDelegate_ShotDerby");

		select.UI_country_button = Obj("Country_Buttons", select.gameObject);
		// Each country is part of a handler name, ButtonDelegate_SelectA_<country>. The same array
		// names the ten Passed_ markers index by index, so its length must stay ten.
		string[] countries = { "China", "Taiwan", "Philiphine", "Argentina", "France", "Usa", "Brazil", "Japan", "Spain", "Canada" };
		foreach (string country in countries)
			Button("Btn_" + country, select.UI_country_button, select, "ButtonDelegate_SelectA_" + country);
		select.button_Start = Button("Btn_Start", select.gameObject, select, "After_Press_StartButton").gameObject;
		// The quarter and difficulty labels show InPlayManager's static values as they are when
		// the scene is built.
		select.label_Quater = Label("Label_Quarter", select.gameObject, InPlayManager.quaterCount.ToString());
		Button("Btn_Quarter", select.gameObject, select, "ButtonDelegate_Quater");
		select.label_Difficulty = Label("Label_Difficulty", select.gameObject, InPlayManager.difficultMode.ToString());
		Button("Btn_Difficulty", select.gameObject, select, "ButtonDelegate_Difficulty");
		Button("Btn_Back", select.gameObject, select, "ButtonDelegate_Back");
		Button("Btn_Tutorial", select.gameObject, select, "ButtonDelegate_Tutorial");

		select.Sprite_VS = Add<UISprite>("Sprite_VS", select.gameObject, false);
		select.Sprite_flag_P1 = Add<UISprite>("Flag_P1", select.gameObject, false);
		TweenScale flag1 = select.Sprite_flag_P1.gameObject.AddComponent<TweenScale>();
		flag1.from = Vector3.zero;
		flag1.enabled = false;
		select.Sprite_flag_P2 = Add<UISprite>("Flag_P2", select.gameObject, false);
		TweenScale flag2 = select.Sprite_flag_P2.gameObject.AddComponent<TweenScale>();
		flag2.from = Vector3.zero;
		// Both flags start at zero scale with their tweens disabled; only the second flag's tween
		// has an onFinished handler.
		flag2.enabled = false;
		// the VS intro ends, then the match starts
		flag2.onFinished.Add(new EventDelegate(select, "Delay_Button_For_Play"));
		select.SelectBox_P1 = Obj("SelectBox_P1", select.gameObject, false);
		select.SelectBox_P2 = Obj("SelectBox_P2", select.gameObject, false);
		select.sprite_selected_P1 = Add<UISprite>("Selected_P1", select.gameObject);
		select.sprite_selected_P2 = Add<UISprite>("Selected_P2", select.gameObject);
		select.Label_P1_Country = Label("Label_P1_Country", select.gameObject);
		select.Label_P2_Country = Label("Label_P2_Country", select.gameObject);
		select.Sprite_P1_Bar_Dunk = Add<UISprite>("Bar_P1_Dunk", select.gameObject);
		select.Sprite_P1_Bar_ThreePoint = Add<UISprite>("Bar_P1_ThreePoint", select.gameObject);
		select.Sprite_P1_Bar_Speed = Add<UISprite>("Bar_P1_Speed", select.gameObject);
		select.Sprite_P1_Bar_Defence = Add<UISprite>("Bar_P1_Defence", select.gameObject);
		select.Sprite_P2_Bar_Dunk = Add<UISprite>("Bar_P2_Dunk", select.gameObject);
		select.Sprite_P2_Bar_ThreePoint = Add<UISprite>("Bar_P2_ThreePoint", select.gameObject);
		select.Sprite_P2_Bar_Speed = Add<UISprite>("Bar_P2_Speed", select.gameObject);
		select.Sprite_P2_Bar_Defence = Add<UISprite>("Bar_P2_Defence", select.gameObject);
		select.sprite_Passed_Array = new GameObject[10];
		for (int i = 0; i < 10; i++)
			select.sprite_Passed_Array[i] = Obj("Passed_" + countries[i], select.gameObject, false);
		// The ten rotation positions are all left at zero.
		select.country_rot_pos = new Vector3[10];
		select.earth_model = Obj("Earth", select.gameObject);
		select.earth_model.AddComponent<Rotate_earth>();

		UI_Tutorial tutorial = Add<UI_Tutorial>("UI_Tutorial", uiRoot, false);
		// The tutorial's way back is the team select.
		tutorial.root_PrevUI = new GameObject[] { select.gameObject };
		Button("Btn_TutorialBack", tutorial.gameObject, tutorial, "ButtonDelegate_Back");
		select.root_Tutorial = tutorial.gameObject;

		BuildModelResources(main);
		// This comes last because BuildLobbyScreens finds UI_Account under the lobby's UI root and
		// needs the lobby, team select and InPlayManager already built.
		BuildLobbyScreens(lobby, select, inPlay);
	}

	// A blank model for every country and position, loaded by path as Player_ModelResources does.
	static void BuildModelResources(GameObject main)
	{
		Player_ModelResources resources = Add<Player_ModelResources>("Player_ModelResources", main);
		foreach (StateDictionary.Player_Country country in Enum.GetValues(typeof(StateDictionary.Player_Country))) {
			foreach (StateDictionary.PlayerPosition position in Positions) {
				// A country value C gives the paths Models/C_GUARD, Models/C_FORWARD and
				// Models/C_CENTER. The pose names use Title, e.g. ReultWin_Guard and
				// ReultLost_Guard.
				string path = "Models/" + country + "_" + position;
				// The model is built with no parent, as a root object, and registered under its
				// path.
				GameObject model = PlayerModel(country + "_" + position);
				EngineHost.RegisterResource(path, model);
				resources.list_Player_New_Model.Add(new PlayerModelInfo_New {
					country_id = country, player_role = position, Str_Model_Prefab = path,
					Str_Idle_Pose = "Idle", Str_Win_Pose = "ReultWin_" + Title(position), Str_Lose_Pose = "ReultLost_" + Title(position)
				});
			}
		}
	}

	static string Title(StateDictionary.PlayerPosition position)
	{
		string s = position.ToString().ToLowerInvariant();
		// Lower-cases the enum name and capitalises the first letter, so CENTER gives Center.
		return char.ToUpperInvariant(s[0]) + s.Substring(1);
	}

	// The stage: CourtInfo dresses the court; the scenery cars drive by.
	static void BuildStage(int n)
	{
		// The stage root is built inactive and switched on at the end, like GameMain. n only picks
		// the floor colour: 1 gives the warm colour, and any other value the blue one.
		CourtInfo info = Add<CourtInfo>("CourtInfo", null, false);
		info.root_North = Obj("Stand_North", info.gameObject);
		info.root_South = Obj("Stand_South", info.gameObject);
		info.tex_Court = new Texture();
		info.courtColor = n == 1 ? new Color { r = 0.9f, g = 0.7f, b = 0.5f, a = 1f } : new Color { r = 0.6f, g = 0.7f, b = 0.9f, a = 1f };
		for (int i = 0; i < 2; i++) {
			stage1_car_move car = Add<stage1_car_move>("Car_" + i, info.gameObject);
			// Car 0 starts at (-30, 0, 0) and car 1 at (-35, 0, 20) with isReverse set.
			car.transform.position = new Vector3(-30f - 5f * i, 0f, 20f * i);
			car.isReverse = i == 1;
		}
		info.gameObject.SetActive(true);
	}
}
