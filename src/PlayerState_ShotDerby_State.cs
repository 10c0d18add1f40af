using UnityEngine;

/// <summary>
/// The state a shot derby player is in (Player_ShotDerby.currentState).
/// </summary>
public class PlayerState_ShotDerby_State {

	public PlayerState_ShotDerby stateType;
}
