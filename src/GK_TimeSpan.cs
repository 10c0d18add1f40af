/*
 * Time window to filter by: today, this week or all time.
 */
using UnityEngine;

public enum GK_TimeSpan
{
	TODAY,
	WEEK,
	ALL_TIME
}
