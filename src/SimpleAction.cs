using UnityEngine;

/// <summary>
/// A shot derby network action with no data. Sent as its number, so the order is fixed.
/// </summary>
public enum SimpleAction
{
	SimpleAction_StartSync,
	SimpleAction_ShotDerbyEnd,
}
