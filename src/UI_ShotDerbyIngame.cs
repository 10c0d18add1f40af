using UnityEngine;

/// <summary>
/// The shot derby HUD and result screens (single and multi).
/// </summary>
public class UI_ShotDerbyIngame : MonoBehaviour {

	public static UI_ShotDerbyIngame instance;

	public GameObject root_Sync;

	public void Init_MultiMode()
	{
	}

	public void StartGame()
	{
	}

	public void Set_Timer(float remainTime, float maxTime)
	{
	}

	public void Set_Combo(int comboCount)
	{
	}

	public void Set_UseMissItem()
	{
	}

	public void Set_GoalTypeText(ShotderbyGoalType goalType)
	{
	}

	public void GoalSuccess_Single(ShotderbyGoalType goalType, int score, bool isSpecial)
	{
	}

	public void Set_MultiScore(int myScore, int enemyScore)
	{
	}

	public void Set_FeverGage(float gage)
	{
	}

	public void Start_FeverMode()
	{
	}

	public void End_FeverMode()
	{
	}

	public void Init_SingleResult(int score, int gold, bool isNew)
	{
	}

	public void Init_MultiResult(int score, int gold, int winPoint, int changedPoint, int winOrder)
	{
	}
}
