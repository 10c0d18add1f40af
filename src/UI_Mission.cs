/*
 * Drives the mission screen, which shows either daily missions from the saved game data or
 * challenges from the achievement list. One tab button switches between them. Each list's rows are
 * filled once per activation, tracked by initDaily and initChallenge, and rows are paired with
 * data by position. Claim buttons add reward coins to the game data, save it, refresh the coin
 * label through ui_Account and open the confirmation popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Mission : MonoBehaviour {
    public UI_Account ui_Account;

    // 상단 Daily Mission, Challenge 탭 버튼
    public UIButton button_Tab;

    // 스크롤 뷰
    public UIScrollView scrollView;

    // 보여지는 리스트(Content) 프리팹
    public GameObject root_Daily;
    public GameObject root_Challegne;

    // 완료 후 보상받기 체크 팝업
    public GameObject root_PopupCheck;

    // 현재 데일리 리스트 인지 체크
    private bool isDaily;

    // 데일리 리스트 출력 초기화 체크
    private bool initDaily;

    // 챌린지 리스트 출력 초기화 체크
    private bool initChallenge;

    private void OnEnable()
    {
        TabSet_Daily();
    }

    private void Start()
    {
        // Clearing the flag makes the following TabSet_Daily fill the daily rows again, even if
        // OnEnable has already filled them.
        initDaily = false;
        TabSet_Daily();
    }

    private void OnDisable()
    {
        // Both flags are cleared so that reopening the screen refills the rows with data that
        // changed while it was hidden.
        initDaily = false;
        initChallenge = false;
    }

    // Daily Mission, Challenge 탭 버튼 눌렀을 때
    public void ButtonDelegate_Tab()
    {
        // 현재 데일리 리스트가 출력중이라면
        if (isDaily) TabSet_Challenge();

        // 챌린지 리스트가 출력중이라면
        else TabSet_Daily();
    }

    // 데일리 리스트 탭 활성화
    private void TabSet_Daily()
    {
        // The same button serves both tabs, so each tab state gives its box collider its own
        // center and size and swaps its sprite.
        BoxCollider buttonCol = button_Tab.GetComponent<Collider>() as BoxCollider;
        buttonCol.center = new Vector3(74.9f, 13.1f, 0);
        buttonCol.size = new Vector3(201.8f, 52.88f, 0);
        button_Tab.normalSprite = "tab_daily";

        isDaily = true;
        root_Daily.SetActive(true);
        root_Challegne.SetActive(false);

        // Resetting after the swap makes the scroll view start from the beginning of the newly
        // shown list.
        scrollView.ResetPosition();

        if (!initDaily)
        {
            Init_Daily();
            initDaily = true;
        }
    }

    // 챌린지 리스트 탭 활성화
    private void TabSet_Challenge()
    {
        BoxCollider buttonCol = button_Tab.GetComponent<Collider>() as BoxCollider;
        buttonCol.center = new Vector3(-116.5f, 13.1f, 0);
        buttonCol.size = new Vector3(146.5f, 52.88f, 0);
        button_Tab.normalSprite = "tab_challenge";

        isDaily = false;
        root_Daily.SetActive(false);
        root_Challegne.SetActive(true);

        scrollView.ResetPosition();

        if (!initChallenge)
        {
            Init_Challenge();
            initChallenge = true;
        }
    }

    // 데일리 리스트 틀 찍기
    private void Init_Daily()
    {
        List<Account_Mission> dailyMission = Account_Manager.instance.gameData.dailyMissionList;
        var dailyInfo = root_Daily.GetComponentsInChildren<UI_MissionItemInfo>();

        // Rows and missions are paired by index, and filling stops at the shorter of the two; with
        // 5 rows and 3 missions, rows 3 and 4 keep whatever they showed before.
        for (int i = 0; i < dailyInfo.Length; i++)
        {
            if (i >= dailyMission.Count) return;
            Account_Mission miss = dailyMission[i];

            // N0 adds group separators and no decimals, so 1500 prints as 1,500 in a culture that
            // uses commas.
            dailyInfo[i].label_Coin.text = string.Format("{0:N0}", miss.rewardCoin);
            dailyInfo[i].label_Desc.text = miss.displayeStr;
            dailyInfo[i].label_Progress.text = "(" + miss.curCount + "/" + miss.rewardCount + ")";
            dailyInfo[i].idx = i;

            // Reached but unclaimed enables the button, and already claimed shows the done sprite
            // disabled; otherwise, e.g. curCount 3 of rewardCount 5 shown as (3/5), the button
            // stays disabled.
            if (miss.curCount >= miss.rewardCount && !miss.isReward)
            {
                dailyInfo[i].button_Get.isEnabled = true;
            }
            else if (miss.isReward)
            {
				dailyInfo[i].button_Get.normalSprite = "btn_done";
                dailyInfo[i].button_Get.isEnabled = false;
            }
            else
            {
                dailyInfo[i].button_Get.isEnabled = false;
            }
        }
    }


    // 챌린지 리스트 틀 찍기
    private void Init_Challenge()
    {
        var challengeInfo = root_Challegne.GetComponentsInChildren<UI_MissionItemInfo>();
       

		int i = 0;
        for (i = 0; i < Account_Manager.instance.GameCenter_Achievement_List.Count; i++)
        {
            if (i >= challengeInfo.Length) break;
            Account_Manager.GameCenter_Achievement mission = Account_Manager.instance.GameCenter_Achievement_List[i];

            challengeInfo[i].label_Coin.text = string.Format("{0:N0}", mission.coin);
            challengeInfo[i].label_Desc.text = mission.description;
            challengeInfo[i].achievementID = mission.id_GooglePlay;
            challengeInfo[i].idx = i;

            // Below 100 the label shows currPercent, e.g. ( 40 % ); at 100 or more it shows (1/1)
            // or (0/1) depending on isCompleted.
            if (mission.addPercent < 100) challengeInfo[i].label_Progress.text = "( " + mission.currPercent + " % )";
            else if (mission.isCompleted) challengeInfo[i].label_Progress.text = "(1/1)";
            else challengeInfo[i].label_Progress.text = "(0/1)";

            // 현재 코인을 받은 리스트인지
            string gainedCoinMission = Account_Manager.instance.gameData.getCoinList.Find(x => x == mission.id_GooglePlay);
            // A claim is known only by the id being present in getCoinList, which
            // ButtonDelegate_ChallengeGet appends to.
            bool coinReceived = (gainedCoinMission != null) ? true : false;

            // 미션 완료 퍼센트가 100 미만이고, 미션을 완료했지만, 해당 미션의 코인은 안받았다면 
            if (mission.addPercent < 100 && mission.isCompleted && !coinReceived)
            {
                challengeInfo[i].button_Get.isEnabled = true;
            }
            // 미션 완료 퍼센트 100 이고, 미션을 완료했지만, 해당 미션의 코인은 안받았다면
            else if (mission.addPercent == 100 && mission.isCompleted && !coinReceived)
            {
                challengeInfo[i].button_Get.isEnabled = true;
            }
            // 해당 챌린지 미션의 보상을 받았는지
            else if (coinReceived)
            {
                challengeInfo[i].button_Get.normalSprite = "btn_done";
                challengeInfo[i].button_Get.isEnabled = false;
            }
            else
            {
                challengeInfo[i].button_Get.isEnabled = false;
            }
        }
    }

    // 다이메 및 챌린지 GameCenter 우측 상단 버튼
    public void ButtonDelegate_Achievement()
    {
        Account_Manager.instance.ShowAchievementsUI();
    }

    // 데일리 미션 코인 받기 버튼
    public void ButtonDelegate_DailyGet(UI_MissionItemInfo info)
    {
        List<Account_Mission> dailyMission = Account_Manager.instance.gameData.dailyMissionList;
        // The mission is found by matching its description with the row's label text, taking the
        // first match; with no match nothing changes.
        Account_Mission missionData = dailyMission.Find(x => x.displayeStr == info.label_Desc.text);
        if (missionData!= null)
        {
            info.button_Get.isEnabled = false;
			info.button_Get.normalSprite = "btn_done";
            missionData.isReward = true;
            Account_Manager.instance.gameData.coin += missionData.rewardCoin;
            Account_Manager.instance.SaveGameData(null);
            ui_Account.Update_CoinLabel();
            root_PopupCheck.SetActive(true);
        }
    }

    // 챌린지 미션 코인 받기 버튼
    public void ButtonDelegate_ChallengeGet(UI_MissionItemInfo info)
    {
        // info.idx was set to the list index in Init_Challenge, so it selects the achievement that
        // filled this row.
        Account_Manager.GameCenter_Achievement achievement = Account_Manager.instance.GameCenter_Achievement_List[info.idx];
        // Init_Challenge reads this id as received, so the row shows the done state on later
        // redraws.
        Account_Manager.instance.gameData.getCoinList.Add(achievement.id_GooglePlay);
        Account_Manager.instance.gameData.coin += achievement.coin;
        Account_Manager.instance.SaveGameData(null);

        info.button_Get.isEnabled = false;
        info.button_Get.normalSprite = "btn_done";
        ui_Account.Update_CoinLabel();
        root_PopupCheck.SetActive(true);
    }

    // 뒤로 가기 버튼
    public void ButtonDelegate_Back()
    {
        root_PopupCheck.SetActive(false);
        // Deactivating the screen runs OnDisable, which clears both init flags.
        this.gameObject.SetActive(false);
    }

    // 팝업 체크 버튼
    public void ButtonDelegate_Check()
    {
        root_PopupCheck.SetActive(false);
    }
}
