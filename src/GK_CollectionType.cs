/*
 * Scope of a collection: the player's friends or everyone globally.
 */
using UnityEngine;

public enum GK_CollectionType
{
	FRIENDS,
	GLOBAL
}
