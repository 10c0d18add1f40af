/*
 * Colour options for a character model, numbered from None at zero.
 */
using UnityEngine;

public enum CharacterModelColor
{
	ModelColor_None   = 0,
	ModelColor_Red    = 1,
	ModelColor_Blue   = 2,
	ModelColor_Green  = 3,
	ModelColor_Orange = 4,
	ModelColor_Purple = 5,
	ModelColor_Black  = 6,
}
