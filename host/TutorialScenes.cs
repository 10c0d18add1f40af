using UnityEngine;
using UnityEngine.Events;

// The tutorial's scene: the court it is played on (floor, walls, the two goals), the ball, the user's player with
// its AI system prefab, the two NPC teammates, the SWS paths and the Path Magic pass route, and the UI. The stage
// (_Stage_001) is loaded beside it by TutorialManager. Keys, as in the match: arrows move, A and S pass, D shoots,
// Space is the booster (D button); a click on a button is a tap (press and release at once).
public static partial class Scenes
{
	static partial void RegisterTutorial()
	{
		EngineHost.RegisterScene("_Game_Scn_Tutorial", BuildTutorial);
	}

	static void BuildTutorial()
	{
		TutorialManager mgr = Add<TutorialManager>("TutorialManager");

		// the court: the user attacks the goal at -z
		GameObject court = Obj("Court");
		TutorialSolid("Floor", court, "Floor", new Vector3(0f, -0.5f, 0f), new Vector3(20f, 1f, 34f), 0.6f);
		TutorialSolid("Wall_Left", court, "Wall", new Vector3(-8.5f, 3f, 0f), new Vector3(1f, 6f, 32f), 0.5f);
		TutorialSolid("Wall_Right", court, "Wall", new Vector3(8.5f, 3f, 0f), new Vector3(1f, 6f, 32f), 0.5f);
		TutorialSolid("Wall_Enemy", court, "Wall", new Vector3(0f, 3f, -15.5f), new Vector3(18f, 6f, 1f), 0.5f);
		TutorialSolid("Wall_Our", court, "Wall", new Vector3(0f, 3f, 15.5f), new Vector3(18f, 6f, 1f), 0.5f);
		NavMesh.walkableArea = new Rect(-7.5f, -14.5f, 15f, 29f);	// the floor within the walls, less an agent's radius
		Transform leftTop = Obj("LeftTop_Court", court).transform;
		leftTop.position = new Vector3(-8f, 0f, 15f);
		Transform rightBottom = Obj("RightBottom_Court", court).transform;
		rightBottom.position = new Vector3(8f, 0f, -15f);

		BasketBall_Tutorial ball = Add<BasketBall_Tutorial>("Ball");
		ball.transform.position = new Vector3(0f, 1.5f, -4f);
		ball.gameObject.AddComponent<Rigidbody>().useGravity = false;
		ball.gameObject.AddComponent<SphereCollider>().radius = 0.12f;
		ball.gameObject.AddComponent<MeshRenderer>();
		ball.state = StateDictionary.BallState.NONE;

		// the goals: the enemy one scores the practice shots
		GameObject effect = Obj("Effect_Goal");
		effect.AddComponent<ParticleSystem>();
		EngineHost.MarkAsset(effect);
		Tutorial_GoalHoop hoop = Add<Tutorial_GoalHoop>("Goal_Enemy", court);
		hoop.transform.position = new Vector3(0f, 3.05f, -14f);
		SphereCollider net = hoop.gameObject.AddComponent<SphereCollider>();
		net.isTrigger = true;
		net.radius = 0.3f;
		hoop.tutorial_Mgr = mgr;
		hoop.ball = ball;
		hoop.team = StateDictionary.TeamID.NORTH_TEAM;
		hoop.effect_Goal = effect;
		hoop.aNet = Add<Animation>("Net", hoop.gameObject);
		hoop.standAni = hoop.gameObject.AddComponent<Animation>();
		hoop.playerBone = Obj("PlayerBone", hoop.gameObject).transform;
		GameObject ourGoal = Obj("Goal_Our", court);
		ourGoal.transform.position = new Vector3(0f, 3.05f, 14f);

		// the user's player, taken over by its AI where the steps say so
		_PlayerInfo_Tutorial user = TutorialPlayer("Player_User", mgr, ball, new Vector3(0f, 0f, -2f), false);
		user.aiSystemPrefab = TutorialAIPrefab();
		user.curUserInput = true;
		user.gameObject.AddComponent<PlayerMovingControl_Tutorial>();
		PlayerMovingControl_Tutorial moving = user.GetComponent<PlayerMovingControl_Tutorial>();
		moving.leftTop_Court = leftTop;
		moving.rightBottom_Court = rightBottom;

		// the teammates A and B
		_PlayerInfo_Tutorial npc1 = TutorialPlayer("NPC_01", mgr, ball, new Vector3(-4f, 0f, -3f), true);
		_PlayerInfo_Tutorial npc2 = TutorialPlayer("NPC_02", mgr, ball, new Vector3(4f, 0f, -3f), true);
		foreach (_PlayerInfo_Tutorial npc in new[] { npc1, npc2 }) {
			Tutorial_NPC logic = npc.gameObject.AddComponent<Tutorial_NPC>();
			logic._Anim_Ctrl = npc.GetComponentInChildren<PlayerAnimationControl_Tutorial>();
			logic.player = npc;
			logic.target_player = user;
		}

		// SWS paths: the user's (its end shows the buttons) and the teammates' (they stop there)
		GameObject paths = Obj("WaypointManager");
		TutorialPath("Path_0_Player", paths, new Vector3(0f, 0f, -6f), new Vector3(0f, 0f, -9.5f));
		TutorialPath("Path_1_NPC_01", paths, new Vector3(-4f, 0f, -6f), new Vector3(-5f, 0f, -9.5f));
		TutorialPath("Path_2_NPC_02", paths, new Vector3(4f, 0f, -6f), new Vector3(5f, 0f, -9.5f));
		mgr.moveRef = TutorialMover(user.gameObject, 2, mgr.Event_Tutorial_Pass_Show_Button);
		TutorialMover(npc1.gameObject, 2, npc1.GetComponent<Tutorial_NPC>().NPC_Event_Idle_Animation);
		TutorialMover(npc2.gameObject, 2, npc2.GetComponent<Tutorial_NPC>().NPC_Event_Idle_Animation);
		mgr.Tutorial_Path_Array = new TutorialManager.Struct_Tutorial_Path[] { new TutorialManager.Struct_Tutorial_Path { pathName = "Path_0_Player" } };
		mgr.path_magic = Add<Jacovone.PathMagic>("Pass_Route");
		mgr.path_magic.Waypoints = new Jacovone.Waypoint[] { new Jacovone.Waypoint(), new Jacovone.Waypoint(), new Jacovone.Waypoint() };

		mgr.ballOwner_Tutorial = user;
		mgr.ball_Tutorial = ball;
		mgr.BallLaunchVelocity = new Vector3(0f, 4f, -1.5f);
		mgr.NPC_01_Obj = npc1.gameObject;
		mgr.NPC_02_Obj = npc2.gameObject;
		mgr.EnemyGoal = hoop.gameObject;
		mgr.ourGoal = ourGoal;

		BuildTutorialUI(mgr, user);

		// the keyboard, through the same event bus as in the match
		UI_GameEvent events = Add<UI_GameEvent>("UI_GameEvent");
		events.RegisterDelegate_Move(mgr.Input_Event_Move);
		events.RegisterDelegate_Action(action => TutorialKey(mgr, action));
		Add<Input_Manager>("Input_Manager").GameStart();
	}

	static void BuildTutorialUI(TutorialManager mgr, _PlayerInfo_Tutorial user)
	{
		GameObject ui = Obj("UI_Tutorial");

		// the fade from black whose end starts the tutorial
		UISprite black = Add<UISprite>("Fade_Black", ui);
		black.spriteName = "black";
		TweenColor fade = black.gameObject.AddComponent<TweenColor>();
		fade.from = new Color { r = 0f, g = 0f, b = 0f, a = 1f };
		fade.to = new Color { r = 0f, g = 0f, b = 0f, a = 0f };
		fade.duration = 1f;
		fade.onFinished.Add(new EventDelegate(mgr, "Finish_Fade_Black"));

		TutorialSprite(Button("Btn_Home", ui, mgr, "Launch_HomeMenu"), "btn_home");
		mgr.label_RedScore = Label("Score_Red", ui, "0");
		mgr.label_BlueScore = Label("Score_Blue", ui, "0");

		mgr.Msg_Object = Obj("Msg_Box", ui, false);
		mgr.Msg_Title = Label("Msg_Title", mgr.Msg_Object);
		mgr.Msg_Body = Label("Msg_Body", mgr.Msg_Object);
		mgr.Button_OK = TutorialSprite(Button("Btn_OK", mgr.Msg_Object, mgr, "Button_Ok"), "btn_ok").gameObject;
		mgr.Button_Back = TutorialSprite(Button("Btn_Back", mgr.Msg_Object, mgr, "Launch_HomeMenu"), "btn_back").gameObject;

		mgr.Sub_Desc_box_BoosterBar = Label("Sub_Desc_BoosterBar", ui, "Booster gauge").gameObject;
		mgr.Sub_Desc_box_Joystick = Label("Sub_Desc_Joystick", ui, "Move (arrow keys)").gameObject;
		mgr.Sub_Desc_box_A_Btn = Label("Sub_Desc_A", ui, "Pass to A").gameObject;
		mgr.Sub_Desc_box_B_Btn = Label("Sub_Desc_B", ui, "Pass to B").gameObject;
		mgr.Sub_Desc_box_C_Btn = Label("Sub_Desc_C", ui, "Shoot").gameObject;
		mgr.Sub_Desc_box_BoosterBtn = Label("Sub_Desc_Booster", ui, "Booster").gameObject;

		mgr.Obj_UI_Joystick = Obj("Joystick", ui, false);
		mgr.uiJoystick = mgr.Obj_UI_Joystick.AddComponent<UI_JoyStick>();
		Timer_finger finger = Add<Timer_finger>("Finger", mgr.Obj_UI_Joystick);
		finger.target_finger_release = Add<UISprite>("Finger_Release", finger.gameObject).gameObject;
		finger.target_finger_press = Add<UISprite>("Finger_Press", finger.gameObject).gameObject;
		finger.target_finger_release.GetComponent<UISprite>().spriteName = "finger_release";
		finger.target_finger_press.GetComponent<UISprite>().spriteName = "finger_press";
		mgr.Obj_UI_Booster = Add<UISprite>("Booster_Gauge", ui, false).gameObject;
		mgr.Obj_UI_Booster.GetComponent<UISprite>().spriteName = "booster_gauge";
		mgr.uiJoystick.sprite_BoosterGage = mgr.Obj_UI_Booster.GetComponent<UISprite>();

		// the buttons: a tap of C or D presses and releases at once
		mgr.sprite_A = TutorialSprite(Button("Btn_A", ui, mgr, "Input_A_Button"), "btn_pass_a");
		mgr.sprite_B = TutorialSprite(Button("Btn_B", ui, mgr, "Input_B_Button"), "btn_pass_b");
		mgr.sprite_C = TutorialSprite(Button("Btn_C", ui, mgr, "Input_C_Button"), "btn_shoot");
		mgr.sprite_C.onClick.Add(new EventDelegate(mgr, "Input_C_Button_Release"));
		mgr.sprite_D = TutorialSprite(Button("Btn_D", ui, mgr, "Input_D_Button", false), "btn_booster");
		mgr.sprite_D.onClick.Add(new EventDelegate(mgr, "Input_D_Button_Release"));

		mgr.Percent_Slider = Obj("Percent_Slider", ui, false);
		Tutorial_Processed_Slider slider = mgr.Percent_Slider.AddComponent<Tutorial_Processed_Slider>();
		slider.bar_fill = Add<UISprite>("Bar_Fill", mgr.Percent_Slider);
		slider.bar_fill.spriteName = "bar_fill";
		slider.ballOwner_Tutorial = user;
		slider.Tutorial_Mgr = mgr;

		mgr.Pass_A_Lable = Label("Pass_A_Label", ui, "A", false).gameObject;
		mgr.Pass_B_Lable = Label("Pass_B_Label", ui, "B", false).gameObject;
	}

	// The keys of Input_Manager, sent to the tutorial's button handlers.
	static void TutorialKey(TutorialManager mgr, UIEventEnum_Action action)
	{
		switch (action) {
		case UIEventEnum_Action.UIGameEvent_Abutton: mgr.Input_A_Button(); break;
		case UIEventEnum_Action.UIGameEvent_Bbutton: mgr.Input_B_Button(); break;
		case UIEventEnum_Action.UIGameEvent_CbuttonPress: mgr.Input_C_Button(); break;
		case UIEventEnum_Action.UIGameEvent_CbuttonRelese: mgr.Input_C_Button_Release(); break;
		case UIEventEnum_Action.UIGameEvent_DbuttonPress: mgr.Input_D_Button(); break;
		case UIEventEnum_Action.UIGameEvent_DbuttonRelese: mgr.Input_D_Button_Release(); break;
		}
	}

	// A tutorial player: the root (info), the model (animator, IK, animation control, hands, ball bone).
	static _PlayerInfo_Tutorial TutorialPlayer(string name, TutorialManager mgr, BasketBall_Tutorial ball, Vector3 at, bool npc)
	{
		_PlayerInfo_Tutorial p = Add<_PlayerInfo_Tutorial>(name);
		p.transform.position = at;
		p.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		p.teamID = StateDictionary.TeamID.NORTH_TEAM;
		p.ball = ball;
		p._Tutorial_Mgr = mgr;
		p.is_NPC_Tutorial = npc;
		p.headBone = Obj("Head", p.gameObject).transform;
		p.headBone.localPosition = new Vector3(0f, 1.8f, 0f);

		GameObject model = Obj("Model", p.gameObject);
		model.AddComponent<Animator>().runtimeAnimatorController = PlayerController();
		model.AddComponent<RootMotion.FinalIK.BipedIK>();
		PlayerAnimationControl_Tutorial anim = model.AddComponent<PlayerAnimationControl_Tutorial>();
		for (int i = 0; i < 2; i++) {
			GameObject hand = Obj(i == 0 ? "Hand_L" : "Hand_R", model);
			hand.transform.localPosition = new Vector3(i == 0 ? -0.2f : 0.2f, 0.7f, 0.3f);
			if (npc)
				hand.AddComponent<Hand_Tutorial>().isLeftHand = i == 0;
			else
				hand.AddComponent<Tutorial_Hand>().isLeftHand = i == 0;
		}
		anim.ballAnimationBone = Obj("Ball_Bone", model).transform;
		anim.ballAnimationBone.localPosition = new Vector3(0.25f, 0.8f, 0.35f);
		anim.body_obj = Obj("Body", model);
		anim.body_obj.AddComponent<SkinnedMeshRenderer>().materials = new Material[] { new Material(Shader.Find("Toon")) };
		anim.Obj_shadow = Obj("Shadow", model);
		return p;
	}

	// The prefab every user player instantiates: the system and its states on one object (the states require
	// it), chasing first; a grab hands over to the shoot state, which keeps the ball; after a pass, roaming is
	// the chase; after a shot, the chase (its child) goes for the ball.
	static Tutorial_AISystem TutorialAIPrefab()
	{
		GameObject go = Obj("Tutorial_AISystem");
		Tutorial_AISystem system = go.AddComponent<Tutorial_AISystem>();
		Tutorial_AIStateChaseTheBall chase = go.AddComponent<Tutorial_AIStateChaseTheBall>();
		Tutorial_AIStateGrabTheBall grab = go.AddComponent<Tutorial_AIStateGrabTheBall>();
		Tutorial_AIStatePass pass = go.AddComponent<Tutorial_AIStatePass>();
		go.AddComponent<Tutorial_AIStateReceive>();
		Tutorial_AIStateShoot shoot = go.AddComponent<Tutorial_AIStateShoot>();
		chase.children = new Tutorial_AIState[] { grab };
		grab.startOffense = shoot;
		pass.roaming = chase;
		shoot.children = new Tutorial_AIState[] { chase };
		system.currentState = chase;
		EngineHost.MarkAsset(go);
		return system;
	}

	static void TutorialSolid(string name, GameObject parent, string tag, Vector3 at, Vector3 size, float bounce)
	{
		GameObject go = Obj(name, parent);
		go.tag = tag;
		go.transform.position = at;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.material = new PhysicMaterial { bounciness = bounce };
	}

	static void TutorialPath(string name, GameObject parent, params Vector3[] points)
	{
		SWS.PathManager path = Add<SWS.PathManager>(name, parent);
		path.waypoints = new Transform[points.Length];
		for (int i = 0; i < points.Length; i++) {
			path.waypoints[i] = Obj("Waypoint " + i, path.gameObject).transform;
			path.waypoints[i].position = points[i];
		}
	}

	// A path walker whose event at the last of count waypoints calls atEnd.
	static SWS.splineMove TutorialMover(GameObject go, int count, UnityAction atEnd)
	{
		SWS.splineMove move = go.AddComponent<SWS.splineMove>();
		for (int i = 0; i < count; i++)
			move.events.Add(new UnityEvent());
		move.events[count - 1].AddListener(atEnd);
		return move;
	}

	static UIButton TutorialSprite(UIButton button, string sprite)
	{
		button.gameObject.AddComponent<UISprite>();
		button.normalSprite = sprite;
		return button;
	}
}
