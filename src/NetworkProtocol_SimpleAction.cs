using UnityEngine;

/// <summary>
/// Shot derby packet: an action with no data.
/// </summary>
public class NetworkProtocol_SimpleAction {

	SimpleAction actionType;

	public NetworkProtocol_SimpleAction(SimpleAction actionType)
	{
		this.actionType = actionType;
	}

	public void send()
	{
		Account_Manager.instance.SendPacket(NetworkHandler_Shotderby.MakePacket(NetworkHandler_Shotderby.PacketType.PacketType_SimpleAction, (int)actionType));
	}
}
