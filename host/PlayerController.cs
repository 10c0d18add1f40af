using System;
using UnityEngine;

// The players' animator controller, as the missing asset's stand-in: a layer-0 state "Base.<name>" for every
// PlayerAnimationState, layer 1 "Receive" and "None", the JumpHeight curve, and the animation events the code
// waits for (AnimationEvent_* on PlayerAnimationControl and its tutorial twin).
public static partial class Scenes
{
	public static RuntimeAnimatorController PlayerController()
	{
		RuntimeAnimatorController c = new RuntimeAnimatorController();
		c.name = "PlayerController";
		c.ikPass = true;
		foreach (StateDictionary.PlayerAnimationState s in Enum.GetValues(typeof(StateDictionary.PlayerAnimationState)))
			if (s != StateDictionary.PlayerAnimationState.None)
				c.State("Base." + s, 1f);

		// standing, running, dribbling: loops
		c.State("Base.Idle", 1.5f, true);
		c.State("Base.Run", 0.7f, true).Event("Base.Run", 0.3f, "AnimationEvent_PlayStepSound").Event("Base.Run", 0.8f, "AnimationEvent_PlayStepSound");
		c.State("Base.Marking", 1f, true);
		c.State("Base.Marking_Sway", 1f, true);
		foreach (string d in new[] { "Base.Dribble_Idle", "Base.Dribble_Run", "Base.Dribble_RunCheck" })
			c.State(d, 0.6f, true).Event(d, 0.5f, "AnimationEvent_PlayDribbleSound");
		foreach (string p in new[] { "ReultWin_Center", "ReultWin_Forward", "ReultWin_Guard", "ReultLost_Center", "ReultLost_Forward", "ReultLost_Guard" })
			c.State("Base." + p, 2f, true);

		// catches
		c.State("Base.Receive", 0.5f);
		c.State("Base.LiftUpBall", 0.6f);
		c.State("Base.Dribble_Damaged", 0.8f);

		// jumps
		Jump(c, "Base.Jump", 1f);
		Jump(c, "Base.Jump_Rebound", 1f).Event("Base.Jump_Rebound", 0.45f, "AnimationEvent_EnableRebound");
		c.State("Base.Steal", 0.8f).Event("Base.Steal", 0.4f, "AnimationEvent_EnableSteal");

		// passes: the ball leaves the hand at AnimationEvent_EnablePass
		c.State("Base.Pass", 0.6f).Event("Base.Pass", 0.45f, "AnimationEvent_EnablePass");
		c.State("Base.Throw", 0.8f).Event("Base.Throw", 0.5f, "AnimationEvent_EnablePass");

		// shots: the ball leaves the hand at AnimationEvent_EnableShoot
		Shot(c, "Base.Shoot", 1f, 0.5f);
		c.State("Base.Shoot_Fake", 0.6f);
		Shot(c, "Base.Shoot_Fadeway", 1.1f, 0.55f);
		Shot(c, "Base.Shoot_Hook", 1f, 0.5f);
		Shot(c, "Base.Shoot_DoubleClutch", 1.2f, 0.65f).Event("Base.Shoot_DoubleClutch", 0.4f, "AnimationEvent_PlayDoubleClutchSound");
		foreach (string d in new[] { "Shoot_ForwardDunk", "Shoot_ForwardDunkLong", "Shoot_CenterTwoHandDunk", "Shoot_CenterOneHandDunk",
			"Shoot_CenterDunkLong", "Shoot_NewDunk1", "Shoot_NewDunk2" })
			Shot(c, "Base." + d, 1.4f, 0.45f);
		c.State("Base.Fever_Shoot", 1f).Event("Base.Fever_Shoot", 0.5f, "AnimationEvent_EnableShoot");

		// layer 1 ("Receive" is found by its short name)
		c.State("None", 1f, true);
		return c;
	}

	// Take-off at 20%, landing at 80%, about 0.6 m up in between (JumpHeight 0.03 at the top).
	static RuntimeAnimatorController Jump(RuntimeAnimatorController c, string state, float length)
	{
		return c.State(state, length).Event(state, 0.2f, "AnimationEvent_JumpStart").Event(state, 0.8f, "AnimationEvent_JumpEnd")
			.Curve(state, "JumpHeight", t => t <= 0.2f || t >= 0.8f ? 0f : 0.03f * Mathf.Sin((t - 0.2f) / 0.6f * Mathf.PI));
	}

	static RuntimeAnimatorController Shot(RuntimeAnimatorController c, string state, float length, float release)
	{
		return Jump(c, state, length).Event(state, release, "AnimationEvent_EnableShoot");
	}
}
