using UnityEngine;

/// <summary>
/// Data for one mission row, filled by UI_Mission.
/// </summary>
public class UI_MissionItemInfo : MonoBehaviour {

    // 코인 라벨
    public UILabel label_Coin;
    // 설명 라벨
    public UILabel label_Desc;
    // 현재 진행도 체크 라벨
    public UILabel label_Progress;
    // 보상 받기 버튼
    public UIButton button_Get;

    // 챌린지 리스트 전용 게임센터 id 데이터
    public string achievementID;

    // 0부터 시작하는 넘버링 숫자
    public int idx;
}
