/*
 * State of a turn-based match: unknown, open, ended or still matching.
 */
using UnityEngine;

public enum GK_TurnBasedMatchStatus
{
	Unknown,
	Open,
	Ended,
	Matching
}
