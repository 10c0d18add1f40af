/*
 * Possible answers or failures when a recipient is invited to a match.
 */
using UnityEngine;

public enum GK_InviteRecipientResponse
{
	Accepted,
	Declined,
	Failed,
	Incompatible,
	UnableToConnect,
	NoAnswer
}
