/*
 * Settings popup with on/off sprite pairs for music and sound. OnEnable shows the pair matching
 * the saved flags, and each button flips its flag, swaps the sprites and saves the data locally.
 * Only the music toggle also stops or starts the lobby background music.
 */
using UnityEngine;

public class Popup_Setting : MonoBehaviour
{			
	
		public GameObject Spr_ON_Music;
		public GameObject Spr_OFF_Music;
		public GameObject Spr_ON_Sound;
		public GameObject Spr_OFF_Sound;
	
		
		void OnEnable () {
			
				if(Account_Manager.instance.gameData.Is_Music_ON) {
			
								Spr_ON_Music.SetActive(true);
								Spr_OFF_Music.SetActive(false);
				}
				else {
					Spr_ON_Music.SetActive(false);
					Spr_OFF_Music.SetActive(true);
				}
			
			
				if(Account_Manager.instance.gameData.Is_Sound_ON) {
			
								Spr_ON_Sound.SetActive(true);
								Spr_OFF_Sound.SetActive(false);
				}
				else {
							Spr_ON_Sound.SetActive(false);
							Spr_OFF_Sound.SetActive(true);
				}
			
		}


	
		/// <summary>
		/// Turning music back on always starts the lobby track, whichever scene is open.
		/// </summary>
		public void Button_Music_Click () {
			
					if(Account_Manager.instance.gameData.Is_Music_ON)
					{
						
							Account_Manager.instance.gameData.Is_Music_ON = false;
							
							Sound_Manager_Simple.Stop_BGM();
							
							Spr_ON_Music.SetActive(false);
							Spr_OFF_Music.SetActive(true);
					}
					else
					{
							Account_Manager.instance.gameData.Is_Music_ON = true;
							
							Sound_Manager_Simple.PlaySound_LobbyBGM();
							
							Spr_ON_Music.SetActive(true);
							Spr_OFF_Music.SetActive(false);
					}
					
					Account_Manager.instance.SaveGameData_Local_Only();
		}
	
		public void Button_Sound_Click () {
			
					// The sound flag is only stored and shown here; no sound call is made.
					if(Account_Manager.instance.gameData.Is_Sound_ON)
					{
							Account_Manager.instance.gameData.Is_Sound_ON = false;
							Spr_ON_Sound.SetActive(false);
							Spr_OFF_Sound.SetActive(true);
					}
					else
					{
							Account_Manager.instance.gameData.Is_Sound_ON = true;
							Spr_ON_Sound.SetActive(true);
							Spr_OFF_Sound.SetActive(false);
					}
				
					Account_Manager.instance.SaveGameData_Local_Only();
		}
		
		
		/// <summary>
		/// Closing only hides the popup; each toggle has already saved its flag.
		/// </summary>
		public void Button_Setting_Resume_Click () {
			
			gameObject.SetActive(false);
			
		}
	
}
