using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Per-player match state shared by the hands, the AI states, the input, moving and animation controls.
/// </summary>
public class _PlayerInfo : MonoBehaviour {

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
	public AIDfficultData aiDifficultData = new AIDfficultData();
	public bool amIreceiver;
	public bool shouldPass;
	public Vector3 passTarget;
	public bool backCourtSign;
	public StateDictionary.PersonalActionState actionState;

	public bool curUserInput;

	public BasketBall ball;
	public GameObject leftHand;
	public GameObject rightHand;
	public Transform headBone;
	public PlayerAnimationControl animationControl;
	public PlayerMovingControl movingControl;
	public Player_InputController inputController;
	public BoosterEffect boosterEffect;

	// neighbours
	public _PlayerInfo nearestEnemy;
	public _PlayerInfo nearestTeamMate;
	public List<_PlayerInfo> neighbors;
	public int neighborCount;

	// distances and directions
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

	// difficulty
	public float stealTryIntervalTime;
	public float stealSuccessProbability;
	public float stealUserSuccessProbability;
	public float stealUserSuccessAngle;
	public float stealUserCoolTime;
	public float shootProbability;
	public float shootUserProbability;
	public float shootUserAbility;
	public float blockProbability;
	public float blockRange;
	public float reboundUserRange;

	public void Set_PlayerModel(StateDictionary.PlayerModelType modelType)
	{
	}

	public void Set_PlayerModel(string modelPath)
	{
	}

	public void Set_PlayerModel_New(StateDictionary.Player_Country country, StateDictionary.PlayerPosition position)
	{
	}

	public void Set_ColliderSig(bool enable)
	{
	}

	public void AllOff()
	{
	}
}
