using UnityEngine;

/// <summary>
/// Shot derby packet: a player state change.
/// </summary>
public class NetworkProtocol_ChangeState {

	PlayerState_ShotDerby wantedState;

	public NetworkProtocol_ChangeState(PlayerState_ShotDerby wantedState)
	{
		this.wantedState = wantedState;
	}

	public void send()
	{
		// Sent as its number; ReceivePacket_ChangeState maps it back.
		Account_Manager.instance.SendPacket(NetworkHandler_Shotderby.MakePacket(NetworkHandler_Shotderby.PacketType.PacketType_ChangeState, (int)wantedState));
	}
}
