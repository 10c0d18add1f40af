using UnityEngine;

/// <summary>
/// A shot derby network action with no data.
/// </summary>
public enum SimpleAction
{
	SimpleAction_StartSync,
	SimpleAction_ShotDerbyEnd,
}
