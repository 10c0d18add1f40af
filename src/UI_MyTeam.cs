using UnityEngine; 

/// <summary>
/// My Team screen: three player cards, ability upgrade entry, and full progress reset.
/// </summary>
public class UI_MyTeam : MonoBehaviour {
    // 로비 UI
    public static GameObject prevUIRoot;
    public GameObject root_Lobby;
    public GameObject root_LeagueSelect;

    // 능력치 강화 UI
    public UI_SkillUp root_SkillUp;

    // 능력치 정보를 가지고 있는 카드들
    public UIInfo_MyTeamPlayer info_Guard;
    public UIInfo_MyTeamPlayer info_Forward;
    public UIInfo_MyTeamPlayer info_Center;

    // 데이터 수신용 캐싱
    private Account_GameData data;

    // 리셋 팝업 UI
    public GameObject root_ResetPopup;


    private void OnEnable()
    {
        // Cached for the button handlers and released in OnDisable.
        data = Account_Manager.instance.gameData;

        // 변경된 선수 능력치 정보로 초기화
        Init_Card(info_Guard, data.abilitySet.guard);        
        Init_Card(info_Forward, data.abilitySet.forward);
        Init_Card(info_Center, data.abilitySet.center);

        // 카메라 위치 및 로비에 있는 농구공 회전을 멈추게 함
        InPlayManager.Instance.gameViewCamera.Set_MyTeamCam();
        InPlayManager.Instance.Set_PlayerRenderingSig(false);

        root_ResetPopup.SetActive(false);
    }

    // 캐싱한 데이터 해제
    private void OnDisable()
    {
        data = null;
    }

    // 뒤로가기 버튼
    public void ButtonDelegate_Back()
    {
        this.gameObject.SetActive(false);

        // 이전 승부 결과 창을 이용하여 들어온 내팀 정보 UI라면 
        if (prevUIRoot != null)
        {
            prevUIRoot.SetActive(true);
        }
        // 엡점수 달성 보상에 있는 내팀에서 넘어온 UI라면
        else if (InPlayManager.isMyteam)
        {
            InPlayManager.isMyteam = false;
            InPlayManager.Instance.gameMode = StateDictionary.GameModeState.CAREER;
            root_LeagueSelect.SetActive(true);
        }
        // 닫기 버튼이라면
        else
        {
            root_Lobby.SetActive(true);
        }

        // Cleared so a later visit from the lobby doesn't return to a stale screen.
        prevUIRoot = null;

        // 카메라 위치 및 로비에 있는 농구공 회전을 재개시킴
        InPlayManager.Instance.gameViewCamera.Set_LobbyCam();
        InPlayManager.Instance.Set_PlayerRenderingSig(true);
    }

    // UI 갱신 합수
    private void Init_Card(UIInfo_MyTeamPlayer info, PlayerAbilityInfo ability)
    {
        // 미니 카드 갱신
        // 레드 팀인지 파란 팀인지 활성화 및 비활성화
        if (data.myTeamID == StateDictionary.TeamID.SOUTH_TEAM)
        {
            info.sprite_Red.enabled = true;
            info.sprite_Blue.enabled = false;

        }
        else
        {
            info.sprite_Red.enabled = false;
            info.sprite_Blue.enabled = true;
        }

        // 스피드, 블럭, 슛 등등 업그레이드 정도 호가성화 체크
        info.sprite_Speed.width = 14 * (ability.speedLevel + ability.speedUiLevel);
        info.sprite_Block.width = 14 * (ability.blockLevel + ability.blockUiLevel);
        info.sprite_Steal.width = 14 * (ability.stealLevel + ability.stealUiLevel);

        info.sprite_Shoot.width = 14 * (ability.shootLevel + ability.shootUiLevel);
        info.sprite_Rebound.width = 14 * (ability.reboundLevel + ability.reboundUiLevel);
        info.sprite_Agility.width = 14 * (ability.agilityLevel + ability.agilityUiLevel);
    }
    
    // 능력치 업그레이드 UI 보여짐 합수
    public void ButtonDelegate_SkillGuard()
    {
        // 선택한 선수 능력치 정보
        root_SkillUp.Set_InitInfo(((int)data.myTeamID - 1) * 3 + 0 , data.abilitySet.guard);
        root_SkillUp.gameObject.SetActive(true);
        this.gameObject.SetActive(false);
    }
    public void ButtonDelegate_SkillForward()
    {
        // 선택한 선수 능력치 정보
        root_SkillUp.Set_InitInfo(((int)data.myTeamID - 1) * 3 + 1 , data.abilitySet.forward);
        root_SkillUp.gameObject.SetActive(true);
        this.gameObject.SetActive(false);
    }
    public void ButtonDelegate_SkillCenter()
    {
        // 선택한 선수 능력치 정보
        root_SkillUp.Set_InitInfo(((int)data.myTeamID - 1) * 3 + 2 , data.abilitySet.center);
        root_SkillUp.gameObject.SetActive(true);
        this.gameObject.SetActive(false);
    }

    // 리셋 버튼
    public void ButtonDelegate_Reset()
    {
        root_ResetPopup.SetActive(true);
    }

    // 리셋 팝업 Yes 버튼
    public void ButtonDelegate_ResetYes()
    {
        root_ResetPopup.SetActive(false);
        // Replaces all saved progress with a fresh Account_GameData, including coins and the
        // claimed lists, then saves it.
        Account_Manager.instance.gameData = new Account_GameData();
        Account_Manager.instance.SaveGameData(null);
        UI_Account.instance.Update_CoinLabel();
        // Both return routes are cleared, so Back always goes to the lobby after a reset.
        prevUIRoot = null;
        InPlayManager.isMyteam = false;
        ButtonDelegate_Back();
    }

    // 리셋 팝업 No 버튼
    public void ButtonDelegate_ResetNo()
    {
        root_ResetPopup.SetActive(false);
    }
}
