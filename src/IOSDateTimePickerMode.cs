/*
 * Picker modes numbered from 1: time, date, both, or countdown timer.
 */
using UnityEngine;

public enum IOSDateTimePickerMode
{
	Time = 1,
	Date = 2,
	DateAndTime = 3,
	CountdownTimer = 4
}
