using UnityEngine;

/// <summary>
/// The shot derby match's packet handler; present while a multi mode match is on.
/// </summary>
public class NetworkHandler_Shotderby {
}
