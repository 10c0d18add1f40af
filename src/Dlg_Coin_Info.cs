/*
 * Coin panel that, on each enable, finds the scene controller by its "SceneManager" tag, caches
 * its popup manager, shows the account's coins with digit grouping and clears the three location
 * flags. The more-coin button opens the reward-ad popup and hides one open retry popup, checking
 * the pause version first.
 */
using UnityEngine;

public class Dlg_Coin_Info : MonoBehaviour
{
    public SceneControl _SceneControl;
    public PopupManager _PopupManager;

    public UILabel Label_Current_Coin;

    public GameObject OBJ_Button_More_Coin;

    public bool Is_In_Menu = false;
    public bool Is_In_Pause_Game = false;
    public bool Is_In_Result = false;

	void Awake ()
    {
	
	}
    void OnEnable()
    {
        _SceneControl = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneControl>();
        _PopupManager = _SceneControl.popup_manager;

        // "{0:n0}" groups digits with no decimals, so 12345 shows as "12,345" under a culture
        // using commas.
        Label_Current_Coin.text = string.Format("{0:n0}", Account_Manager.instance.gameData.Insert_Coin);

        Is_In_Menu = false;
        Is_In_Pause_Game = false;
        Is_In_Result = false;
    }

    public void Update_CoinLabel()
    {
        Label_Current_Coin.text = string.Format("{0:n0}", Account_Manager.instance.gameData.Insert_Coin);
    }

    public void Button_More_Coin()
    {
        _PopupManager._popup_Reward_Ad.SetActive(true);

        if(_PopupManager._popup_Retry_Stage_Pause.activeInHierarchy)
        {
            _PopupManager._popup_Retry_Stage_Pause.SetActive(false);
        }
        else if( _PopupManager._popup_Retry_Stage.activeInHierarchy )
        {
            _PopupManager._popup_Retry_Stage.SetActive(false);
        }
    }
}
