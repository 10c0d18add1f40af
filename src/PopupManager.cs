/*
 * Handles button callbacks for the game's popups, toggling their GameObjects and applying coin
 * costs and rewards through Account_Manager. On enable it finds the SceneControl tagged
 * SceneManager and registers itself there as popup_manager, so scene code can reach the popups.
 * Retrying a lost single-player stage costs 100 coins; with fewer coins the continue-by-ad popup
 * opens, and its Ad_Reward_Ctrl.Is_From_Pause flag decides whether cancelling returns to the
 * normal or the pause retry popup. Every LateUpdate polls Escape to close the first open popup in
 * a fixed order or to pause live play. An interstitial ad can also be requested and shown through
 * Google Mobile Ads.
 */
using UnityEngine;
using System;

public class PopupManager : MonoBehaviour {

    public SceneControl _SceneControl;
    public GameObject _popup_Normal_Type_1;
    public GameObject _popup_Pause_InMenu;
    public GameObject _popup_Reward_Ad;  //보상형 광고
    public GameObject _popup_Reward_Ad_For_Continue;   //광고보고 Continue 하기
    public GameObject _popup_Setting;
    public GameObject _popup_Log_In;
    public GameObject _popup_Log_Off;
    public GameObject _popup_Pause_InGame;
    public GameObject _popup_Stage_Clear;      //싱글 스테이지 클리어시 보상팝업 꺼내기
    public GameObject _popup_Retry_Stage;      //싱글 스테이지 패배시 액션
    public GameObject _popup_Retry_Stage_Pause;      //싱글 스테이지 Level일 떄 Pause창에서 팅기는 액션
    public GameObject _popup_Not_Enough_Money;
    public GameObject _Dlg_Coin_Info;
    public GameObject _popup_Confirm_Exit; // 게임 종료 확인
    public GameObject _popup_Overwrite_Warning;

    /// <summary>
    /// Null until Request_Interstitial creates it; each request replaces it with a new ad object.
    /// </summary>
    private GoogleMobileAds.Api.InterstitialAd interstitial;

	void Awake ()
	{

	}

	void Start () 
	{

	}
    /// <summary>
    /// Runs on every enable, so the SceneControl reference and its back-reference are refreshed
    /// each time this object is turned on.
    /// </summary>
    void OnEnable() 
    {
        _SceneControl = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneControl>();
        _SceneControl.popup_manager = this;
    }

    public void Button_Root_Coin_More()
    {
        _popup_Reward_Ad.SetActive(true);
    }

    /// <summary>
    /// Grants a flat 500 coins and saves before closing the reward popup.
    /// </summary>
    public void Button_popup_Stage_Clear_OK()
    {
        Account_Manager.instance.gameData.Insert_Coin += 500;

        Account_Manager.instance.SaveGameData(null);

        _popup_Stage_Clear.SetActive(false);
    }

    /// <summary>
    /// Retry from the pause menu. Example: with 150 coins the stage restarts and 50 coins remain;
    /// with 90 coins the continue-by-ad popup opens instead and nothing is spent.
    /// </summary>
    public void Button_popup_Retry_Stage_Pause_OK()
    {
        int curSelectMapIdx = Account_Manager.instance.gameData.Latest_Selected_Idx;
        // Same as Insert_Coin >= 100.
        if (Account_Manager.instance.gameData.Insert_Coin > 100 || Account_Manager.instance.gameData.Insert_Coin == 100)
        {
            // The pause path holds time at 0 (see Button_popup_Retry_Stage_Pause_Cancel), so time
            // is restored before the stage reloads.
            Time.timeScale = 1.0f;

            Account_Manager.instance.gameData.Insert_Coin -= 100;
            // Clears the coin flag on the entry at Latest_Selected_Idx; the save below then stores
            // the spend and the flag together.
            Account_Manager.instance.gameData.Data_SingleMode_Team_List[curSelectMapIdx].IsNeedCoin_ToContinue = false;

            Account_Manager.instance.SaveGameData(null);    //저장해 둠.

            if (_popup_Retry_Stage_Pause.activeInHierarchy)
            {
                _popup_Retry_Stage_Pause.SetActive(false);
            }

            if (_Dlg_Coin_Info.activeInHierarchy)
            {
                _Dlg_Coin_Info.SetActive(false);
            }

            if (_SceneControl != null && _SceneControl.kill_ball_obj != null)
            {
                GameObject.Destroy(_SceneControl.kill_ball_obj);
            }

            // The stage scene name is built as _Stage_00 plus the stage number, so stage 3 gives
            // _Stage_003.
            Application.UnloadLevel("_Stage_00" + InPlayManager.Instance._stage_num);

            _SceneControl.loadingScene_Unload_MySelf("_Game_Scn_GameMain");
            // Marks the reload for SceneControl as a single-mode restart.
            _SceneControl.current_GameMode = StateDictionary.GameModeState.SINGLE;
            _SceneControl.Reload_GameMode = StateDictionary.ReloadModeState.SINGLE_RESTART;
        }
        else
        {
            _popup_Retry_Stage_Pause.SetActive(false);
            _popup_Reward_Ad_For_Continue.SetActive(true);
            // Marks the request as coming from pause; the cancel and close handlers read this flag
            // to reopen the pause retry popup rather than the normal one.
            _popup_Reward_Ad_For_Continue.GetComponent<Ad_Reward_Ctrl>().Is_From_Pause = true;
        }
    }

    /// <summary>
    /// Goes back from the pause retry popup to the in-game pause and keeps time frozen at 0.
    /// </summary>
    public void Button_popup_Retry_Stage_Pause_Cancel()
    {
        if (_popup_Retry_Stage_Pause.activeInHierarchy)
        {
            _popup_Retry_Stage_Pause.SetActive(false);
        }

        Time.timeScale = 0.0f;

        _popup_Pause_InGame.SetActive(true);

        if (_Dlg_Coin_Info.activeInHierarchy)
        {
            _Dlg_Coin_Info.SetActive(false);
        }
    }

    /// <summary>
    /// Uses the same coin rule and reload steps as the pause variant, but does not touch
    /// Time.timeScale.
    /// </summary>
    public void Button_popup_Retry_Stage_OK()
    {
        int curSelectMapIdx = Account_Manager.instance.gameData.Latest_Selected_Idx;
        if (Account_Manager.instance.gameData.Insert_Coin > 100 || Account_Manager.instance.gameData.Insert_Coin == 100)
        {
            Account_Manager.instance.gameData.Insert_Coin -= 100;
            Account_Manager.instance.gameData.Data_SingleMode_Team_List[curSelectMapIdx].IsNeedCoin_ToContinue = false;

            Account_Manager.instance.SaveGameData(null);    //저장해 둠.

            if (_popup_Retry_Stage.activeInHierarchy)
            {
                _popup_Retry_Stage.SetActive(false);
            }

            if (_Dlg_Coin_Info.activeInHierarchy)
            {
                _Dlg_Coin_Info.SetActive(false);
            }

            if (_SceneControl != null && _SceneControl.kill_ball_obj != null)
            {
                GameObject.Destroy(_SceneControl.kill_ball_obj);
            }

            Application.UnloadLevel("_Stage_00" + InPlayManager.Instance._stage_num);

            _SceneControl.loadingScene_Unload_MySelf("_Game_Scn_GameMain");
            _SceneControl.current_GameMode = StateDictionary.GameModeState.SINGLE;
            _SceneControl.Reload_GameMode = StateDictionary.ReloadModeState.SINGLE_RESTART;
        }
        else
        {
            // Is_From_Pause is false here: the continue popup's OnDisable cleared it when it last
            // closed, so its cancel reopens this retry popup.
            _popup_Retry_Stage.SetActive(false);
            _popup_Reward_Ad_For_Continue.SetActive(true);
        }
    }

    public void Button_popup_Retry_Stage_Cancel()
    {
        if (_popup_Retry_Stage.activeInHierarchy)
        {
            _popup_Retry_Stage.SetActive(false);
        }

        if (_Dlg_Coin_Info.activeInHierarchy)
        {
            _Dlg_Coin_Info.SetActive(false);
        }
    }

    /// <summary>
    /// The dialog's label is refreshed only while the dialog is shown; UI_Account's label is always
    /// refreshed.
    /// </summary>
    public void Dlg_Coin_Info_Update_CoinLabel()
    {
        if (_Dlg_Coin_Info.activeInHierarchy)
        {
            _Dlg_Coin_Info.gameObject.GetComponent<Dlg_Coin_Info>().Update_CoinLabel();
        }

        UI_Account.instance.Update_CoinLabel();
    }

    public void Dlg_Coin_Info_Button_More_Coin()
    {
        if (_Dlg_Coin_Info.activeInHierarchy)
        {
            _Dlg_Coin_Info.gameObject.GetComponent<Dlg_Coin_Info>().Button_More_Coin();
        }
    }

    /// <summary>
    /// Acts only while the reward popup is shown; IsCheck_TimeOut is set before the reward request
    /// is made.
    /// </summary>
    public void Button_popup_Reward_Ad_OK()
    {
        if (_popup_Reward_Ad.activeInHierarchy)
        {
            _popup_Reward_Ad.GetComponent<Ad_Reward_Ctrl>().IsCheck_TimeOut = true;
            _popup_Reward_Ad.GetComponent<Ad_Reward_Ctrl>().Button_Request_Reward();
        }

    }

    public void Button_popup_Reward_Ad_Cancel()
    {
        if (_popup_Reward_Ad.activeInHierarchy)
        {
            _popup_Reward_Ad.SetActive(false);
        }

        // When UI_Account's coin label is not active and enabled, the coin dialog is opened after
        // the ad popup closes.
        if (!UI_Account.instance.label_Coin.isActiveAndEnabled)
        {
            _Dlg_Coin_Info.SetActive(true);
        }
    }

    // 게임종료 확인 OK
    public void Button_popup_Confirm_Exit_OK()
    {
        // The local save runs before Application.Quit so the data is written first.
        Account_Manager.instance.SaveGameData_Local_Only(null);
        Application.Quit();
    }

    // 게임종료 확인 취소
    public void Button_popup_Confirm_Exit_Cancel()
    {
        Time.timeScale = 1.0f;
        // Play goes on, so the pause that opened this popup is over.
        InPlayManager.Instance.isShowingPausePopUp = false;
        _popup_Confirm_Exit.SetActive(false);
    }

    public void Button_popup_Reward_Ad_For_Continue_OK()
    {
        if (_popup_Reward_Ad_For_Continue.activeInHierarchy)
        {
            _popup_Reward_Ad_For_Continue.GetComponent<Ad_Reward_Ctrl>().IsCheck_TimeOut = true;
            _popup_Reward_Ad_For_Continue.GetComponent<Ad_Reward_Ctrl>().Button_Request_Reward();
        }
    }

    public void Button_popup_Reward_Ad_For_Continue_Cancel()
    {
        if (!UI_Account.instance.label_Coin.isActiveAndEnabled)
        {
            _Dlg_Coin_Info.SetActive(true);
        }

        // Is_From_Pause is read while the continue popup is still active, because deactivating the
        // popup clears it. That is why the retry popup reopens first and the continue popup closes
        // last.
        if (_popup_Reward_Ad_For_Continue.activeInHierarchy)
        {
            if (_popup_Reward_Ad_For_Continue.GetComponent<Ad_Reward_Ctrl>().Is_From_Pause)
            {
                _popup_Retry_Stage_Pause.SetActive(true);
            }
            else
            {
                _popup_Retry_Stage.SetActive(true);
            }
        }

        if (_popup_Reward_Ad_For_Continue.activeInHierarchy)
        {
            _popup_Reward_Ad_For_Continue.SetActive(false);
        }
    }
    
    //테스트용
    public void Test_Reward_Open_Button()
    {
        // Each active reward popup grants 400 coins, so if both are active one press adds 800.
        if (_popup_Reward_Ad_For_Continue.activeInHierarchy)
        {
            Account_Manager.instance.gameData.Insert_Coin += 400;
            Account_Manager.instance.SaveGameData(null);    //저장해 둠.

            if (_Dlg_Coin_Info.activeInHierarchy)
            {
                // Dlg_Coin_Info_Update_CoinLabel also refreshes UI_Account's label, so both
                // branches update it.
                Dlg_Coin_Info_Update_CoinLabel();
            }
            else
            {
                UI_Account.instance.Update_CoinLabel();
            }
        }
        if (_popup_Reward_Ad.activeInHierarchy)
        {
            Account_Manager.instance.gameData.Insert_Coin += 400;
            Account_Manager.instance.SaveGameData(null);    //저장해 둠.

            if (_Dlg_Coin_Info.activeInHierarchy)
            {
                Dlg_Coin_Info_Update_CoinLabel();
            }
            else
            {
                UI_Account.instance.Update_CoinLabel();
            }
        }
    }
    public void Test_Reward_Video_Start_Button()
    {
    }
    public void Test_Reward_Close_Button()
    {
        if (_popup_Reward_Ad_For_Continue.activeInHierarchy)
        {
            // Chooses which popup to reopen from the controller flags. With neither flag set, the
            // normal retry popup reopens; with Is_From_Pause, the pause one reopens; with
            // Is_More_Coin alone, nothing reopens.
            if (!_popup_Reward_Ad_For_Continue.GetComponent<Ad_Reward_Ctrl>().Is_More_Coin && !_popup_Reward_Ad_For_Continue.GetComponent<Ad_Reward_Ctrl>().Is_From_Pause)
            {
                _popup_Retry_Stage.SetActive(true);
            }
            else if (_popup_Reward_Ad_For_Continue.GetComponent<Ad_Reward_Ctrl>().Is_From_Pause)
            {
                _popup_Retry_Stage_Pause.SetActive(true);
            }
            _popup_Reward_Ad_For_Continue.SetActive(false);
        }
        if (_popup_Reward_Ad.activeInHierarchy)
        {
            if (!_popup_Reward_Ad.GetComponent<Ad_Reward_Ctrl>().Is_More_Coin && !_popup_Reward_Ad.GetComponent<Ad_Reward_Ctrl>().Is_From_Pause)
            {
                _popup_Retry_Stage.SetActive(true);
            }
            else if (_popup_Reward_Ad.GetComponent<Ad_Reward_Ctrl>().Is_From_Pause)
            {
                _popup_Retry_Stage_Pause.SetActive(true);
            }
            _popup_Reward_Ad.SetActive(false);
        }
    }

    public void Button_popup_Log_In_Login()
    {
        _popup_Log_In.SetActive(false);
    }
    public void Button_popup_Log_In_Later()
    {
        _popup_Log_In.SetActive(false);
    }


    public void Button_popup_Log_Off_LogOff()
    {
        _popup_Log_Off.SetActive(false);
    }

    public void Button_popup_Log_Off_Cancel()
    {
        _popup_Log_Off.SetActive(false);
    }


    public void Button_popup_Overwrite_Warning_LogIn()
    {
        _popup_Overwrite_Warning.SetActive(false);
    }
    public void Button_popup_Overwrite_Warning_cancel( )
    {
        _popup_Overwrite_Warning.SetActive(false);
    }


    #region 구글 Admob 팝업광고
    /// <summary>
    /// Builds an ad request with the single keyword game.
    /// </summary>
    GoogleMobileAds.Api.AdRequest createAdRequest()
    {
        return new GoogleMobileAds.Api.AdRequest.Builder()
                .AddKeyword("game")
                .Build();
    }

    /// <summary>
    /// Popup Ad
    /// </summary>
    public void Request_Interstitial()
    {
        string idStr = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
        // Each call builds a new ad and attaches the handlers below before LoadAd, so the load
        // events reach them.
        interstitial = new GoogleMobileAds.Api.InterstitialAd(idStr);

        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        // Called when an ad is shown.
        interstitial.OnAdOpening += HandleInterstitialOpened;
        // Called when the ad is closed.
        interstitial.OnAdClosed += HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        interstitial.LoadAd(createAdRequest());
    }

    public void Show_Interstitial()
    {
        // Shows the ad only after loading has finished; if it is not loaded, nothing happens and
        // no new load starts.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
        }
    }

	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
	}

    public void HandleInterstitialFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
    {
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
    }
    #endregion

    /// <summary>
    /// Polls the back key once per frame after all Update calls. GetKeyDown is true only on the
    /// frame of the press, so one press handles one popup.
    /// </summary>
    public void LateUpdate()
    {
        OnBackPressed();
    }

    /// <summary>
    /// When the app is paused during live play with no result screen showing, it opens the in-game
    /// pause. Outside a match UI_InGame_Root_Obj is null, as the back key handler also checks.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        // 인게임 상황일 때
        if (_SceneControl.UI_InGame_Root_Obj != null &&
            _SceneControl.UI_InGame_Root_Obj.activeInHierarchy == true
            && _popup_Pause_InGame.activeInHierarchy == false)
        {
            // Pauses only during PLAY and only while the result panel is hidden, using the same
            // UI_InGame pause handler as the pause button.
            if (InPlayManager.Instance != null && InPlayManager.Instance.playState == StateDictionary.PlayState.PLAY
                && _SceneControl.UI_InGame_Root_Obj.GetComponent<UI_InGame>().root_Result.activeInHierarchy == false)
            {
                _SceneControl.UI_InGame_Root_Obj.GetComponent<UI_InGame>().ButtonDelegate_Pause();
            }

            return;
        }
    }

    /// <summary>
    /// Handles Escape in priority order: normal, reward ad, settings, log-in, log-off, then in-game
    /// pause. The first open popup is closed and the rest wait for later presses; for example, with
    /// settings and log-in both open, the first press closes settings and the second closes log-in.
    /// Popups outside this list are not closed here.
    /// </summary>
    void OnBackPressed()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (_popup_Normal_Type_1.activeInHierarchy == true)
            {
                _popup_Normal_Type_1.SetActive(false);
                return;
            }

            if (_popup_Reward_Ad.activeInHierarchy == true)
            {
                _popup_Reward_Ad.SetActive(false);
                return;
            }

            if (_popup_Setting.activeInHierarchy == true)
            {
                _popup_Setting.SetActive(false);
                return;
            }

            if (_popup_Log_In.activeInHierarchy == true)
            {
                _popup_Log_In.SetActive(false);
                return;
            }

            if (_popup_Log_Off.activeInHierarchy == true)
            {
                _popup_Log_Off.SetActive(false);
                return;
            }

            if (_popup_Pause_InGame.activeInHierarchy == true)
            {
                // The in-game pause is dismissed through Popup_Pause_InGame.Button_Resume rather
                // than SetActive, so its resume handling runs.
                _popup_Pause_InGame.gameObject.GetComponent<Popup_Pause_InGame>().Button_Resume();
                return;
            }

            // 인게임 상황일 때
            if (_SceneControl.UI_InGame_Root_Obj != null &&
                _SceneControl.UI_InGame_Root_Obj.activeInHierarchy == true
                && _popup_Pause_InGame.activeInHierarchy == false)
            {
                // With no popup open during live play, Escape opens the pause under the same
                // conditions as OnApplicationPause.
                if (InPlayManager.Instance != null && InPlayManager.Instance.playState == StateDictionary.PlayState.PLAY
                    && _SceneControl.UI_InGame_Root_Obj.GetComponent<UI_InGame>().root_Result.activeInHierarchy == false)
                {
                    _SceneControl.UI_InGame_Root_Obj.GetComponent<UI_InGame>().ButtonDelegate_Pause();
                }

                return;
            }
        }
    }
}
