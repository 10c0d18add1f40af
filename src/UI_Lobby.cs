using UnityEngine;

/// <summary>
/// The lobby screen. It registers itself with SceneControl (UI_Lobby_Obj) and its buttons open the
/// single match team select, My Team, the missions and the shot derby; those screens come back here.
/// </summary>
public class UI_Lobby : MonoBehaviour {

	public GameObject root_SingleTeamSelect;
	public GameObject root_MyTeam;
	public GameObject root_Mission;
	public GameObject root_ShotDerby;

	public SceneControl _SceneControl;

	void Awake()
	{
		_SceneControl = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneControl>();
		_SceneControl.UI_Lobby_Obj = this.gameObject;
		// Reloaded by the result's My Team: My Team shows, not the single match's team select.
		if(InPlayManager.isMyteam)
		{
			_SceneControl.current_GameMode = StateDictionary.GameModeState.NONE;
			Open(root_MyTeam);
		}
	}

	/// <summary>
	/// A single match against the computer: the team select opens (it hides the lobby itself).
	/// </summary>
	public void ButtonDelegate_Single()
	{
		_SceneControl.current_GameMode = StateDictionary.GameModeState.SINGLE;
		InPlayManager.Instance.gameMode = StateDictionary.GameModeState.SINGLE;
		root_SingleTeamSelect.SetActive(true);
	}

	public void ButtonDelegate_MyTeam()
	{
		Open(root_MyTeam);
	}

	// The missions show over the lobby: their Back only closes them.
	public void ButtonDelegate_Mission()
	{
		root_Mission.SetActive(true);
	}

	public void ButtonDelegate_ShotDerby()
	{
		Open(root_ShotDerby);
	}

	void Open(GameObject root)
	{
		gameObject.SetActive(false);
		root.SetActive(true);
	}
}
