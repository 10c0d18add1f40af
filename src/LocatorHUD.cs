using UnityEngine;

/// <summary>
/// The marker over the user-controlled player, on while enabled.
/// </summary>
public class LocatorHUD : MonoBehaviour {

	public GameObject marker;

	void OnEnable()
	{
		marker.SetActive(true);
	}

	void OnDisable()
	{
		marker.SetActive(false);
	}
}
