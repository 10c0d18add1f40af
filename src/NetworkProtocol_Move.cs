using UnityEngine;

/// <summary>
/// Shot derby packet: a move to another shooting spot.
/// </summary>
public class NetworkProtocol_Move {

	public NetworkProtocol_Move(int moveIndex)
	{
	}

	public void send()
	{
	}
}
