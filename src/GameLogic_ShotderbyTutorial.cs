using UnityEngine;

/// <summary>
/// The shot derby tutorial's game logic. It sits beside GameLogic_Shotderby on the court and takes
/// the shots over: a made one is shown but not scored (the player then moves on as in
/// the derby), a missed one is tried again from the same spot with a new ball.
/// </summary>
public class GameLogic_ShotderbyTutorial : MonoBehaviour {

	public static GameLogic_ShotderbyTutorial instance;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}

	public void GoalSuccess(ShotderbyGoalType goalType)
	{
		UI_ShotDerbyIngame.instance.Set_GoalTypeText(goalType);
		Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_ShottingOk);
	}

	public void GoalFail()
	{
		GameLogic_Shotderby.instance.playerMe.ChangeState(PlayerState_ShotDerby.ShotDerby_Dribble, false);
	}
}
