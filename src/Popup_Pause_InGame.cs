/*
 * Pause menu that hands resume and lobby to the in-game UI and opens the exit confirmation. It
 * restarts the single-player stage in one of two ways: through a coin prompt when the selected
 * team needs coins to continue, or by unloading and reloading the scenes directly. OnEnable looks
 * up the scene controller by tag and caches its popup manager, which the buttons rely on.
 */
using UnityEngine;


public class Popup_Pause_InGame : MonoBehaviour {
		

		public UILabel PopupMsg;
	
		public SceneControl _SceneControl;
		private PopupManager _PopupManager;
	
		void Awake () {
	
		}
	
		
		void OnEnable() {
			_SceneControl = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneControl>();
			_PopupManager = _SceneControl.popup_manager;
		}
		
		
		void OnDisable() {
		
		}
		
		
		public void Button_Resume () {
			
				if(_SceneControl != null && _SceneControl.UI_InGame_Root_Obj != null) {	
					
					_SceneControl.UI_InGame_Root_Obj.GetComponent<UI_InGame>().ButtonDelegate_PauseResume();
				}
		
		}
	
		
		public void Button_Restart () {
			
				int selected_idx = Account_Manager.instance.gameData.Latest_Selected_Idx;
				

			
				//계속 하기 비용이 필요할때
				if(Account_Manager.instance.gameData.Data_SingleMode_Team_List[selected_idx].IsNeedCoin_ToContinue == true) {
						
						// The pause popup hides itself and the retry and coin dialogs take over,
						// with the coin dialog flagged as opened from pause.
						gameObject.SetActive(false);
						
					
						if(_PopupManager != null) {		
							_PopupManager._popup_Retry_Stage_Pause.SetActive(true);
							_PopupManager._Dlg_Coin_Info.SetActive(true);
							_SceneControl.popup_manager._Dlg_Coin_Info.GetComponent<Dlg_Coin_Info>().Is_In_Pause_Game = true;	
						}
				
				}
				else {
				//아무런 비용이 필요없을때
					
						Time.timeScale = 1;
				
						gameObject.SetActive(false);
						if(_PopupManager._popup_Retry_Stage_Pause.activeInHierarchy)
							_PopupManager._popup_Retry_Stage_Pause.SetActive(false);	
						
						if(_PopupManager._Dlg_Coin_Info.activeInHierarchy)
							_PopupManager._Dlg_Coin_Info.SetActive(false);	
					
						if(_SceneControl.kill_ball_obj != null)
							Destroy(_SceneControl.kill_ball_obj);
						// Stage scenes are named by appending the stage number, so stage 3 unloads
						// "_Stage_003"; the controller is then left in single mode with a
						// single-restart reload state.
						Application.UnloadLevel("_Stage_00"+InPlayManager.Instance._stage_num);
						_SceneControl.loadingScene_Unload_MySelf("_Game_Scn_GameMain");
						_SceneControl.current_GameMode = StateDictionary.GameModeState.SINGLE;
						_SceneControl.Reload_GameMode = StateDictionary.ReloadModeState.SINGLE_RESTART;
				}
				
		
		}
	
		
		public void Button_Lobby () {
			
				gameObject.SetActive(false);
				if(_SceneControl != null && _SceneControl.UI_InGame_Root_Obj != null) {
						
					_SceneControl.UI_InGame_Root_Obj.GetComponent<UI_InGame>().ButtonDelegate_PauseLobby();
				}
		}
	
		
		public void Button_Exit () {
	
				if(_PopupManager != null)
				{
					_PopupManager._popup_Confirm_Exit.SetActive(true);
					gameObject.SetActive(false);
				}
	
		}
		
}
