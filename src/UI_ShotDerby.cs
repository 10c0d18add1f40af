using UnityEngine;

/// <summary>
/// The shot derby screen with its court.
/// </summary>
public class UI_ShotDerby : MonoBehaviour {

	public GameObject root_Court;
}
