using UnityEngine;

/// <summary>
/// Shot derby packet: a move to another shooting spot.
/// </summary>
public class NetworkProtocol_Move {

	int moveIndex;

	public NetworkProtocol_Move(int moveIndex)
	{
		this.moveIndex = moveIndex;
	}

	public void send()
	{
		Account_Manager.instance.SendPacket(NetworkHandler_Shotderby.MakePacket(NetworkHandler_Shotderby.PacketType.PacketType_Move, moveIndex));
	}
}
