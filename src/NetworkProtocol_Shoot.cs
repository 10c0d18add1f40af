/*
 * Holds one shot's two positions, fever flag, combo count and special flag, and sends them as a
 * Shoot packet whose values come in the order NetworkHandler_Shotderby.ReceivePacket reads them
 * back.
 */
using UnityEngine;

/// <summary>
/// Shot derby packet: a shot (goal and shoot positions, fever, combo, special).
/// </summary>
public class NetworkProtocol_Shoot {

	float goalPosX, goalPosY, goalPosZ;
	float shootPosX, shootPosY, shootPosZ;
	bool isFever;
	int comboCount;
	bool isSpecial;

	public NetworkProtocol_Shoot(float goalPosX, float goalPosY, float goalPosZ, float shootPosX, float shootPosY, float shootPosZ, bool isFever, int comboCount, bool isSpecial)
	{
		this.goalPosX = goalPosX;
		this.goalPosY = goalPosY;
		this.goalPosZ = goalPosZ;
		this.shootPosX = shootPosX;
		this.shootPosY = shootPosY;
		this.shootPosZ = shootPosZ;
		this.isFever = isFever;
		this.comboCount = comboCount;
		this.isSpecial = isSpecial;
	}

	public void send()
	{
		// Floats are written with the invariant culture and bools as True or False, which
		// ReceivePacket's float.Parse and bool.Parse read back.
		Account_Manager.instance.SendPacket(NetworkHandler_Shotderby.MakePacket(NetworkHandler_Shotderby.PacketType.PacketType_Shoot,
			goalPosX, goalPosY, goalPosZ, shootPosX, shootPosY, shootPosZ, isFever, comboCount, isSpecial));
	}
}
