/*
 * Test hooks, mostly public methods for UI buttons. They toggle two test panels, feed fake Game
 * Center, iCloud and network events into the AccountManager object, wipe PlayerPrefs, or set
 * coins. Most of them look up the object named "AccountManager" with GameObject.Find on every
 * call, so they throw a null reference if that object is not in the loaded scenes. Start_Account,
 * DelayLogin and Account_LoginSuccess form a private login chain. If the player is already logged
 * in, it goes straight to success. Otherwise it tries Game Center and, if that fails, a local
 * login.
 */
using UnityEngine;
using BoardEnumDefine;
using Common_Const;

public class Test_Mgr : MonoBehaviour {
    public GameObject Test_UI_01_Object;
    public GameObject Test_UI_02_Object;

    public GameObject UIAccountObj;

	public UILabel Test_Label;

	// Use this for initialization
	void Awake() {
	}

	// Use this for initialization
	void Start () {
    }

    public void Test_UI_01_ON_OFF() {
        // Flips the panel's active state. Because activeInHierarchy is read, a panel hidden by an
        // inactive parent is set active rather than off.
        if(Test_UI_01_Object.gameObject.activeInHierarchy) {
            Test_UI_01_Object.gameObject.SetActive(false);
        }else {
            Test_UI_01_Object.gameObject.SetActive(true);
        }
    }

    public void Test_UI_02_ON_OFF() {
        if (Test_UI_02_Object.gameObject.activeInHierarchy) {
            Test_UI_02_Object.gameObject.SetActive(false);
        } else {
            Test_UI_02_Object.gameObject.SetActive(true);
        }
    }

    // GAMECNETER 초기 연결 테스트
    public void Test_GameCenter_Init() {
        // Makes the same call as the Success variant and reports a successful authentication to
        // the account manager.
        GameObject.Find("AccountManager").GetComponent<Account_Manager>().Test_OnAuthFinished(true);
    }

    public void Test_GameCenter_Init_Success() {
        GameObject.Find("AccountManager").GetComponent<Account_Manager>().Test_OnAuthFinished(true);
    }

    public void Test_GameCenter_Init_Failed() {
        GameObject.Find("AccountManager").GetComponent<Account_Manager>().Test_OnAuthFinished(false);
    }

    // icloud 초기 연결 테스트
    public void Test_Cloud_Init() {
        // Goes through the object returned by getAccountBaseObj to simulate the result of cloud
        // initialisation.
        GameObject.Find("AccountManager").GetComponent<Account_Manager>().getAccountBaseObj().Test_OnCloudInitAction(true);
    }

    public void Test_Cloud_Init_Success() {
        GameObject.Find("AccountManager").GetComponent<Account_Manager>().getAccountBaseObj().Test_OnCloudInitAction(true);
    }

    public void Test_Cloud_Init_Fail() {
        GameObject.Find("AccountManager").GetComponent<Account_Manager>().getAccountBaseObj().Test_OnCloudInitAction(false);
    }

    // icloud 데이터 확인 테스트
    public void Test_Cloud_Data_Received() {
        GameObject.Find("AccountManager").GetComponent<Account_Manager>().getAccountBaseObj().Test_OnCloudDataReceivedAction();
    }

    public void Test_PlayNow() {
        // Loads the scene by name, additively and asynchronously, without going through
        // SceneControl or the loading bar.
        Application.LoadLevelAdditiveAsync("2. Game_Championship");
    }

	public void Test_Network_Player_Disconnected() {
	}

	public void Test_Network_Enemy_Disconnected() {
		// Simulates the opponent dropping out by passing a fixed player id to the disconnect
		// handler.
		GameObject.Find ("AccountManager").GetComponent<Account_Manager> ().__OnPlayerDisconnected ("Test_Enemy");
	}

    private void Start_Account() {
        // Skips login when a session already exists and calls the success handler directly.
        if (Account_Manager.instance.isLogined) {
            Account_LoginSuccess();
        }else {
            DelayLogin();
        }
    }

    private void DelayLogin() {
        // Tries Game Center first. On failure it falls back to a local login, whose callback is
        // Account_LoginSuccess itself.
        Account_Manager.instance.Login(AccountType.AccountType_AppleGameCenter, (bool success) => {
            if (!success) {
                Account_Manager.instance.Login(AccountType.AccountType_Local, Account_LoginSuccess);
            } else {
                Account_LoginSuccess();
            }
        });
    }

    /// <summary>
    /// The default argument lets this method serve both as a login callback and as a direct call.
    /// </summary>
    private void Account_LoginSuccess(bool success = true) {
		if (Account_Manager.instance.loginedAccountType == AccountType.AccountType_Local) {
		} else if (Account_Manager.instance.loginedAccountType == AccountType.AccountType_AppleGameCenter) {
		}
    }

	public void TestCoin() {

    }

    public void Test_Net_OnMatchStart() {
        GameObject.Find ("AccountManager").GetComponent<Account_Manager> ().Test_Net_OnMatchStart ();
    }

    public void Test_Net_MatchInfo() {
        GameObject.Find ("AccountManager").GetComponent<Account_Manager> ().Test_Net_MatchInfo ();
    }

    public void Test_Net_StartButton() {
        GameObject.Find ("AccountManager").GetComponent<Account_Manager> ().Test_Net_StartButton ();
    }

    public void Test_Net_SyncGameStart() {
        GameObject.Find ("AccountManager").GetComponent<Account_Manager> ().Test_Net_SyncGameStart ();
    }

    public void Test_Net_GameStart() {
        GameObject.Find ("AccountManager").GetComponent<Account_Manager> ().Test_Net_GameStart ();
    }

    public void Test_Net_Shoot() {
        GameObject.Find ("AccountManager").GetComponent<Account_Manager> ().Test_Net_Shoot ();
    }

    public void Test_Net_Move() {
        GameObject.Find ("AccountManager").GetComponent<Account_Manager> ().Test_Net_Move ();
    }

    public void Test_Net_ChangeState() {
        GameObject.Find ("AccountManager").GetComponent<Account_Manager> ().Test_Net_ChangeState ();
    }


    public void Test_Net_SimpleAction() {
        GameObject.Find ("AccountManager").GetComponent<Account_Manager> ().Test_Net_SimpleAction ();
    }

	public void Test_ShotDerby_Ended() {
		GameObject.Find ("AccountManager").GetComponent<Account_Manager> ().test_ShotDerby_Ended ();
	}

	public void Test_ShotDerby_Rematch() {
		GameObject.Find ("AccountManager").GetComponent<Account_Manager> ().test_ShotDerby_Rematch ();
	}


	//구글 허브에서 로컬 캐쉬 데이터 삭제 (로컬 서버에 있는 데이터와 연동될 수 있음)
	public void Delete_All_PlayerPrefs() {
		// Removes every saved PlayerPrefs key and value on this device.
		PlayerPrefs.DeleteAll ();
	}

	// 구글 플레이 테스트
	public void Test_Google_Play_01() {
		// Sets both coin fields to 9999. The coin label is refreshed only when the save callback
		// runs.
		Account_Manager.instance.gameData.coin = 9999;
		Account_Manager.instance.gameData.Insert_Coin = 9999;
		Account_Manager.instance.SaveGameData ((bool success) => {
			UIAccountObj.GetComponent<UI_Account>().Update_CoinLabel();
			}
		);
	}

	public void Update() {
	}

	// 구글 플레이 테스트
	public void Test_Google_Play_02() {
	}
}
