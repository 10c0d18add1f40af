/*
 * Where a participant stands in a turn-based match, from invited to done.
 */
using UnityEngine;

public enum GK_TurnBasedParticipantStatus
{
	Unknown,
	Invited,
	Declined,
	Matching,
	Active,
	Done
}
