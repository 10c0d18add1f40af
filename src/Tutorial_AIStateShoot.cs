using UnityEngine;

/// <summary>
/// Shot practice: this state also holds the ball between shots (the tutorial has no dribble); a C press
/// shoots on a clean arc into the enemy goal when the animation raises enableShoot.
/// </summary>
public class Tutorial_AIStateShoot : Tutorial_AIState
{
	BasketBall_Tutorial ball;

	bool isShooting;
	bool releseShoot;
	bool finishShootAnimation;

	public override void InitState()
	{
		stateEnum = StateDictionary.AIState.AISTATE_SHOOT;
	}

	public override bool Check_CanUserInputAction(UIEventEnum_Action action)
	{
		// The press starts the shot; a release changes nothing.
		if(action == UIEventEnum_Action.UIGameEvent_CbuttonPress && !isShooting && player.havingBall) {
			StartShoot();
		}
		return false;
	}

	void Update()
	{
		// enableShoot is set by the animation at the release frame; it is cleared first so the
		// ball is released only once per shot.
		if(player.animationControl_Tutorial.enableShoot) {
			player.animationControl_Tutorial.enableShoot = false;
			if(isShooting && !releseShoot) {
				Shoot_Relese();
			}
		} else if(finishShootAnimation) {
			// The chase (a child) takes over once the ball has come down.
			CheckChildren();
		}
	}

	public override void Callback_FinishAnimation(StateDictionary.PlayerAnimationState state)
	{
		if(state == StateDictionary.PlayerAnimationState.Shoot && releseShoot) {
			finishShootAnimation = true;
		}
	}

	// While the ball is kept, the player dribbles.
	public override void Callback_PlayRunAnimation()
	{
		if(player.havingBall && !isShooting) {
			player.animationControl_Tutorial.Play_StateName(StateDictionary.PlayerAnimationState.Dribble_Run, true);
			player.animationControl_Tutorial.Set_BallToAnimationBone();
		}
	}

	public override void Callback_PlayIdleAnimation()
	{
		if(player.havingBall && !isShooting) {
			player.animationControl_Tutorial.Play_StateName(StateDictionary.PlayerAnimationState.Dribble_Idle, true);
			player.animationControl_Tutorial.Set_BallToAnimationBone();
		}
	}

	// The tutorial shoots only on the C button.
	public override bool CheckCondition()
	{
		return false;
	}

	public override void StopState()
	{
		player.animationControl_Tutorial.enableShoot = false;
		isShooting = false;
		releseShoot = false;
		finishShootAnimation = false;
	}

	public override void ActionState()
	{
		ball = player.ball;
		isShooting = false;
		releseShoot = false;
		finishShootAnimation = false;
		player.animationControl_Tutorial.enableShoot = false;

		// Back with the ball from a rebound: the run to the next practice spot (by the made-shot
		// count; nothing before the first one).
		if(aiSystem.prevStateEnum == StateDictionary.AIState.AISTATE_GRABTHEBALL) {
			player.movingControl_Tutorial.Stop();
			aiSystem._Tutorial_Mgr.Change_Pratice_Shot_Position();
		}
	}

	void StartShoot()
	{
		isShooting = true;
		player.animationControl_Tutorial.enableShoot = false;
		player.animationControl_Tutorial.Play_StateName(StateDictionary.PlayerAnimationState.Shoot);
		player.animationControl_Tutorial.Set_BallToDefaultBone();

		player.movingControl_Tutorial.LookAt(aiSystem._Tutorial_Mgr.EnemyGoal.transform);
		player.movingControl_Tutorial.Stop();
	}

	void Shoot_Relese()
	{
		Vector3 goalPos = aiSystem._Tutorial_Mgr.EnemyGoal.transform.position;

		// The ball has to become a free physics body with no parent before it gets a velocity.
		ball.GetComponent<Rigidbody>().isKinematic = false;
		ball.transform.parent = null;

		ball.state = StateDictionary.BallState.SHOOTING_BALL;
		ball.enableBlockBall = false;
		ball.GetComponent<Rigidbody>().velocity = Get_BallVelocity(goalPos);
		ball.Set_ShootPosInfo(player.transform.position, goalPos, player, string.Empty);

		Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Shooting);

		player.havingBall = false;
		releseShoot = true;
	}

	Vector3 Get_BallVelocity(Vector3 targetPos)
	{
		Vector3 currentBallPos = ball.transform.position;

		// 수평 거리 계산
		Vector3 horiVel = targetPos - currentBallPos;
		horiVel.y = 0;

		Vector3 toGoal = targetPos - player.transform.position;
		toGoal.y = 0;

		float finalY = targetPos.y;
		// The apex rises with distance: height above the target is distance*0.5-0.5, kept between
		// 0.5 and 4.
		float height = finalY + Mathf.Clamp(toGoal.magnitude * 0.5f - 0.5f, 0.5f, 4f);

		float gravity = -Physics.gravity.y;
		float v = Mathf.Sqrt(2 * (height - currentBallPos.y) * gravity);
		float t1 = v / gravity;
		float t2 = Mathf.Sqrt(2 * (height - finalY) / gravity);

		// The flight time is the rise time t1 plus the fall time t2; horizontal speed covers the
		// ground distance in exactly that time.
		Vector3 vel = horiVel.normalized * (horiVel.magnitude / (t1 + t2));
		vel.y = v;
		return vel;
	}
}
