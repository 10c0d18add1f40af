using UnityEngine;

/// <summary>
/// Pass state: the user's A or B button picked the receiver (TutorialManager.receiver) and wrote the
/// pass route into path_magic (passer, bounce point halfway on the floor, receiver). The player turns
/// toward the receiver and releases a bounce pass when the animation raises enablePass; the NPC
/// receiver then catches it. Then it returns to roaming.
/// </summary>
public class Tutorial_AIStatePass : Tutorial_AIState {

	public _PlayerInfo_Tutorial receiver;
	public Tutorial_AIState roaming;

	Quaternion passLookDir;
	BasketBall_Tutorial ball;

	public override void InitState()
	{
		stateEnum = StateDictionary.AIState.AISTATE_PASS;
	}

	public override bool Check_CanUserInputAction(UIEventEnum_Action action)
	{
		return false;
	}

	void FixedUpdate()
	{
		if(CheckChildren()) {
			return;
		}

		// The release waits for the animation's enablePass flag. The flag is cleared first so the
		// ball is launched once.
		if(player.animationControl_Tutorial.enablePass) {
			player.animationControl_Tutorial.enablePass = false;
			Pass();
			ChangeTo(roaming);
		} else {
			player.transform.rotation = Quaternion.Lerp(player.transform.rotation, passLookDir, 0.3f);
		}
	}

	// The tutorial passes only on the A or B button.
	public override bool CheckCondition()
	{
		return false;
	}

	public override void StopState()
	{
	}

	public override void ActionState()
	{
		receiver = aiSystem._Tutorial_Mgr.receiver;
		ball = player.ball;

		// The ball is attached to the right hand until Pass() detaches it.
		ball.transform.parent = player.rightHand.transform;
		ball.transform.localPosition = new Vector3(0, 0.1f, 0.25f);

		player.movingControl_Tutorial.LookAt(receiver.transform);
		player.movingControl_Tutorial.Stop();

		player.animationControl_Tutorial.Set_BallToAnimationBone();
		player.animationControl_Tutorial.Play_StateName(StateDictionary.PlayerAnimationState.Pass, false);

		Vector3 dir = receiver.transform.position - player.transform.position;
		dir.y = 0f;
		dir.Normalize();
		passLookDir = Quaternion.LookRotation(dir);
	}

	private void Pass()
	{
		// Releases the ball to physics before the velocity is set; the passer loses the ball before
		// the receiver is told to receive.
		ball.state = StateDictionary.BallState.BOUNDPASS;
		ball.GetComponent<Rigidbody>().isKinematic = false;
		ball.transform.parent = null;
		player.havingBall = false;

		BoundPass();

		receiver.amIreceiver = true;
		receiver.GetComponent<Tutorial_NPC>().ActionState_Receive_Ball();

		Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Pass);
	}

	// The ball is thrown to bounce on the route's middle waypoint, on the way to the receiver.
	private void BoundPass()
	{
		Jacovone.PathMagic route = aiSystem._Tutorial_Mgr.path_magic;
		float flyingTime = GetFlyingTime(ball.transform.position, route.Waypoints[2].position, 0.25f, 0.35f, 0.1f);

		Vector3 delta = route.Waypoints[1].position - ball.transform.position;
		// Ballistic launch: v = d/t - g*t/2 puts the ball on the bounce point after flyingTime.
		Vector3 v1 = delta / flyingTime - Physics.gravity * flyingTime * 0.5f;
		ball.GetComponent<Rigidbody>().velocity = v1;
	}

	// 시작점 * 종점 * 각 시나리오에 따른 max min * 적용할 거리 팩터
	private float GetFlyingTime(Vector3 start, Vector3 end, float min, float max, float factor)
	{
		float distance = Vector3.Distance(end, start);
		float range = 1f / (min - max);
		return -1f / (factor * distance - range) + max;
	}
}
