/*
 * Handles the main menu buttons through a SceneControl found by the "SceneManager" tag. Enabling
 * the menu registers its game object with that controller, and disabling clears the registration.
 * Each button shows a popup from the controller's popup manager or asks the controller to load the
 * tutorial scene.
 */
using UnityEngine;

public class UI_FirstMain : MonoBehaviour {

	public SceneControl _SceneControl;

	public GameObject _Blocking_Panel;

	// Use this for initialization
	private void Awake () {
		
	}
	
	private void OnEnable() {
		// The lookup runs on every enable rather than once, so the reference and registration are
		// refreshed each time the menu is shown.
		_SceneControl = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneControl>();

		_SceneControl.UI_First_Main_Obj = this.gameObject;
	}
	
	private void OnDisable()
	{
		// Relies on OnEnable having already assigned _SceneControl.
		_SceneControl.UI_First_Main_Obj = null;
	}


	// Use this for initialization
	private void Start () {
		
	}

	// Update is called once per frame
	private void Update () {
	
	}
	
	public void Button_MainMenu_Options() {
		if(_SceneControl != null)
		{
			_SceneControl.popup_manager._popup_Setting.SetActive(true);
		}
	}

	public void Button_MainMenu_Ranking() {
		if(_SceneControl != null)
		{
			_SceneControl.popup_manager._popup_Normal_Type_1.SetActive(true);
			// The Ranking, My Team and Achievement buttons share this one popup, and setting the
			// text after activation replaces whatever message it last showed.
			_SceneControl.popup_manager._popup_Normal_Type_1.GetComponent<Popup_Normal>().PopupMsg.text = "COMMING SOON";
		}
	}

	public void Button_MainMenu_Tutorial() {
		if(_SceneControl != null)
		{
			// The string must match a scene name that the controller's loading method can load.
			_SceneControl.loading_Replace_Scene("_Game_Scn_Tutorial");
		}
	}

	public void Button_MainMenu_MyTeam() {
		if(_SceneControl != null)
		{
			_SceneControl.popup_manager._popup_Normal_Type_1.SetActive(true);
			_SceneControl.popup_manager._popup_Normal_Type_1.GetComponent<Popup_Normal>().PopupMsg.text = "COMMING SOON";
		}
	}
	
	public void Button_MainMenu_Achivement() {
		if(_SceneControl != null)
		{
			_SceneControl.popup_manager._popup_Normal_Type_1.SetActive(true);
			_SceneControl.popup_manager._popup_Normal_Type_1.GetComponent<Popup_Normal>().PopupMsg.text = "COMMING SOON";
		}
	}
}
