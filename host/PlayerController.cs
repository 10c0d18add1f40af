using UnityEngine;

// The player's animator controller, as the missing asset's stand-in: a layer-0 state "Base.<name>" for every
// PlayerAnimationState, layer 1 "None"/"Receive", the JumpHeight curve, and the animation events the code
// waits for (PlayerAnimationControl.AnimationEvent_*). One-shot states hold their last frame, as the code
// cross-fades away from them itself once it has seen them finish.
public static partial class Scenes
{
	public static RuntimeAnimatorController PlayerController()
	{
		RuntimeAnimatorController c = new RuntimeAnimatorController();
		c.name = "PlayerController";
		c.ikPass = true;

		// moving and standing
		c.State("Base.Idle", 1.5f, true);
		c.State("Base.Run", 0.7f, true).Event("Base.Run", 0.25f, "AnimationEvent_PlayStepSound").Event("Base.Run", 0.75f, "AnimationEvent_PlayStepSound");
		c.State("Base.Marking", 1f, true);
		c.State("Base.Marking_Sway", 1f, true);
		Dribble(c, "Base.Dribble_Run", 0.6f);
		Dribble(c, "Base.Dribble_Idle", 0.8f);
		Dribble(c, "Base.Dribble_RunCheck", 0.8f);
		c.State("Base.Dribble_Damaged", 0.8f);

		// jumps: the block jump is the one that lifts the model (JumpHeight)
		Jump(c, "Base.Jump", 1f, 0.2f, 0.8f);
		Jump(c, "Base.Jump_Rebound", 1f, 0.2f, 0.8f).Event("Base.Jump_Rebound", 0.4f, "AnimationEvent_EnableRebound");

		c.State("Base.Steal", 0.8f).Event("Base.Steal", 0.4f, "AnimationEvent_EnableSteal");
		c.State("Base.LiftUpBall", 0.5f);
		c.State("Base.Receive", 0.5f);

		// passes
		c.State("Base.Pass", 0.6f).Event("Base.Pass", 0.4f, "AnimationEvent_EnablePass");
		c.State("Base.Throw", 0.7f).Event("Base.Throw", 0.45f, "AnimationEvent_EnablePass");

		// shots: the ball leaves the hand at AnimationEvent_EnableShoot
		Shot(c, "Base.Shoot", 1f, 0.2f, 0.5f, 0.75f);
		c.State("Base.Shoot_Fake", 0.6f);
		Shot(c, "Base.Shoot_DoubleClutch", 1.2f, 0.15f, 0.65f, 0.85f).Event("Base.Shoot_DoubleClutch", 0.4f, "AnimationEvent_PlayDoubleClutchSound");
		Shot(c, "Base.Shoot_Fadeway", 1.1f, 0.2f, 0.55f, 0.8f);
		Shot(c, "Base.Shoot_Hook", 1f, 0.2f, 0.5f, 0.75f);
		foreach (string dunk in new[] { "Shoot_ForwardDunk", "Shoot_ForwardDunkLong", "Shoot_CenterTwoHandDunk", "Shoot_CenterOneHandDunk",
			"Shoot_CenterDunkLong", "Shoot_NewDunk1", "Shoot_NewDunk2" })
			Shot(c, "Base." + dunk, 1.4f, 0.15f, 0.45f, 0.85f);
		c.State("Base.Fever_Shoot", 1f).Event("Base.Fever_Shoot", 0.5f, "AnimationEvent_EnableShoot");

		// result poses
		foreach (string pose in new[] { "ReultWin_Center", "ReultWin_Forward", "ReultWin_Guard", "ReultLost_Center", "ReultLost_Forward", "ReultLost_Guard" })
			c.State("Base." + pose, 2f, true);

		// layer 1
		c.State("None", 1f, true);
		return c;
	}

	static void Dribble(RuntimeAnimatorController c, string state, float length)
	{
		c.State(state, length, true).Event(state, 0.5f, "AnimationEvent_PlayDribbleSound");
	}

	// Height rises and falls between the take-off and the landing: about 0.6 m at the top.
	static RuntimeAnimatorController Jump(RuntimeAnimatorController c, string state, float length, float start, float end)
	{
		return c.State(state, length).Event(state, start, "AnimationEvent_JumpStart").Event(state, end, "AnimationEvent_JumpEnd")
			.Curve(state, "JumpHeight", t => t <= start || t >= end ? 0f : 0.03f * Mathf.Sin((t - start) / (end - start) * Mathf.PI));
	}

	static RuntimeAnimatorController Shot(RuntimeAnimatorController c, string state, float length, float jumpStart, float release, float jumpEnd)
	{
		return c.State(state, length).Event(state, jumpStart, "AnimationEvent_JumpStart").Event(state, release, "AnimationEvent_EnableShoot")
			.Event(state, jumpEnd, "AnimationEvent_JumpEnd");
	}
}

// The dunk clips' ball bone: it rises with the jump and is over the rim at the release (the dunk camera waits for
// the ball above 3 m, and the release throws it straight at the ring), as the clips' hands carry the ball.
public class DunkBallBone : MonoBehaviour
{
	public PlayerAnimationControl control;
	Vector3 rest;

	void Start () { rest = transform.localPosition; }

	void LateUpdate ()
	{
		float t = control.animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
		float lift = !control.curState.ToString().Contains("Dunk") || t <= 0.15f || t >= 0.85f ? 0f : 1.35f * Mathf.Sin((t - 0.15f) / 0.7f * Mathf.PI);
		transform.localPosition = rest + Vector3.up * lift;
	}
}
