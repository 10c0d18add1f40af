using UnityEngine;

/// <summary>
/// Shot derby packet: this player's alias and the chosen court.
/// </summary>
public class NetworkProtocol_MatchInfo {

	public NetworkProtocol_MatchInfo(string alias, int court)
	{
	}

	public void send()
	{
	}
}
