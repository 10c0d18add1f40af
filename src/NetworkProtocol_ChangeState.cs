using UnityEngine;

/// <summary>
/// Shot derby packet: a player state change.
/// </summary>
public class NetworkProtocol_ChangeState {

	public NetworkProtocol_ChangeState(PlayerState_ShotDerby wantedState)
	{
	}

	public void send()
	{
	}
}
