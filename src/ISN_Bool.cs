/*
 * Yes or no as an enum, with Yes as the zero value.
 */
using UnityEngine;

public enum ISN_Bool
{
	Yes,
	No
}
