/*
 * Delivery mode for match data: reliable is 0, unreliable is 1.
 */
using UnityEngine;

public enum GK_MatchSendDataMode
{
	RELIABLE = 0,
	UNRELIABLE = 1
}
