using UnityEngine;

/// <summary>
/// Shot derby packet: this player's alias and the chosen court.
/// </summary>
public class NetworkProtocol_MatchInfo {

	string alias;
	int court;

	public NetworkProtocol_MatchInfo(string alias, int court)
	{
		this.alias = alias;
		this.court = court;
	}

	public void send()
	{
		Account_Manager.instance.SendPacket(NetworkHandler_Shotderby.MakePacket(NetworkHandler_Shotderby.PacketType.PacketType_MatchInfo, alias, court));
	}
}
