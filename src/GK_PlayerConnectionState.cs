/*
 * Connection state of a player: unknown, connected or disconnected.
 */
using UnityEngine;

public enum GK_PlayerConnectionState
{
	Unknown,
	Connected,
	Disconnected
}
