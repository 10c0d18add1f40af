using UnityEngine;

/// <summary>
/// The match ball: its state, the player acting on it, the shot info and where it will land.
/// </summary>
public class BasketBall : MonoBehaviour {

	public StateDictionary.BallState state;
	public InPlayManager inPlay;

	public float centerOffset;

	public _PlayerInfo actionPlayer;
	public bool enableBlockBall;
	public bool isSpecialShoot;

	// predicted ground contact
	public Vector3 landingPosition;
	public Vector3 groundPosition;
	public Vector3 groundVelocity;

	private bool isGoHand;

	_PlayerInfo shooter;
	int goalScore;
	string specialText = string.Empty;

	void Start ()
	{
		// World-space radius of the sphere, for example scale 0.5 × radius 0.24 gives 0.12.
		centerOffset = transform.localScale.x * ((SphereCollider)GetComponent<Collider>()).radius;
	}

	/// <summary>
	/// A slow ball, at 2 or less, is frozen as kinematic so it can follow the hand. Either way the
	/// hold lapses after 0.7 s.
	/// </summary>
	public void Set_LiftActionPlayer(_PlayerInfo player)
	{
		actionPlayer = player;
		if (GetComponent<Rigidbody>().velocity.magnitude <= 2.0f)
		{
			isGoHand = true;
			GetComponent<Rigidbody>().isKinematic = true;
		}
		Invoke("Invoke_ClearActionPlayer", 0.7f);
	}

	public void Set_ActionPlayer(_PlayerInfo player)
	{
		actionPlayer = player;
		Invoke("Invoke_ClearActionPlayer", 0.5f);
	}

	public void Invoke_ClearActionPlayer()
	{
		actionPlayer = null;
		isGoHand = false;
		// A ball held in a hand stays frozen.
		if (transform.parent == null)
			GetComponent<Rigidbody>().isKinematic = false;
		CancelInvoke();
	}

	/// <summary>
	/// Where the ball is over the floor and where it will touch down, from its height and velocity
	/// under gravity. A held ball lands where it is.
	/// </summary>
	void FixedUpdate()
	{
		Rigidbody body = GetComponent<Rigidbody>();
		Vector3 pos = transform.position;

		groundPosition = pos;
		groundPosition.y = 0f;

		if (body.isKinematic)
		{
			groundVelocity = Vector3.zero;
			landingPosition = groundPosition;
			return;
		}

		Vector3 v = body.velocity;
		groundVelocity = v;
		groundVelocity.y = 0f;

		float g = -Physics.gravity.y;
		float height = pos.y > centerOffset ? pos.y - centerOffset : 0f;
		float t = (v.y + Mathf.Sqrt(v.y * v.y + 2f * g * height)) / g;
		landingPosition = groundPosition + groundVelocity * t;
	}

	void OnCollisionEnter(Collision collision)
	{
		// The speed before the bounce picks how much speed is kept on contact.
		float power = GetComponent<Rigidbody>().velocity.magnitude;

		if (collision.collider.CompareTag("Goal"))
		{
			if (state == StateDictionary.BallState.SHOOTING_BALL)
			{
				Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_ShottingBounce);
			}
			if (power >= 15.0f)
			{
				GetComponent<Rigidbody>().velocity *= 0.5f;
			}
			else if (power >= 7.0f)
			{
				GetComponent<Rigidbody>().velocity *= 0.7f;
			}
		}

		// The first contact after a shot turns the ball FREE; a shot whose first contact is a
		// player (a block collider) can be blocked.
		if (state == StateDictionary.BallState.SHOOTING_BALL)
		{
			state = StateDictionary.BallState.FREE;
			if ((collision.collider.CompareTag("Floor") || collision.collider.CompareTag("Wall")) && power < 15.0f)
			{
				GetComponent<Rigidbody>().velocity *= 0.7f;
			}
			else if (collision.collider.CompareTag("Floor") || collision.collider.CompareTag("Wall"))
			{
				GetComponent<Rigidbody>().velocity *= 0.3f;
			}

			enableBlockBall = collision.collider.CompareTag("Player");
			return;
		}
		else if (collision.collider.CompareTag("Wall"))
		{
			if (state == StateDictionary.BallState.PASS || state == StateDictionary.BallState.BOUNDPASS)
			{
				state = StateDictionary.BallState.FREE;
			}
		}
		else if (collision.collider.CompareTag("Floor"))
		{
			if (power < 15.0f)
			{
				GetComponent<Rigidbody>().velocity *= 0.7f;
			}
			else
			{
				GetComponent<Rigidbody>().velocity *= 0.3f;
			}

			// Possession, out-of-play and throw-in states survive a floor bounce; anything else
			// becomes FREE.
			if (state != StateDictionary.BallState.BELONG_TO_NORTH && state != StateDictionary.BallState.BELONG_TO_SOUTH &&
			    state != StateDictionary.BallState.OUT_OF_PLAY &&
			    state != StateDictionary.BallState.THROW_IN_NORTH && state != StateDictionary.BallState.THROW_IN_SOUTH)
			{
				state = StateDictionary.BallState.FREE;
			}
		}
	}

	/// <summary>
	/// Heights are dropped so only the court-plane distance counts: 6.75 m or less scores 2, more scores 3.
	/// </summary>
	public void Set_ShootPosInfo(Vector3 shootPos, Vector3 goalPos, _PlayerInfo shooter, string specialText)
	{
		shootPos.y = 0.0f;
		goalPos.y = 0.0f;
		float distance = Vector3.Distance(shootPos, goalPos);

		if(distance <= 6.75f)
		{
			goalScore = 2;
		}
		else
		{
			goalScore = 3;
		}

		this.shooter = shooter;
		this.specialText = specialText;
	}

	/// <summary>
	/// Shows the points over the scoring team's goal and cheers, then clears the shot.
	/// </summary>
	public void Proccess_ShootSuccess()
	{
		if(string.IsNullOrEmpty(specialText))
		{
			specialText = goalScore.ToString() + " Points";
		}

		if(shooter == null)
		{
			return;
		}

		UI_InGame.instance.PlayerText_SetShootSuccess(shooter.team, specialText);
		Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_ShottingOk);

		if(isSpecialShoot)
		{
			Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Cheer2);
		}
		else
		{
			Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Cheer1);
		}

		shooter = null;
		specialText = string.Empty;
		goalScore = 0;
		isSpecialShoot = false;
	}

	public int Get_ShootScore()
	{
		return goalScore;
	}

	/// <summary>
	/// The quarter is over: the ball leaves any hand and lies out of play until the next quarter's throw-in.
	/// </summary>
	public void Set_QuaterEnd()
	{
		Release();
		state = StateDictionary.BallState.OUT_OF_PLAY;
	}

	/// <summary>
	/// The match is over: the ball drops out of play and no shot counts any more.
	/// </summary>
	public void Set_GameFinish()
	{
		Release();
		state = StateDictionary.BallState.OUT_OF_PLAY;
	}

	void Release()
	{
		CancelInvoke();
		actionPlayer = null;
		isGoHand = false;
		shooter = null;
		specialText = string.Empty;
		goalScore = 0;
		isSpecialShoot = false;
		enableBlockBall = false;
		transform.parent = null;
		GetComponent<Rigidbody>().isKinematic = false;
	}
}
