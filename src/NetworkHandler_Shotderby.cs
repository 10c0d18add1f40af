using UnityEngine;
using System.Text;
using System.Globalization;

/// <summary>
/// The shot derby match's packet handler; present while a multi mode match is on.
/// A packet is text: its type number, then its values, separated by tabs.
/// </summary>
public class NetworkHandler_Shotderby {

	public enum PacketType
	{
		PacketType_MatchInfo,
		PacketType_StartButton,
		PacketType_Shoot,
		PacketType_Move,
		PacketType_ChangeState,
		PacketType_SimpleAction,
	}

	public static byte[] MakePacket(PacketType type, params object[] values)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append((int)type);
		for (int i = 0; i < values.Length; i++)
		{
			sb.Append('\t');
			sb.Append(System.Convert.ToString(values[i], CultureInfo.InvariantCulture));
		}
		return Encoding.UTF8.GetBytes(sb.ToString());
	}

	/// <summary>
	/// Hands a packet from the other player to the waiting room or the round.
	/// </summary>
	public void ReceivePacket(byte[] data)
	{
		string[] v = Encoding.UTF8.GetString(data).Split('\t');

		switch ((PacketType)int.Parse(v[0]))
		{
		case PacketType.PacketType_MatchInfo:
			// The guest plays on the host's court.
			if (Account_Manager.instance.bIsGuest == true)
			{
				Account_Manager.instance.shootDerbyCourtNum_Multi = int.Parse(v[2]);
			}
			if (UI_WaitingRoom.instance != null)
			{
				UI_WaitingRoom.instance.ReceivePacket_MatchInfo(v[1]);
			}
			break;

		case PacketType.PacketType_StartButton:
			if (UI_WaitingRoom.instance != null)
			{
				UI_WaitingRoom.instance.ReceivePacket_StartButton();
			}
			break;

		case PacketType.PacketType_Shoot:
			if (GameLogic_Shotderby.instance != null)
			{
				Vector3 goalPos = new Vector3(ParseFloat(v[1]), ParseFloat(v[2]), ParseFloat(v[3]));
				Vector3 shootPos = new Vector3(ParseFloat(v[4]), ParseFloat(v[5]), ParseFloat(v[6]));
				GameLogic_Shotderby.instance.ReceivePacket_Shoot(goalPos, shootPos, bool.Parse(v[7]), int.Parse(v[8]), bool.Parse(v[9]));
			}
			break;

		case PacketType.PacketType_Move:
			if (GameLogic_Shotderby.instance != null)
			{
				GameLogic_Shotderby.instance.ReceivePacket_Move(int.Parse(v[1]));
			}
			break;

		case PacketType.PacketType_ChangeState:
			if (GameLogic_Shotderby.instance != null)
			{
				GameLogic_Shotderby.instance.ReceivePacket_ChangeState(int.Parse(v[1]));
			}
			break;

		case PacketType.PacketType_SimpleAction:
			ReceivePacket_SimpleAction((SimpleAction)int.Parse(v[1]));
			break;
		}
	}

	void ReceivePacket_SimpleAction(SimpleAction actionType)
	{
		if (actionType == SimpleAction.SimpleAction_StartSync)
		{
			// Co_StartSync waits for this.
			Account_Manager.instance.isReceivedStartSync = true;
		}
		else if (actionType == SimpleAction.SimpleAction_ShotDerbyEnd)
		{
			Account_Manager.instance.isShotDerbyEnded = true;

			// The other timer ran out first: this round ends now too, and its timer is stopped so it
			// cannot finish a second time.
			GameLogic_Shotderby logic = GameLogic_Shotderby.instance;
			if (logic != null && logic.isDisplyed_MultiResult == false)
			{
				logic.StopAllCoroutines();
				Account_Manager.instance.isReceivedStartSync = false;
				Account_Manager.instance.isReMatchShotDerby = false;
				logic.remote_Finish_MultiMode();
			}
		}
	}

	static float ParseFloat(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
}
