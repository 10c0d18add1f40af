using UnityEngine;

/// <summary>
/// How a shot derby shot ended.
/// </summary>
public enum ShotderbyGoalType
{
	GoalType_Clean,
	GoalType_Normal,
	GoalType_Bank,
	GoalType_Miss,
	GoalType_Oops,
}
