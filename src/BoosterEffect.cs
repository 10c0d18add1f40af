using UnityEngine;

/// <summary>
/// The booster's afterimages of a player, on while enabled.
/// </summary>
public class BoosterEffect : MonoBehaviour {
}
