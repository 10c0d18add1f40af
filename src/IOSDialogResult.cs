/*
 * Answers a dialog can return, including rated, remind and declined.
 */
using UnityEngine;

public enum IOSDialogResult
{
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED
}
