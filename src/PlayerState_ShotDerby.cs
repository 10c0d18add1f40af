using UnityEngine;

/// <summary>
/// A shot derby player's state. Sent over the network as its number, so the order is fixed.
/// </summary>
public enum PlayerState_ShotDerby
{
	ShotDerby_None,
	ShotDerby_Dribble,
	ShotDerby_Shoot,
	ShotDerby_Move,
	ShotDerby_Pass,
	ShotDerby_Result,
}
