using UnityEngine;

/// <summary>
/// A game pad event (move, A, B, C press/release, D press/release), sent through UI_GameEvent.
/// </summary>
public enum UIEventEnum_Action
{
	UIGameEvent_Move,
	UIGameEvent_Abutton,
	UIGameEvent_Bbutton,
	UIGameEvent_CbuttonPress,
	UIGameEvent_CbuttonRelese,
	UIGameEvent_DbuttonPress,
	UIGameEvent_DbuttonRelese,
}
