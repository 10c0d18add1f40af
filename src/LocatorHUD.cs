using UnityEngine;

/// <summary>
/// The marker over the user-controlled player, on while enabled.
/// </summary>
public class LocatorHUD : MonoBehaviour {

	public GameObject marker;

	void OnEnable()
	{
		if (marker != null)
			marker.SetActive(true);
	}

	void OnDisable()
	{
		if (marker != null)
			marker.SetActive(false);
	}
}
