/*
 * Drives a rewarded-video popup through its states. OnEnable resets it to the offer state. The
 * watch button switches it to a waiting state and asks Unity Ads to show the "rewardedVideo"
 * placement. HandleShowResult then handles the outcome. A finished video adds 300 to Insert_Coin,
 * saves, refreshes the coin label that is showing and may reopen a retry popup. A skip or a
 * failure shows a message popup instead. Every outcome closes this popup. Whoever opens it sets
 * the two Is_ flags first, and these choose which retry popup follows.
 */
using UnityEngine;

using UnityEngine.Advertisements;

public class Ad_Reward_Ctrl : MonoBehaviour {
	public SceneControl _SceneControl;
	private PopupManager _PopupManager;

	public GameObject Button_Watch_Reward;
	public GameObject Button_Not_Watch_Reward;
	public GameObject Button_Cancel;

	public GameObject Msg_Default;
	public GameObject Msg_Waiting;

	public bool IsCheck_TimeOut = false;
	public float Value_TimeOut = 7f;

	public bool Is_More_Coin = false; // 코인 요청에서 넘어왔을 때
	public bool Is_From_Pause = false; // 게임중 일시 정지한 상태에서 넘어왔을 때

	void OnEnable() {
		// 팝업 매니저 찾아 오기
		_SceneControl = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneControl>();
		_PopupManager = _SceneControl.popup_manager;

		// 초기화 버튼
		Button_Watch_Reward.SetActive(true);
		Button_Not_Watch_Reward.SetActive(true);
		Button_Cancel.SetActive(false);
		// 메세지
		Msg_Default.SetActive(true);
		Msg_Waiting.SetActive(false);

		IsCheck_TimeOut = false;
		Value_TimeOut = 7f;
	}

	private void HandleShowResult(ShowResult result)
	{
		// 로딩중 타임 아웃 멈추기
		IsCheck_TimeOut = false;

		switch (result) {
		case ShowResult.Finished:
		{
			// 코인 충전
			Account_Manager.instance.gameData.Insert_Coin += 300;
			Account_Manager.instance.SaveGameData();

			// The coin-info dialog has its own label, so that label is refreshed instead of the
			// account label while the dialog is open.
			if (_PopupManager._Dlg_Coin_Info.activeInHierarchy) {
				_PopupManager.Dlg_Coin_Info_Update_CoinLabel ();
			} else {
				UI_Account.instance.Update_CoinLabel ();
			}

			// 코인 부족 체크
			if (!Is_More_Coin && !Is_From_Pause) {
				// 재도전 체크
				_PopupManager._popup_Retry_Stage.SetActive (true);
			} else if(Is_From_Pause) {
				// 일시 정지 에서 넘어 왔음
				_PopupManager._popup_Retry_Stage_Pause.SetActive(true);
			}

			gameObject.SetActive (false);
		}
		break;
		case ShowResult.Skipped:
		{
			_PopupManager._popup_Normal_Type_1.SetActive(true);
			_PopupManager._popup_Normal_Type_1.GetComponent<Popup_Normal>().PopupMsg.text = "Sorry,You skipped before reaching the end.";

			gameObject.SetActive (false);
		}
		break;
		case ShowResult.Failed:
		{
			// 재도전 체크
			if(_PopupManager._popup_Retry_Stage.activeInHierarchy) {
				_PopupManager._popup_Retry_Stage.SetActive(false);
			}
			if(_PopupManager._popup_Retry_Stage_Pause.activeInHierarchy) {
				_PopupManager._popup_Retry_Stage_Pause.SetActive(false);
			}
			// 코인 인포
			if(_PopupManager._Dlg_Coin_Info.activeInHierarchy) {
				_PopupManager._Dlg_Coin_Info.SetActive(false);
			}

			_PopupManager._popup_Normal_Type_1.SetActive(true);
			_PopupManager._popup_Normal_Type_1.GetComponent<Popup_Normal>().PopupMsg.text = "Sorry, Network Error";

			gameObject.SetActive(false);
		}
		break;
		}
	}

	/// <summary>
	/// Is_From_Pause is cleared on close, so each opening from the pause screen must set it again.
	/// </summary>
	void OnDisable() {
		// 켜질때 체크 하는 변수들 초기화
		Is_From_Pause = false;
	}

	// Use this for initialization
	void Start () {
	}

	public void Button_Request_Reward() {
		// 버튼 오브젝트 처리
		Button_Watch_Reward.SetActive (false);
		Button_Not_Watch_Reward.SetActive (false);
		Button_Cancel.SetActive (true);

		// 메세지 처리
		Msg_Default.SetActive (false);
		Msg_Waiting.SetActive (true);

		Show_Received_Reward ();
	}

	public void Show_Received_Reward() {
		// 코인 보상하기
		ShowRewardBasedVideo ();
	}

	private void RequestRewardBasedVideo() {
	}

	private void ShowRewardBasedVideo() {
		// If the placement is not ready, nothing is shown and no callback comes, so the popup
		// stays in its waiting state.
		if(Advertisement.IsReady("rewardedVideo")) {
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		}
	}
}
