/*
 * Drives one thrown ball in the shot-derby mode. A throw sets its velocity and spin, and
 * collisions record backboard or rim contact in goalType. Entering the goal trigger from above
 * reports a score to the main or tutorial logic. Each frame it unsticks a stalled ball; once the
 * ball falls low, it reports a miss for the local player, moves or re-arms that player and removes
 * itself.
 */
using UnityEngine;

public class BasketBall_Shotderby : MonoBehaviour {
	public Player_ShotDerby player;		// 어느 플레이어가 슛을 했는가?
	public ShotderbyGoalType goalType;	// 림에 닿았는가?
	public ParticleSystem effect_Shoot;
	public bool isGoalSuccess = false;
	public bool isFeverMode = false;
	public bool isSpecial = false;
	public GameObject effect1_Special;
	public GameObject effect2_Special;

	TweenRotation tweenRotation;

	public Texture specialMap;

	float moveStopTime = 0;

	void Awake()
	{
		tweenRotation = GetComponent<TweenRotation>();
	}

	/// <summary>
	/// Call this for each throw, because it resets the outcome fields that the collision and
	/// trigger handlers later change; the shoot effect runs only in fever mode.
	/// </summary>
	public void ShootRelese(Vector3 vel, bool isFeverMode)
	{
		goalType = ShotderbyGoalType.GoalType_Clean;
		isGoalSuccess = false;
		this.isFeverMode = isFeverMode;
		GetComponent<Rigidbody>().velocity = vel;
		tweenRotation.enabled = true;
		if(isFeverMode == true) {
			BallEffect_Start();
		}
		
	}

	void BallEffect_Start()
	{
		effect_Shoot.gameObject.SetActive(true);
		effect_Shoot.Clear();
		effect_Shoot.Play();
	}

	public void BallEffect_Stop()
	{
		if(effect_Shoot.gameObject.activeSelf)
		{
			effect_Shoot.Stop();
			effect_Shoot.Clear();
			effect_Shoot.gameObject.SetActive(false);
		}
	}

	public void Set_Special()
	{
		effect1_Special.SetActive(true);
		isSpecial = true;

		GetComponent<Renderer>().material.SetTexture("_MainTex", specialMap);
	}

	void Update()
	{
		Check_BallStop();
		Check_BallDown();
	}

	/// <summary>
	/// Fires while the ball moves under physics and falls (negative y velocity) below a height of
	/// 2.5; ChangeState then destroys this component, so it runs once per ball.
	/// </summary>
	void Check_BallDown()
	{
		if(player == null)	// 던진 사람이 죽었을 경우
		{
			return;
		}

		if(GetComponent<Rigidbody>().isKinematic == false)
		{
			if(GetComponent<Rigidbody>().velocity.y < 0)
			{
				if(this.transform.position.y < 2.5f)
				{
					ChangeState();
				}
			}
		}
	}

	void ChangeState()
	{
		if(player.isMe)
		{
			if(isGoalSuccess == false) {
				// If goalType is still Clean, nothing touched the ball and it is shown as a miss;
				// a rim or backboard touch shows the other result.
				if(goalType == ShotderbyGoalType.GoalType_Clean) {
					UI_ShotDerbyIngame.instance.Set_GoalTypeText(ShotderbyGoalType.GoalType_Miss);
				}
				else {
					UI_ShotDerbyIngame.instance.Set_GoalTypeText(ShotderbyGoalType.GoalType_Oops);
				}

				Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Cheer3);

				if(GameLogic_ShotderbyTutorial.instance != null) {
					GameLogic_ShotderbyTutorial.instance.GoalFail();
					DestroyBall();
					return;
				}

				if(isFeverMode == false) {
					GameLogic_Shotderby.instance.Stop_Combo();
				}
			}

			// Outside fever, a player whose ball has no parent is sent to a random shooting spot
			// chosen from curPosIndex; otherwise, if this is still the player's ball, they go back
			// to dribbling.
			if(GameLogic_Shotderby.instance.isFeverMode == false && player.ball.transform.parent == null)
			{
				player.ChangeToMove(GameLogic_Shotderby.instance.Get_RandomShootPositionIndex(player.curPosIndex));
			}
			else if(player.ball == this) 
			{
				player.ChangeState(PlayerState_ShotDerby.ShotDerby_Dribble, true);
			}
		}

		DestroyBall();
	}

	void DestroyBall()
	{
		GetComponent<Collider>().material.bounciness = 0.5f;
		Destroy(this.gameObject, 2);
		// The component is removed at once so Update stops, while the object lingers for two
		// seconds before it is destroyed.
		Destroy(this);
	}
	void Check_BallStop()
	{
		if(GetComponent<Rigidbody>().isKinematic == false)
		{
			if(GetComponent<Rigidbody>().velocity.magnitude <= 0.5f)
			{
				moveStopTime += Time.deltaTime;
				
				// After 0.3 seconds at speed 0.5 or less, the ball is pushed along world forward
				// every frame until it speeds up, so it cannot rest above the height
				// Check_BallDown waits for.
				if(moveStopTime >= 0.3f) {
					GetComponent<Rigidbody>().velocity = Vector3.forward * 5;
				}
			}
			else
			{
				moveStopTime = 0;
			}
		}
		else
		{
			moveStopTime = 0;
		}
	}

	void OnTriggerEnter(Collider other) {
		BallEffect_Stop();

		if(other.CompareTag("Goal")) {
			if(GetComponent<Rigidbody>().velocity.y < 0) {

					isGoalSuccess = true;

					if(player.isMe && !isFeverMode && GameLogic_Shotderby.instance.comboCount >= 0) {
						other.SendMessage("SendMessage_ShotderbyComboGoalSuccess", SendMessageOptions.DontRequireReceiver);
					}
					else {
						other.SendMessage("SendMessage_ShotderbyGoalSuccess", SendMessageOptions.DontRequireReceiver);
					}

					if(GameLogic_ShotderbyTutorial.instance == null) {
						GameLogic_Shotderby.instance.GoalSuccess(player, goalType, isFeverMode, isSpecial);
					}
					else {
						GameLogic_ShotderbyTutorial.instance.GoalSuccess(goalType);
					}
			}
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		BallEffect_Stop();

		if(collision.collider.CompareTag("Floor"))
		{
			if(GetComponent<Rigidbody>().isKinematic == false)
			{
				GetComponent<Rigidbody>().velocity *= 0.5f;
			}
		}
		else if(collision.collider.CompareTag("BackBoard"))	// 백보드에 닿았을 때
		{
			goalType = ShotderbyGoalType.GoalType_Bank;
			Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_ShootingBackBoard);
		}
		else if(collision.collider.CompareTag("Goal"))	// 림에 닿았을 때
		{
			Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_ShottingBounce);

			InPlayManager.Instance.southGoal.ShotderbyCollisionRing();

			// A rim hit marks the shot Normal unless it struck the game logic's own goal object or
			// already touched the backboard, so Bank takes precedence.
			if(collision.collider.gameObject != GameLogic_Shotderby.instance.goal.gameObject &&
			   goalType != ShotderbyGoalType.GoalType_Bank)
			{
				goalType = ShotderbyGoalType.GoalType_Normal;
			}
		}
		else if(collision.collider.CompareTag("Ball"))
		{
			if(player.isMe)
			{
				Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_BallCheck);
			}
		}
	}
}
