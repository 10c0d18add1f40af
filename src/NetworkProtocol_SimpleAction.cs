using UnityEngine;

/// <summary>
/// Shot derby packet: an action with no data.
/// </summary>
public class NetworkProtocol_SimpleAction {

	public NetworkProtocol_SimpleAction(SimpleAction actionType)
	{
	}

	public void send()
	{
	}
}
