using UnityEngine;

/// <summary>
/// The lobby screen.
/// </summary>
public class UI_Lobby : MonoBehaviour {

	public GameObject root_SingleTeamSelect;
}
