using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Per-player match state shared by the hands, the AI states, the input, moving and animation controls.
/// It wires its own controls and AI system in Awake and samples the court every loopPeriod seconds.
/// </summary>
public class _PlayerInfo : MonoBehaviour {

	public const float loopPeriod = 0.1f;
	// bone the HUD labels follow, looked up again in each new model
	public const string headBoneName = "Bip001 Head";
	// enemies within this distance are neighbours
	const float neighborDistance = 3f;

	// location in the court
	public StateDictionary.PlayerPosition playerPosition;
	public float locationDegree;
	public float offensiveDegree;
	public float openDegree;
	public Vector3 openDirection;

	// Touch hand
	public bool leftHandTouchingBall;
	public bool rightHandTouchingBall;

	// basic info
	public bool havingBall;
	public float havingBallBonus;
	public StateDictionary.TeamID teamID;
	public Team team;
	public InPlayManager inPlay;
	public ZoneSystem zoneSystem;
	public AISystem aiSystem;
	public AISystem aiSystemPrefab;
	public AIDfficultData aiDifficultData = new AIDfficultData();
	public bool amIreceiver = false;
	public bool shouldPass;
	public Vector3 passTarget;
	public bool backCourtSign;
	public StateDictionary.PersonalActionState actionState;

	public bool curUserInput = false;

	public BasketBall ball;
	public GameObject leftHand;
	public GameObject rightHand;
	public Transform headBone;
	public PlayerAnimationControl animationControl;
	public PlayerMovingControl movingControl;
	public Player_InputController inputController;
	public BoosterEffect boosterEffect;
	public GameObject[] block_Colliders;

	// neighbours
	public _PlayerInfo nearestEnemy;
	public _PlayerInfo nearestTeamMate;
	public List<_PlayerInfo> neighbors = new List<_PlayerInfo>();
	public int neighborCount;

	// calculated every 0.1 seconds
	public float groundDistanceFromBall;
	public float distanceFromBall;
	public Vector3 ballDirection;
	public float ballWatchingTime;
	public float distanceFromEnemyGoal;
	public Vector3 enemyGoalDirection;
	public Transform destinationBall;

	// move speed
	public Vector3 velocity;
	public float maxSpeed;
	public float speed;
	public float angle;

	// difficulty (percentages, seconds and degrees; DifficultTable scales them)
	public float stealTryIntervalTime = 1.5f;
	public float stealSuccessProbability = 30f;
	public float stealUserSuccessProbability = 70f;
	public float stealUserSuccessAngle = 150f;
	public float stealUserCoolTime = 1f;
	public float shootProbability = 50f;
	public float shootUserProbability = 1f;
	public float shootUserAbility = 0.1f;
	public float blockProbability = 30f;
	public float blockRange = 1f;
	public float reboundUserRange = 1f;

	float previousTime;
	float deltaTime;

	void Awake()
	{
		ballWatchingTime = 0f;

		Init_AISystem();

		movingControl = GetComponent<PlayerMovingControl>();
		if(movingControl != null)
			movingControl.player = this; // circular connection

		inputController = GetComponent<Player_InputController>();
		if(inputController != null)
		{
			inputController.player = this;
			inputController.aiSystem = aiSystem;
		}

		amIreceiver = false;
	}

	/// <summary>
	/// Replaces any existing AI child with a fresh instance of the prefab, then points it back at this player.
	/// </summary>
	public void Init_AISystem()
	{
		if (aiSystemPrefab != null)
		{
			if(aiSystem != null)
			{
				Destroy(aiSystem.gameObject);
			}
			aiSystem = Instantiate(aiSystemPrefab);
			aiSystem.transform.parent = transform;
		}
		if (aiSystem)
		{
			aiSystem.player = this;
			// The states learn their player in Start, but the moving control's first pass may call
			// the current state before that.
			foreach (AIState state in aiSystem.GetComponentsInChildren<AIState>(true))
				state.player = this;
		}
	}

	void Start ()
	{
		previousTime = Time.time;

		StartCoroutine(PlayerInfoUpdate());
	}

	IEnumerator PlayerInfoUpdate()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForFixedUpdate();

		while (true)
		{
			deltaTime = Time.time - previousTime;
			previousTime = Time.time;

			UpdateBallPosition();
			UpdateCourtPosition();
			UpdateNeighbors();

			// The bonus of a fresh catch wears off, so the holder keeps the ball a moment before passing.
			if(havingBall)
				havingBallBonus = Mathf.Clamp(havingBallBonus - deltaTime, 0f, havingBallBonus);
			else
				havingBallBonus = 0f;
			offensiveDegree = locationDegree + openDegree + havingBallBonus;

			if (ball.state == StateDictionary.BallState.FREE || ball.state == StateDictionary.BallState.SHOOTING_BALL)
			{
				// Builds up only while the ball is free or a shot and in front of the player.
				if (Vector3.Dot(transform.forward, ballDirection) > 0f)
					ballWatchingTime += deltaTime;
				else
					ballWatchingTime = 0f;
			}
			else
			{
				ballWatchingTime = 0f;
			}

			yield return new WaitForSeconds(loopPeriod);
		}
	}

	void UpdateBallPosition()
	{
		if(ball == null) return;

		Vector3 toBall = ball.transform.position - transform.position;
		distanceFromBall = toBall.magnitude;
		ballDirection = toBall.normalized;
		toBall.y = 0f;
		groundDistanceFromBall = toBall.magnitude;
	}

	/// <summary>
	/// locationDegree grows toward the enemy goal: 10 minus the ground distance to it (0 at 10 m, 7 at 3 m).
	/// The goals are set when the match starts; in the lobby there is none yet.
	/// </summary>
	void UpdateCourtPosition()
	{
		if(team.enemyGoal == null) return;

		Vector3 toGoal = team.enemyGoal.position - transform.position;
		toGoal.y = 0f;
		distanceFromEnemyGoal = toGoal.magnitude;
		enemyGoalDirection = toGoal.normalized;
		locationDegree = 10f - distanceFromEnemyGoal;
	}

	/// <summary>
	/// openDegree sums a third of each active enemy's distance (up to 6 m), so three enemies 2 m away give 2.
	/// openDirection points away from the enemies, the nearer ones weighing more.
	/// </summary>
	void UpdateNeighbors()
	{
		neighbors.Clear();
		nearestEnemy = null;
		nearestTeamMate = null;
		float nearestEnemyDistance = float.MaxValue;
		float nearestMateDistance = float.MaxValue;
		float open = 0f;
		Vector3 away = Vector3.zero;

		_PlayerInfo[] enemies = team.enemyTeam.player;
		for(int i = 0; i < enemies.Length; i++)
		{
			if(!enemies[i].gameObject.activeInHierarchy) continue;

			Vector3 fromEnemy = transform.position - enemies[i].transform.position;
			fromEnemy.y = 0f;
			float distance = fromEnemy.magnitude;
			if(distance < nearestEnemyDistance)
			{
				nearestEnemyDistance = distance;
				nearestEnemy = enemies[i];
			}
			if(distance < neighborDistance)
				neighbors.Add(enemies[i]);
			open += Mathf.Clamp(distance, 0f, 6f) / 3f;
			if(distance < 6f)
				away += fromEnemy.normalized / Mathf.Clamp(distance, 0.5f, 6f);
		}
		neighborCount = neighbors.Count;
		openDegree = open;
		openDirection = away.normalized;

		_PlayerInfo[] mates = team.player;
		for(int i = 0; i < mates.Length; i++)
		{
			if(mates[i] == this || !mates[i].gameObject.activeInHierarchy) continue;

			float distance = Vector3.Distance(transform.position, mates[i].transform.position);
			if(distance < nearestMateDistance)
			{
				nearestMateDistance = distance;
				nearestTeamMate = mates[i];
			}
		}
	}

	public void Set_PlayerModel(StateDictionary.PlayerModelType modelType)
	{
		Change_Model(Player_ModelResources.Get_PlayerModel(modelType));
	}

	public void Set_PlayerModel(string modelPath)
	{
		Change_Model(Resources.Load(modelPath) as GameObject);
	}

	public void Set_PlayerModel_New(StateDictionary.Player_Country country, StateDictionary.PlayerPosition position)
	{
		Change_Model(Player_ModelResources.Get_PlayerModel_New(country, position));
	}

	/// <summary>
	/// Puts a copy of the model prefab in place of the current model and points the animation control,
	/// the hands and the head bone at it. A missing prefab keeps the current model.
	/// </summary>
	void Change_Model(GameObject modelPrefab)
	{
		if(modelPrefab == null)
			return;

		GameObject model = Instantiate(modelPrefab);
		model.transform.parent = transform;
		model.transform.localPosition = Vector3.zero;
		model.transform.localRotation = Quaternion.identity;

		Destroy(animationControl.gameObject);

		animationControl = model.GetComponent<PlayerAnimationControl>();
		animationControl.player = this;
		boosterEffect = null;

		Hand[] hands = model.GetComponentsInChildren<Hand>();
		for(int i = 0; i < hands.Length; i++)
		{
			hands[i].player = this;
			if(hands[i].isLeftHand)
				leftHand = hands[i].gameObject;
			else
				rightHand = hands[i].gameObject;
		}

		headBone = Player_ModelResources.FindChild_Recur(headBoneName, model.transform);
	}

	/// <summary>
	/// Turns the block colliders on while a block jump lasts.
	/// </summary>
	public void Set_ColliderSig(bool enable)
	{
		if(block_Colliders == null)
			return;

		for (int i = 0; i < block_Colliders.Length; i++)
		{
			block_Colliders[i].GetComponent<BoxCollider>().enabled = enable;
		}
	}

	/// <summary>
	/// After the result pose: the player stops and its AI and marker go quiet, so the pose stays.
	/// </summary>
	public void AllOff()
	{
		movingControl.AllClear();
		Set_ColliderSig(false);
		inputController.DontShow_SelectedSprite();
		GetComponent<LocatorHUD>().enabled = false;
		aiSystem.gameObject.SetActive(false);
	}
}
