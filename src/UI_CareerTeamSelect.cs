/*
 * Holds references for a team, round and quarter selection screen. Every method body is empty
 * except ButtonDelegate_Tutorial, which forwards to the empty ButtonDelegate_Myteam, so no button
 * here changes any state.
 */
using UnityEngine;

public class UI_CareerTeamSelect : MonoBehaviour {

    public UISprite sprite_LeftTeam;
    public UISprite sprite_RightTeam;
    public UISprite sprite_RoundNumber;

    public UILabel label_Quater;

    public GameObject arrow_Left;
    public GameObject arrow_Right;
    public GameObject button_Start;

    public GameObject sprite_RightUnlock;

    public GameObject root_LeagueSelect;
    public GameObject root_Myteam;
    public GameObject root_Tutorial;

    StateDictionary.TeamID myTeamID;

    private int minRound;
    private int maxRound;
    private int clearRound;

    private int curRound = 1;
    private int quaterCount = 1;

    bool isPlay;

    /// <summary>
    /// The tutorial button does the same as the my-team button.
    /// </summary>
    public void ButtonDelegate_Tutorial()
    {
        ButtonDelegate_Myteam();
    }

    void OnEnable()
    {

    }

    public void ButtonDelegate_Myteam()
    {
    }



    public void ButtonDelegate_Start()
    {

    }

    public void ButtonDelegate_Back()
    {

    }

    public void ButtonDelegate_Left()
    {
    }

    public void ButtonDelegate_Right()
    {
    }


    public void ButtonDelegate_QuaterLeft()
    {
    }

    public void ButtonDelegate_QuaterRight()
    {
    }

    void Set_RightTeamSprite()
    {
        
    }

    void Set_RoundNumberLabel()
    {

    }

    void Set_QuaterNumberLabel()
    {
    }

}
