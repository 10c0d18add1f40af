using UnityEngine;
using System.Collections;

/// <summary>
/// A shot derby player (me or the enemy): it holds a ball on its spot, shoots it at the hoop and
/// walks to the next spot. Me is played with the C key; the enemy replays the other player's packets.
/// </summary>
public class Player_ShotDerby : MonoBehaviour {

	public bool isMe;
	public SkinnedMeshRenderer ren;
	public BasketBall_Shotderby ball;
	public PlayerState_ShotDerby_State currentState = new PlayerState_ShotDerby_State();

	public GameObject ballPrefab;		// BasketBall_Shotderby
	public Transform ballBone;			// the hand holding the ball
	public Animator animator;

	public float moveSpeed = 5.0f;

	// C held for perfectTime drops the ball through the middle of the ring; each 0.1 s off puts it
	// 0.1 m short of it or past it (half that with the clean item). Far past it, the ball hits the board.
	public float perfectTime = 0.5f;
	public float missPerSecond = 1.0f;

	// One ball in ten is special: it counts double.
	public float specialRate = 0.1f;

	// In fever the next ball comes this long after a shot, without moving on.
	public float feverBallTime = 0.5f;

	public bool isSwipeStart;
	public int curPosIndex;
	public int movePosIndex;
	public int enemyComboCount;

	float swipeStartTime;

	void Start () {
		ChangeState(PlayerState_ShotDerby.ShotDerby_Dribble, false);
	}

	void Update () {
		if(currentState.stateType == PlayerState_ShotDerby.ShotDerby_Move)
		{
			Update_Move();
		}
		else if(isMe == true && currentState.stateType == PlayerState_ShotDerby.ShotDerby_Dribble)
		{
			Update_Swipe();
		}
	}

	void Update_Swipe()
	{
		// Until both players are ready, the waiting panel covers the screen.
		if(UI_ShotDerbyIngame.instance.root_Sync.activeSelf == true)
		{
			return;
		}

		if(Input.GetKeyDown(KeyCode.C))
		{
			isSwipeStart = true;
			swipeStartTime = Time.time;
		}
		else if(isSwipeStart == true && Input.GetKeyUp(KeyCode.C))
		{
			isSwipeStart = false;
			Shoot(Time.time - swipeStartTime);
		}
	}

	void Update_Move()
	{
		Vector3 target = GameLogic_Shotderby.instance.shootPosArray[movePosIndex];
		Vector3 dir = target - transform.position;
		dir.y = 0;

		float step = moveSpeed * Time.deltaTime;
		if(dir.magnitude <= step)
		{
			transform.position = target;
			curPosIndex = movePosIndex;
			ChangeState(PlayerState_ShotDerby.ShotDerby_Dribble, false);
			return;
		}

		transform.LookAt(target);
		transform.position += dir.normalized * step;
	}

	/// <summary>
	/// The aim is the middle of the ring, moved along the line of the shot by how far the hold was
	/// from perfectTime.
	/// </summary>
	void Shoot(float holdTime)
	{
		GameLogic_Shotderby logic = GameLogic_Shotderby.instance;

		Vector3 shootPos = ball.transform.position;
		Vector3 goalPos = logic.goal.transform.position;

		Vector3 dir = goalPos - shootPos;
		dir.y = 0;
		dir.Normalize();

		float miss = (holdTime - perfectTime) * missPerSecond;
		if(logic.useItemClean == true)
		{
			miss *= 0.5f;
		}
		goalPos += dir * miss;

		bool isFever = logic.isFeverMode;
		if(logic.IsMultiMode() == true)
		{
			logic.SendPacket_Shoot(goalPos, shootPos, isFever, ball.isSpecial);
		}

		Release_Ball(goalPos, shootPos, isFever);
		logic.CameraRotate();

		if(isFever == true)
		{
			StartCoroutine(Co_FeverNextBall());
		}
	}

	IEnumerator Co_FeverNextBall()
	{
		yield return new WaitForSeconds(feverBallTime);

		if(currentState.stateType == PlayerState_ShotDerby.ShotDerby_Shoot && GameLogic_Shotderby.instance.isFeverMode == true)
		{
			ChangeState(PlayerState_ShotDerby.ShotDerby_Dribble, true);
		}
	}

	void Release_Ball(Vector3 goalPos, Vector3 shootPos, bool isFever)
	{
		ChangeState(PlayerState_ShotDerby.ShotDerby_Shoot, false);

		ball.transform.parent = null;
		ball.transform.position = shootPos;
		ball.GetComponent<Rigidbody>().isKinematic = false;
		ball.ShootRelese(Get_BallVelocity(shootPos, goalPos), isFever);

		if(isMe == true)
		{
			Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Shooting);
		}
	}

	/// <summary>
	/// The velocity that takes the ball from shootPos to goalPos over an apex that rises with the
	/// distance (as AIStateShoot throws it); both players compute the same flight from the same two points.
	/// </summary>
	Vector3 Get_BallVelocity(Vector3 shootPos, Vector3 goalPos)
	{
		Vector3 horiVel = goalPos - shootPos;
		horiVel.y = 0;

		float height = goalPos.y + Mathf.Clamp(horiVel.magnitude * 0.5f - 0.5f, 0.5f, 4f);
		float gravity = -Physics.gravity.y;

		float v = Mathf.Sqrt(2 * (height - shootPos.y) * gravity);
		float t1 = v / gravity;
		float t2 = Mathf.Sqrt(2 * (height - goalPos.y) / gravity);

		Vector3 vel = horiVel.normalized * (horiVel.magnitude / (t1 + t2));
		// The physics step adds gravity before it moves the ball, which takes half a step of gravity
		// off the rise: it is given back so that the ball comes down where it was aimed.
		vel.y = v + 0.5f * gravity * Time.fixedDeltaTime;
		return vel;
	}

	/// <summary>
	/// A ball still in the hand is kept; otherwise a new one comes into the hand.
	/// </summary>
	void Take_Ball()
	{
		if(ball != null && ball.transform.parent == ballBone)
		{
			return;
		}

		ball = Instantiate(ballPrefab).GetComponent<BasketBall_Shotderby>();
		ball.player = this;
		ball.transform.parent = ballBone;
		ball.transform.localPosition = Vector3.zero;
		ball.GetComponent<Rigidbody>().isKinematic = true;

		if(isMe == true)
		{
			if(Random.value < specialRate)
			{
				ball.Set_Special();
			}
			Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Dribble);
		}
	}

	void LookAt_Goal()
	{
		transform.LookAt(GameLogic_Shotderby.instance.groundGoalPos);
	}

	public void ChangeState(PlayerState_ShotDerby wantedState, bool isSend)
	{
		currentState.stateType = wantedState;

		if(isSend == true && isMe == true && GameLogic_Shotderby.instance.IsMultiMode() == true)
		{
			GameLogic_Shotderby.instance.SendPacket_ChangeState(wantedState);
		}

		switch(wantedState)
		{
		case PlayerState_ShotDerby.ShotDerby_Dribble:
			Take_Ball();
			LookAt_Goal();
			animator.Play("Dribble", 0);
			break;
		case PlayerState_ShotDerby.ShotDerby_Shoot:
			animator.Play("Shoot", 0);
			break;
		case PlayerState_ShotDerby.ShotDerby_Move:
			animator.Play("Run", 0);
			break;
		case PlayerState_ShotDerby.ShotDerby_Result:
			animator.Play("Win", 0);
			break;
		}
	}

	public void ChangeToMove(int moveIndex)
	{
		movePosIndex = moveIndex;

		if(isMe == true && GameLogic_Shotderby.instance.IsMultiMode() == true)
		{
			GameLogic_Shotderby.instance.SendPacket_Move(moveIndex);
		}

		ChangeState(PlayerState_ShotDerby.ShotDerby_Move, false);
	}

	public void ChangeToResult()
	{
		isSwipeStart = false;
		StopAllCoroutines();

		if(isMe == true)
		{
			GameLogic_Shotderby.instance.StopCamTween();
		}

		ChangeState(PlayerState_ShotDerby.ShotDerby_Result, false);
	}

	/// <summary>
	/// The other player's shot, from its packet: its combo for the score, then the same throw.
	/// </summary>
	public void Enemy_ChangeToShoot(Vector3 goalPos, Vector3 shootPos, bool isFever, int comboCount, bool isSpecial)
	{
		enemyComboCount = comboCount;

		Take_Ball();
		if(isSpecial == true)
		{
			ball.Set_Special();
		}

		Release_Ball(goalPos, shootPos, isFever);
	}

	/// <summary>
	/// The spot's ring, from the far one (0: spots 0-4, 6.8 m) in: 1 for 5.3 m, 2 for 3 m, 3 for the
	/// two close spots. The score gives 100 more a ring further out.
	/// </summary>
	public int ShootAreaIndex()
	{
		return curPosIndex / 5;
	}
}
