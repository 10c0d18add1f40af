/*
 * Registers this scene's kill list and title logo with the tagged SceneControl while enabled, then
 * asks it to load the main menu.
 */
using UnityEngine;

public class UI_TitleLogo_KillList : MonoBehaviour 
{
	public SceneControl _SceneControl;

	public GameObject UI_TitleLogoMain;
	public GameObject _Kill_List; 

	void Awake()
	{
	}

	void OnEnable()
	{
		_SceneControl = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneControl>();

		if(_Kill_List != null)
		{
			_SceneControl.Scn_TitleLogo_Kill_List = _Kill_List;
		}

		if(UI_TitleLogoMain != null)
		{
			_SceneControl.UI_TitleLogoMain = UI_TitleLogoMain;
		}
	}

	void OnDisable()
	{
		_SceneControl.Scn_TitleLogo_Kill_List = null;
	}

	void Start () 
	{
		// Start runs after OnEnable, so _SceneControl is already found here.
		_SceneControl.loadingScene("_Menu_Only_FirstMain");
	}
}
