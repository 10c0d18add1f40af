using UnityEngine;

/// <summary>
/// The shot derby tutorial's game logic.
/// </summary>
public class GameLogic_ShotderbyTutorial : MonoBehaviour {

	public static GameLogic_ShotderbyTutorial instance;

	public void GoalSuccess(ShotderbyGoalType goalType)
	{
	}

	public void GoalFail()
	{
	}
}
