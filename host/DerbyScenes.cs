using UnityEngine;

// The shot derby: the six courts that GameLogic_Shotderby.SceneLoad_Shotderby loads into the main scene,
// _ShootDerby_Scn_Root (loaded by LoadScene), the players' prefabs (Resources ShotDerby/D_team_*_lod_set) and,
// for the main scene's builder, the shot derby screen of the lobby with the in-game HUD (BuildShotDerbyPanel).
public static partial class Scenes
{
	// Where the main scene's south hoop (InPlayManager.southGoal) stands: each court's hoop is there, and
	// GameLogic_Shotderby lays its shooting spots around it, toward +z.
	static readonly Vector3 DerbyHoop = new Vector3(0f, 3.05f, -12.8f);

	static partial void RegisterShotDerby()
	{
		Color[] floors = {
			new Color { r = 0.8f, g = 0.6f, b = 0.4f, a = 1f }, new Color { r = 0.9f, g = 0.8f, b = 0.6f, a = 1f },
			new Color { r = 0.3f, g = 0.3f, b = 0.5f, a = 1f }, new Color { r = 0.4f, g = 0.3f, b = 0.3f, a = 1f },
			new Color { r = 0.9f, g = 0.9f, b = 0.7f, a = 1f }, new Color { r = 0.5f, g = 0.5f, b = 0.5f, a = 1f } };
		for (int i = 0; i < GameLogic_Shotderby.sceneArray.Length; i++) {
			string court = GameLogic_Shotderby.sceneArray[i];
			Color floor = floors[i];
			EngineHost.RegisterScene(court, () => BuildDerbyCourt(court, floor));
		}
		// The derby's own root scene, which LoadScene opens before the Championship court: nothing in it is looked up.
		EngineHost.RegisterScene("_ShootDerby_Scn_Root", () => { });

		GameObject ball = DerbyBall();
		DerbyPlayer("D_team_center_lod_set", ball);
		DerbyPlayer("D_team_forward_lod_set", ball);
	}

	// A court: its root tagged Root_Court with CourtInfo (floor texture and colour, the stands at each end), and the
	// south hoop: the net (the goal trigger, with the hoop's effects), the rim (colliders tagged Goal) and the board.
	static void BuildDerbyCourt(string name, Color floor)
	{
		CourtInfo court = Add<CourtInfo>(name);
		court.tag = "Root_Court";
		court.root_South = Obj("Stand_South", court.gameObject);
		court.root_North = Obj("Stand_North", court.gameObject);
		court.tex_Court = new Texture { name = name };
		court.courtColor = floor;

		GameObject hoop = Obj("Hoop", court.gameObject);
		hoop.transform.position = DerbyHoop;

		GameObject effect = Obj("Effect_Goal");
		EngineHost.MarkAsset(effect);
		GoalHoop net = Add<GoalHoop>("Net", hoop);
		net.tag = "Goal";
		net.transform.localPosition = new Vector3(0f, -0.2f, 0f);
		SphereCollider trigger = net.gameObject.AddComponent<SphereCollider>();
		trigger.isTrigger = true;
		trigger.radius = 0.1f;
		net.effect_Goal = effect;
		net.effect_ComboGoal = effect;
		net.aNet = net.gameObject.AddComponent<Animation>();
		net.standAni = Add<Animation>("Stand", hoop);

		// a ring of 0.23 m with 16 knots: a ball (0.12 m) passes inside only near the middle
		for (int i = 0; i < 16; i++) {
			SphereCollider knot = Add<SphereCollider>("Rim_" + i, hoop);
			knot.tag = "Goal";
			knot.radius = 0.03f;
			float a = i * Mathf.PI / 8f;
			knot.transform.localPosition = new Vector3(0.23f * Mathf.Cos(a), 0f, 0.23f * Mathf.Sin(a));
		}

		BoxCollider board = Add<BoxCollider>("BackBoard", hoop);
		board.tag = "BackBoard";
		board.transform.localPosition = new Vector3(0f, 0.45f, -0.405f);
		board.size = new Vector3(1.8f, 1.05f, 0.05f);
	}

	// The derby ball: BasketBall_Shotderby with its body, its spin, the fever trail and the special look.
	static GameObject DerbyBall()
	{
		GameObject ball = Obj("Ball_Shotderby", null, false);
		ball.tag = "Ball";
		BasketBall_Shotderby shot = ball.AddComponent<BasketBall_Shotderby>();
		ball.AddComponent<Rigidbody>();
		SphereCollider sphere = ball.AddComponent<SphereCollider>();
		sphere.radius = 0.12f;
		sphere.material = new PhysicMaterial { bounciness = 0.6f };
		ball.AddComponent<MeshRenderer>();
		TweenRotation spin = ball.AddComponent<TweenRotation>();
		spin.style = UITweener.Style.Loop;
		spin.to = new Vector3(-360f, 0f, 0f);
		spin.duration = 0.5f;
		spin.enabled = false;
		shot.effect_Shoot = Add<ParticleSystem>("Effect_Shoot", ball, false);
		shot.effect1_Special = Obj("Effect_Special", ball, false);
		shot.specialMap = new Texture { name = "Ball_Special" };
		EngineHost.MarkAsset(ball);
		ball.SetActive(true);
		return ball;
	}

	// A player: Player_ShotDerby with its model, the hand that holds the ball and its animations.
	static void DerbyPlayer(string name, GameObject ball)
	{
		GameObject root = Obj(name, null, false);
		Player_ShotDerby player = root.AddComponent<Player_ShotDerby>();
		player.ren = Add<SkinnedMeshRenderer>("Model", root);
		player.ballBone = Obj("Hand_Ball", root).transform;
		player.ballBone.localPosition = new Vector3(0.2f, 2.2f, 0.3f);
		player.ballPrefab = ball;
		player.animator = root.AddComponent<Animator>();
		player.animator.runtimeAnimatorController = new RuntimeAnimatorController()
			.State("Dribble", 0.6f, true).State("Shoot", 0.8f).State("Run", 0.7f, true).State("Win", 2f, true);
		EngineHost.RegisterResource("ShotDerby/" + name, root);
		root.SetActive(true);
	}

	// For the main scene's builder (LobbyScenes.BuildLobbyScreens): under lobbyRoot (the UI root holding the
	// UI_Lobby screen), the shot derby screen "UI_ShotDerby" (the lobby's root_ShotDerby) with its buttons and its
	// court, the in-game HUD and results, and the two players' waiting room (NetScenes) that its two-player button
	// opens. The game camera (CameraControl, built before this) gets the TweenRotation that tilts it on a shot.
	public static void BuildShotDerbyPanel(GameObject lobbyRoot)
	{
		UI_ShotDerby panel = Add<UI_ShotDerby>("UI_ShotDerby", lobbyRoot);
		panel.root_Lobby = lobbyRoot.GetComponentsInChildren<UI_Lobby>(true)[0].gameObject;
		panel.root_Court = Obj("ShotDerby_Court", lobbyRoot, false);
		panel.label_BestScore = Label("Label_BestScore", panel.gameObject);
		Button("Btn_SinglePlay", panel.gameObject, panel, "ButtonDelegate_Single");
		Button("Btn_DerbyBack", panel.gameObject, panel, "ButtonDelegate_Back");
		panel.check_ItemPoint = Obj("Check", Button("Btn_ItemPoint", panel.gameObject, panel, "ButtonDelegate_ItemPoint").gameObject, false);
		panel.check_ItemTime = Obj("Check", Button("Btn_ItemTime", panel.gameObject, panel, "ButtonDelegate_ItemTime").gameObject, false);
		panel.check_ItemMiss = Obj("Check", Button("Btn_ItemMiss", panel.gameObject, panel, "ButtonDelegate_ItemMiss").gameObject, false);
		panel.check_ItemClean = Obj("Check", Button("Btn_ItemClean", panel.gameObject, panel, "ButtonDelegate_ItemClean").gameObject, false);
		panel.root_ShotDerbyIngame = BuildShotDerbyIngame(lobbyRoot);
		BuildWaitingRoom(lobbyRoot);
		panel.root_WaitingRoom = lobbyRoot.transform.FindChild("UI_WaitingRoom").gameObject;
		Button("Btn_MultiPlay", panel.gameObject, panel, "ButtonDelegate_Multi");

		Transform top = lobbyRoot.transform;
		while (top.parent != null)
			top = top.parent;
		foreach (CameraControl camera in top.GetComponentsInChildren<CameraControl>(true)) {
			TweenRotation tilt = camera.gameObject.AddComponent<TweenRotation>();
			tilt.duration = 0.4f;
			tilt.enabled = false;
		}
	}

	static GameObject BuildShotDerbyIngame(GameObject parent)
	{
		UI_ShotDerbyIngame ui = Add<UI_ShotDerbyIngame>("UI_ShotDerbyIngame", parent, false);
		GameObject hud = ui.gameObject;
		ui.label_Timer = Label("Label_Timer", hud);
		ui.sprite_Timer = Add<UISprite>("Sprite_Timer", hud);
		ui.label_Combo = Label("Label_Combo", hud);
		ui.label_GoalType = Label("Label_GoalType", hud);
		ui.label_Special = Label("Label_Special", hud);
		ui.sprite_FeverGage = Add<UISprite>("Sprite_FeverGage", hud);
		ui.sprite_MissItem = Add<UISprite>("Sprite_MissItem", hud).gameObject;
		ui.root_Fever = Obj("Root_Fever", hud, false);
		Label("Label_Fever", ui.root_Fever, "FEVER");

		ui.root_Single = Obj("Root_Single", hud);
		ui.label_Score = Label("Label_Score", ui.root_Single);
		ui.root_Multi = Obj("Root_Multi", hud, false);
		ui.label_MyScore = Label("Label_MyScore", ui.root_Multi);
		ui.label_EnemyScore = Label("Label_EnemyScore", ui.root_Multi);
		ui.root_Sync = Obj("Root_Sync", hud, false);
		Label("Label_Sync", ui.root_Sync, "Waiting for the other player");

		ui.root_SingleResult = Obj("Root_SingleResult", hud, false);
		ui.label_ResultScore = Label("Label_ResultScore", ui.root_SingleResult);
		ui.label_ResultGold = Label("Label_ResultGold", ui.root_SingleResult);
		ui.sprite_NewRecord = Add<UISprite>("Sprite_NewRecord", ui.root_SingleResult).gameObject;
		Button("Btn_Restart", ui.root_SingleResult, ui, "ButtonDelegate_Restart");
		Button("Btn_Lobby", ui.root_SingleResult, ui, "ButtonDelegate_Lobby");
		Button("Btn_Mode", ui.root_SingleResult, ui, "ButtonDelegate_Mode");

		ui.root_MultiResult = Obj("Root_MultiResult", hud, false);
		ui.label_MultiResultScore = Label("Label_MultiResultScore", ui.root_MultiResult);
		ui.label_MultiResultGold = Label("Label_MultiResultGold", ui.root_MultiResult);
		ui.label_WinPoint = Label("Label_WinPoint", ui.root_MultiResult);
		ui.label_ChangedPoint = Label("Label_ChangedPoint", ui.root_MultiResult);
		ui.sprite_WinOrder = new GameObject[] {
			Add<UISprite>("Sprite_Win", ui.root_MultiResult).gameObject,
			Add<UISprite>("Sprite_Lose", ui.root_MultiResult).gameObject,
			Add<UISprite>("Sprite_Draw", ui.root_MultiResult).gameObject };
		Button("Btn_Rematch", ui.root_MultiResult, ui, "ButtonDelegate_MultiRestart");
		Button("Btn_Lobby", ui.root_MultiResult, ui, "ButtonDelegate_Lobby");
		Button("Btn_Mode", ui.root_MultiResult, ui, "ButtonDelegate_Mode");
		return hud;
	}
}
