/*
 * Lists the daily mission kinds; each member's number is its position, counting from 0.
 */
using UnityEngine;

/// <summary>
/// A daily mission kind.
/// </summary>
public enum MissionType
{
	Single_Steal,
	Single_Block,
	Single_Dunk,
	Single_Fadeaway,
	Single_DoubleClutch,
	Single_Hookshoot,
	Career_Steal,
	Career_Block,
	Career_Dunk,
	Career_Fadeaway,
	Career_DoubleClutch,
	Career_Hookshoot,
	/// <summary>
	/// The shot derby kinds start here, at 12, after the six Single and six Career kinds.
	/// </summary>
	Shotderby_SinglePlay,
	Shotderby_SingleCleanshot,
	Shotderby_SingleBankshot,
	Shotderby_SingleFeverTime,
	Shotderby_MultiPlay,
	Shotderby_MultiWin,
	Shotderby_MultiCleanshot,
	Shotderby_MultiBankshot,
	Shotderby_MultiFeverTime,
}
