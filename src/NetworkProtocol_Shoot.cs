using UnityEngine;

/// <summary>
/// Shot derby packet: a shot (goal and shoot positions, fever, combo, special).
/// </summary>
public class NetworkProtocol_Shoot {

	public NetworkProtocol_Shoot(float goalPosX, float goalPosY, float goalPosZ, float shootPosX, float shootPosY, float shootPosZ, bool isFever, int comboCount, bool isSpecial)
	{
	}

	public void send()
	{
	}
}
