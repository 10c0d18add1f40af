using UnityEngine;

/// <summary>
/// Shot derby packet: the waiting room's start button was pressed.
/// </summary>
public class NetworkProtocol_StartButton {

	public NetworkProtocol_StartButton()
	{
	}

	public void send()
	{
		Account_Manager.instance.SendPacket(NetworkHandler_Shotderby.MakePacket(NetworkHandler_Shotderby.PacketType.PacketType_StartButton));
	}
}
