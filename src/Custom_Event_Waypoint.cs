/*
 * Holds one UnityEvent that other code can add listeners to and invoke.
 */
using UnityEngine;

using UnityEngine.Events;

public class Custom_Event_Waypoint : MonoBehaviour {
	public UnityEvent check_Event = new UnityEvent();
}
