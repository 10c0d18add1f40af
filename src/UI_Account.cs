/*
 * Starts the lobby login flow and shows its result in the UI. On enable it reads the BeforeLogin
 * preference. If not yet logged in, after 0.3 seconds it tries Google Play when that preference is
 * 1, falling back to a local account on failure, and otherwise logs in locally.
 * Account_LoginSuccess hides the loading overlay, shows the log-in or log-off label for the
 * account type, starts lobby music and refreshes the coin label. The sign-in button switches
 * between the two account types.
 */
using UnityEngine;

public class UI_Account : MonoBehaviour {
    public GameObject black_BeforeLogin;
    public UILabel label_Coin;
    
    public static UI_Account instance;
    public GameObject root_PopupNeedSign;
    public SceneControl _SceneControl;

    public UILabel label_Log_IN;
    public UILabel label_Log_OFF;

    public bool Is_Pressed_Sign_Button;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        _SceneControl = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneControl>();
        Account_Manager.instance.PlayerPrefs_BeforeLogin = PlayerPrefs.GetInt("BeforeLogin", 0);
        Start_Account();
    }

	// Use this for initialization
	void Start () {
	
    
	}

    public void Start_Account()
    {
        if (Account_Manager.instance.isLogined)
            Account_LoginSuccess();
        else
            Invoke("DelayLogin", 0.3f);
    }

    void DelayLogin()
    {
        if (Account_Manager.instance.PlayerPrefs_BeforeLogin == 1)
            Account_Manager.instance.Login(AccountType.AccountType_GooglePlay, delegate(bool success)
            {
                if (!success)
                    Account_Manager.instance.Login(AccountType.AccountType_Local, Account_LoginSuccess);
                else
                {
                    // A successful Google Play login stores BeforeLogin = 1 so the next start
                    // tries Google Play again.
                    Account_Manager.instance.PlayerPrefs_BeforeLogin = 1;
                    PlayerPrefs.SetInt("BeforeLogin", 1);
                    Account_LoginSuccess();
                }

            });
        else
            Account_Manager.instance.Login(AccountType.AccountType_Local, Account_LoginSuccess);
    }

    void Account_LoginSuccess(bool success = true)
    {
        // A failed login is only logged; the overlay, labels, music and coin label are still
        // updated.
        if (!success)
        {
            EzDebug.LOG_ERR("[Account_Manager] login Failed");
        }

        black_BeforeLogin.SetActive(false);

        if(Account_Manager.instance.loginedAccountType == AccountType.AccountType_Local)
        {
            if (label_Log_IN != null)
                label_Log_IN.gameObject.SetActive(true);
            if (label_Log_OFF != null)
                label_Log_OFF.gameObject.SetActive(false);
        }
        if(Account_Manager.instance.loginedAccountType == AccountType.AccountType_GooglePlay)
        {
            if (label_Log_IN != null)
                label_Log_IN.gameObject.SetActive(false);
            if (label_Log_OFF != null)
                label_Log_OFF.gameObject.SetActive(true);
        }

        // Releases the guard set by ButtonDelegate_Signin so the button works again after a login
        // completes.
        Is_Pressed_Sign_Button = false;
        Sound_Manager_Simple.PlaySound_LobbyBGM();
        Update_CoinLabel();
    }

    public void ButtonDelegate_Achievement()
    {
        if (Account_Manager.instance.loginedAccountType == AccountType.AccountType_GooglePlay)
        {
            EzDebug.Log("Show Acheivements");
        }
        else
            EzDebug.LOG_WARN("Not Google Play Login");
        
    }

    public void ButtonDelegate_Leaderboard()
    {
        if (Account_Manager.instance.loginedAccountType == AccountType.AccountType_GooglePlay)
        {
        }
        else
            EzDebug.LOG_WARN("Not Google Play Login");
    }

    public void Update_CoinLabel()
    {
        Account_GameData gameData = Account_Manager.instance.gameData;
        // n0 adds group separators with no decimals, e.g. 1234567 becomes 1,234,567 in an English
        // culture.
        string str = string.Format("{0:n0}", gameData.Insert_Coin);
        if (label_Coin.isActiveAndEnabled)
            label_Coin.text = str;
    }

    public void ButtonDelegate_Signin()
    {
        

        // When a scene control was found in OnEnable the button only shows a popup and returns;
        // the account switch below runs only when _SceneControl is null.
        if (_SceneControl != null)
        {
            _SceneControl.popup_manager._popup_Normal_Type_1.SetActive(true);
            _SceneControl.popup_manager._popup_Normal_Type_1.GetComponent<Popup_Normal>().PopupMsg.text = "COMMING SOON";
            return;
        }
        // Ignores repeat presses until Account_LoginSuccess clears the flag.
        if (Is_Pressed_Sign_Button)
            return;
        Is_Pressed_Sign_Button = true;
        if (Account_Manager.instance.loginedAccountType == AccountType.AccountType_GooglePlay)
        {
            Account_Manager.instance.Logout();
            Application.LoadLevel("_Game_Scn_FirstMain");
        }
        else if (Account_Manager.instance.loginedAccountType == AccountType.AccountType_Local)
        {
            Account_Manager.instance.Logout();
            // The overlay covers the lobby until the Google Play attempt or its local fallback
            // reaches Account_LoginSuccess.
            black_BeforeLogin.SetActive(true);
            
			Account_Manager.instance.Login(AccountType.AccountType_GooglePlay, delegate(bool success)
			{
				if (!success)
					Account_Manager.instance.Login(AccountType.AccountType_Local, Account_LoginSuccess);
				else
				{
					Account_Manager.instance.PlayerPrefs_BeforeLogin = 1;
					PlayerPrefs.SetInt("BeforeLogin", 1);
					Account_LoginSuccess();
				}
			});

        }
    }

}
