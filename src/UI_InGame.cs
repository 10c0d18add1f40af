/*
 * Runs the in-game HUD of a basketball match: the three virtual pad buttons, pause handling,
 * floating labels over players and goals, the scoreboard and offense timers, quarter banners and
 * the delayed result screen with its coin reward. Awake publishes the component through the static
 * instance, and OnEnable/OnDisable register and clear this root object on the SceneControl found
 * by the "SceneManager" tag. Every timed label is shown by a coroutine that hides it after a delay
 * measured in scaled time. specialShootCount grows during play and is read once when the result is
 * shown, to price the skill reward.
 */
using AssemblyCSharp;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class UI_InGame : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one other code reaches.
    /// </summary>
    public static UI_InGame instance;
    public SceneControl _SceneControl;
    /// <summary>
    /// Zeroed in Start and again in OnDisable.
    /// </summary>
    public int counting_ad_cnt;


    //Flag Sprite
    public UISprite Sprite_flag_P1;
    public UISprite Sprite_flag_P2;
    /// <summary>
    /// GameInfo_Init indexes this with the country value minus one, so values 1 to 10 select the
    /// ten entries in order.
    /// </summary>
    public string[] flag_Sprite_Name = new string[] {"Argentina_flag",
                                            "Brazil_flag",
                                            "canada_flag",
                                            "China_flag",
                                            "France_flag",
                                            "Japanflag",
                                            "Philippines_flag",
                                            "Spain_flag",
                                            "tawian_flag",
                                            "United_States_flag"
                                            };


    //UI Virtual Buttons
    public UIButton sprite_A;
    public UIButton sprite_B;
    public UIButton sprite_C;

    //UI Etc
    public GameObject root_Pause;
    /// <summary>
    /// Holds the scale captured by ButtonDelegate_Pause until ButtonDelegate_PauseResume restores
    /// it.
    /// </summary>
    float prevTimeScale;

    public UI_Follow3D uf_Guard;
    public UI_Follow3D uf_Center;
    public UI_Follow3D uf_Foward;

    public UI_Follow3D uf_A;
    public UI_Follow3D uf_B;

    public UI_Follow3D uf_SpecialShoot;
    /// <summary>
    /// Pool of floating labels for special shots; a label counts as free while its game object is
    /// inactive.
    /// </summary>
    public List<UI_Follow3D> list_ActionLabel = new List<UI_Follow3D>();

    public UI_Follow3D uf_RedShootSuccess;
    public UI_Follow3D uf_BlueShootSuccess;
    public UILabel label_ShootTiming;


    //Result
    public GameObject root_Hud;
    public GameObject root_Result;
    public GameObject root_Joystick;
    public GameObject root_PlayerText;
    public GameObject root_Morecoin;
    public GameObject root_CareerResult;
    public GameObject root_SingleResult;

    public UISprite sprite_Win;
    public UISprite sprite_Lose;
    public UISprite sprite_Draw;
    public UISprite sprite_ChampLeague;
    public UISprite sprite_ChampShip;
    public UILabel label_BasicReward;
    public UILabel label_WinReward;
    public UILabel label_SkillReward;
    public UILabel label_TotalReward;
    public UIButton button_Next;


    //GameInfo
    public UILabel label_TimeLeft;
    public UILabel label_TimeRight;
    public UILabel label_RedScore;
    public UILabel label_BlueScore;
    public UILabel label_RedOffenseTime;
    public UILabel label_BlueOffenseTime;
    public UILabel label_Quater;
    public UILabel label_TeamnameLeft;
    public UILabel label_TeamnameRight;
    public UISprite sprite_RedOffenseTime;
    public UISprite sprite_BlueOffenseTime;
    public UILabel startEndLabel;
    public GameObject alaram_OverOffenseTime;
    public GameObject alaram_HalfCourtViolation;

    //ArrowToPlayer
    public GameObject arrowToPlayer;
    public Camera uiCam;

    //Special Shoot
    int specialShootCount = 0;
    public GameObject root_Special;
    public TweenPosition sprite_Fantastic; //tweener
    public TweenPosition sprite_Awesome; //tweener
    public UISprite[] illustArray; //Basketball player Illust for the celebration

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        // Depends on an object tagged "SceneManager" being present when this component is enabled.
        _SceneControl = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneControl>();
        _SceneControl.UI_InGame_Root_Obj = this.gameObject;
    }
	// Use this for initialization
	void Start ()
    {
        // Starts in the defense layout; neither layout method reads its team argument, so null is
        // accepted.
        VirtualPad_SetDefenseUI(null);
        counting_ad_cnt = 0;
    }

    void OnDisable()
    {
        // Clears the registration made in OnEnable, so SceneControl does not keep pointing at a
        // disabled HUD.
        _SceneControl.UI_InGame_Root_Obj = null;
        counting_ad_cnt = 0;
    }

    public void TeenDelegate_BlackTweenFinish(GameObject black)
    {
        black.SetActive(false);
    }

    //인게임 중 중간 각 팀의 공수전환 시 버튼 이미지 변경 처리.
    public void VirtualPad_SetOffenseUI(Team team)
    {
        // Offense layout: the A and B buttons become passes and C becomes shoot, the reverse of
        // VirtualPad_SetDefenseUI.
        sprite_A.normalSprite = "btn_pass_a";
        sprite_B.normalSprite = "btn_pass_b";
        sprite_C.normalSprite = "btn_shoot";
    }

    public void VirtualPad_SetDefenseUI(Team team)
    {
        sprite_A.normalSprite = "btn_switch";
        sprite_B.normalSprite = "btn_steal";
        sprite_C.normalSprite = "btn_jump";
    }

    //Pause
    public void ButtonDelegate_Pause()
    {
        // Ignored while the HUD is inactive, so neither the time scale nor prevTimeScale is
        // touched.
        if (!this.gameObject.activeSelf) return;
        prevTimeScale = Time.timeScale;
        // A time scale of 0 also freezes every WaitForSeconds coroutine in this class and the
        // score tween.
        Time.timeScale = 0f;
        if (_SceneControl != null && _SceneControl.popup_manager != null)
        {
            _SceneControl.popup_manager._popup_Pause_InGame.SetActive(true);
        }
        InPlayManager.Instance.isShowingPausePopUp = true;
    }

    public void ButtonDelegate_PauseResume()
    {
        // Restores the value captured by ButtonDelegate_Pause, so this must follow a Pause call;
        // prevTimeScale is then reset to 0.
        Time.timeScale = prevTimeScale;
        prevTimeScale = 0f;
        if (_SceneControl != null && _SceneControl.popup_manager != null)
        {
            _SceneControl.popup_manager._popup_Pause_InGame.SetActive(false);
        }
        InPlayManager.Instance.isShowingPausePopUp = false;
    }

    public void ButtonDelegate_PauseRestart()
    {
    }

    public void ButtonDelegate_PauseLobby()
    {
        // Time.timeScale is global and survives scene loads, so it is reset to 1 here rather than
        // carrying a paused scale into the lobby.
        Time.timeScale = 1f;
        InPlayManager.Instance.isShowingPausePopUp = false;
        Application.LoadLevel("_Game_Scn_FirstMain");
    }

    public void ButtonDelegate_Exit()
    {
        InPlayManager.Instance.Show_ExitPopUp();
    }



    public void PlayerText_SetUserTeamPosition(Team userTeam, Camera gameCam) 
    {
        // Each marker is shown only if the team has a player in that position; Set_Info below
        // binds it to that player's head bone.
        if (userTeam.guard != null) this.uf_Guard.gameObject.SetActive(true);
        else this.uf_Guard.gameObject.SetActive(false);

        if (userTeam.center != null) this.uf_Center.gameObject.SetActive(true);
        else this.uf_Center.gameObject.SetActive(false);

        if (userTeam.forward != null) this.uf_Foward.gameObject.SetActive(true);
        else this.uf_Foward.gameObject.SetActive(false);
        
        if (userTeam.guard != null) this.uf_Guard.Set_Info(userTeam.guard.headBone, gameCam);
        if (userTeam.center != null) this.uf_Center.Set_Info(userTeam.center.headBone, gameCam);
        if (userTeam.forward != null) this.uf_Foward.Set_Info(userTeam.forward.headBone, gameCam);
    }

    /// <summary>
    /// Hides the marker for the selected player's own position and shows the other two. Positions
    /// the team lacks are left untouched.
    /// </summary>
    public void PlayerText_SetSelectedPlayer(_PlayerInfo player) 
    {
        if (player.playerPosition == StateDictionary.PlayerPosition.CENTER)
        {
            if (player.team.guard != null) this.uf_Guard.gameObject.SetActive(true);
            if (player.team.center != null) this.uf_Center.gameObject.SetActive(false);
            if (player.team.forward != null) this.uf_Foward.gameObject.SetActive(true);
        }
        else if (player.playerPosition == StateDictionary.PlayerPosition.FORWARD)
        {
            if (player.team.guard != null) this.uf_Guard.gameObject.SetActive(true);
            if (player.team.center != null) this.uf_Center.gameObject.SetActive(true);
            if (player.team.forward != null) this.uf_Foward.gameObject.SetActive(false);
        }
        else if (player.playerPosition == StateDictionary.PlayerPosition.GUARD)
        {
            if (player.team.guard != null) this.uf_Guard.gameObject.SetActive(false);
            if (player.team.center != null) this.uf_Center.gameObject.SetActive(true);
            if (player.team.forward != null) this.uf_Foward.gameObject.SetActive(true);
        }
    }

    public void PlayerText_SetReceiveTarget(Transform headBone_A, Transform headBone_B, Camera gameCam)
    {
        // Binds only while uf_A is hidden, so repeated calls keep the first pair until
        // PlayerText_ClearReceiveTarget hides both labels.
        if (!this.uf_A.gameObject.activeSelf)
        {
            if (headBone_A != null) this.uf_A.gameObject.SetActive(true);
            if (headBone_B != null) this.uf_B.gameObject.SetActive(true);
            if (headBone_A != null) this.uf_A.Set_Info(headBone_A, gameCam);
            if (headBone_B != null) this.uf_B.Set_Info(headBone_B, gameCam);
        }
    }

    public void PlayerText_ClearReceiveTarget()
    {
        this.uf_A.gameObject.SetActive(false);
        this.uf_B.gameObject.SetActive(false);
    }

    public void PlayerText_SetShootSuccess(Team team, string text)
    {
        // The south team's success text uses the red label and any other team uses the blue one;
        // both are anchored at the goal the team attacks and shown for 2 seconds.
        if (team.team == StateDictionary.TeamID.SOUTH_TEAM)
        {
            this.uf_RedShootSuccess.Set_Info(team.enemyGoal, InPlayManager.Instance.gameViewCamera.GetComponent<Camera>());
            StartCoroutine(Co_SetShootText(this.uf_RedShootSuccess.label, text, 2f));
        }
        else 
        {
            this.uf_BlueShootSuccess.Set_Info(team.enemyGoal, InPlayManager.Instance.gameViewCamera.GetComponent<Camera>());
            StartCoroutine(Co_SetShootText(this.uf_BlueShootSuccess.label, text, 2f));
        }
    }

    public void PlayerText_SetShootTiming(string text)
    {
        StartCoroutine(Co_SetShootText(this.label_ShootTiming, text, 2f));
    }

    public void PlayerText_SetShootSpecial(string text, Transform headBone, bool isUserTeam)
    {
        // Counted before a label is looked up, so the shot is rewarded even when no label is free
        // to display it.
        if (isUserTeam) specialShootCount += 1;

        // Reuses the label already following this head bone: its running hide coroutine is stopped
        // so the new 2-second timer replaces it rather than hiding the text early.
        UI_Follow3D uf = this.list_ActionLabel.Find( x => x.followTrans == headBone);
        if (uf != null)
        {
            StopCoroutine(uf.curCo);
            uf.curCo = null;
        }
        else
        {
            // Otherwise takes the first inactive label. If all are in use the text is dropped.
            uf =  this.list_ActionLabel.Find( x =>  !x.gameObject.activeSelf);
            if ( uf == null )
            {
                return;   
            }
        }

        uf.Set_Info(headBone, InPlayManager.Instance.gameViewCamera.GetComponent<Camera>());
        // The enumerator is kept on the label so a later call for the same player can stop it.
        uf.curCo = Co_SetShootText(uf.label, text, 2f, uf);
        StartCoroutine(uf.curCo);



    }

    /// <summary>
    /// Shows the text, waits disableTime seconds of scaled time and hides it. Clearing followTrans
    /// for pooled labels stops PlayerText_SetShootSpecial from matching a finished label to its old
    /// player.
    /// </summary>
    IEnumerator Co_SetShootText(UILabel label, string text, float disableTime, UI_Follow3D uf = null)
    {
        label.text = text;
        label.gameObject.SetActive(true);
        yield return new WaitForSeconds(disableTime);
        label.gameObject.SetActive(false);
        if (uf != null)
        {
            uf.followTrans = null;
        }
    }


    public void HideUI_WhenResult()
    {
        this.root_Hud.SetActive(false);
        this.root_Joystick.SetActive(false);
        this.root_PlayerText.SetActive(false);

        // The arrow is optional; when it is assigned only its sprite renderer is disabled, not the
        // object.
        if(this.arrowToPlayer != null)
        this.arrowToPlayer.GetComponent<UISprite>().enabled = false;
    }


    //Result
    public void Show_Result(bool win, bool draw, int basicRewardCoin)
    {
        StartCoroutine(Co_DelayShow_Reult(win, draw, basicRewardCoin));        
    }

    IEnumerator Co_DelayShow_Reult(bool win, bool draw, int basicRewardCoin)
    {
        // The result panel appears one second of scaled time after the call.
        yield return new WaitForSeconds(1.0f);

        this.root_Result.SetActive(true);

        //트로피 보상 관련 처리.
        if (InPlayManager.Instance.is_Need_Trophy == true)
        {
            // The flag is consumed, so the stage-clear popup opens once per trophy award.
            InPlayManager.Instance.is_Need_Trophy = false;
            if (_SceneControl != null && _SceneControl.popup_manager != null)
            {
                _SceneControl.popup_manager._popup_Stage_Clear.SetActive(true);
            }
        }

        //1vs1 승리시 전면광고
        if (_SceneControl != null && win == true && _SceneControl.popup_manager != null)
        {
            _SceneControl.popup_manager.Show_Interstitial();
        }

        // The single-mode result panel is shown only in SINGLE mode; root_Result is activated in
        // every mode.
        if (InPlayManager.Instance.gameMode == StateDictionary.GameModeState.SINGLE)
        {
            this.root_SingleResult.SetActive(true);
        }

        int winRewardCoin = 0;
        // Example: 3 user special shots give 600, and with basicRewardCoin 500 the total is 1100,
        // since the win reward stays 0 here.
        int skillRewardCoin = specialShootCount * 200;
        int totalRewardCoin = basicRewardCoin + winRewardCoin + skillRewardCoin;

        // A draw takes the lose branch because only win is checked.
        if (win)
        {
            Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_EndWin);
            Sound_Manager.PlaySound_InGameBGMWin();
            
        }
        else
        {
            Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_EndLost);
            Sound_Manager.PlaySound_InGameBGMLose();
        }

        label_BasicReward.text = basicRewardCoin.ToString();
        label_WinReward.text = winRewardCoin.ToString();
        label_SkillReward.text = skillRewardCoin.ToString();
        label_TotalReward.text = totalRewardCoin.ToString();

        // Credits the same total shown on the labels.
        Account_Manager.instance.IncrementCoin(totalRewardCoin);
    }

    private void showAdMobInterstitial()
    {
        
    }

    public void ButtonDelegate_ResultRestart()
    {
        this.root_Result.SetActive(false);
        // Hides the result panel before the restart so it is not left over the new match.
        InPlayManager.Instance.GameReStart();
    }

    public void ButtonDelegate_ResultLobby()
    {
        this.root_Result.SetActive(false);
        Application.LoadLevel("_Game_Scn_GameMain");
    }

    public void ButtonDelegate_MyTeam()
    {
        this.root_Result.SetActive(false);
        // The flag is set before the main scene loads so that scene can read it.
        InPlayManager.isMyteam = true;
        Application.LoadLevel("_Game_Scn_GameMain");
    }

    public void ButtonDelegate_Next()
    {
    }

    public void ButtonDelegate_Morecoin()
    {
    }


    //GameInfo
    public void GameInfo_Init(int initTime, string teamNameLeft, string teamNameRight)
    {
        // Resets both scores to 0. A zero score skips the pulse animation.
        GameInfo_Time(initTime);
        GameInfo_RedScore(0);
        GameInfo_BlueScore(0);

        label_TeamnameLeft.text = teamNameLeft;
        label_TeamnameRight.text = teamNameRight;

        this.Sprite_flag_P1.spriteName = flag_Sprite_Name[(int)InPlayManager.Instance.current_Country_P1-1];
        this.Sprite_flag_P2.spriteName = flag_Sprite_Name[(int)InPlayManager.Instance.current_Country_P2-1];
    }

    public void GameInfo_Time(int second)
    {
        // Example: 125 seconds gives min 2 and sec 5, shown as "2" and "05". Minutes are not
        // padded, so 600 seconds shows "10".
        int min = second / 60;
        int sec = second % 60;

        label_TimeLeft.text = string.Format("{0:D1}", min);
        label_TimeRight.text = string.Format("{0:D2}", sec);
    }

    public void GameInfo_Quater(int curQuater)
    {
        // curQuater is zero-based, so 0 is shown as "1".
        label_Quater.text =  (curQuater + 1).ToString();
    }

    public void GameInfo_RedScore(int score)
    {
        label_RedScore.text = score.ToString();
        // Only non-zero scores pulse, so the reset in GameInfo_Init stays still.
        if (score > 0) StartCoroutine(Co_ScoreScale(label_RedScore));
    }
    IEnumerator Co_ScoreScale(UILabel label)
    {
        float time = 0.1f;
        // Scales to 1.3 over 0.1 s and back to 1 over another 0.1 s. ignoreTimeScale false keeps
        // the tween frozen while the game is paused.
        TweenScale ts = TweenScale.Begin(label.gameObject, time, new Vector3(1.3f, 1.3f, 1.0f));
        ts.ignoreTimeScale = false;
        yield return new WaitForSeconds(time);
        ts = TweenScale.Begin(label.gameObject, time, Vector3.one);
        ts.ignoreTimeScale = false;
        yield return new WaitForSeconds(time);
        // Removes the tween component left by the second Begin once the pulse is done.
        Destroy(ts);
    }

    public void GameInfo_BlueScore(int score)
    {
        label_BlueScore.text = score.ToString();
        if (score > 0) StartCoroutine(Co_ScoreScale(label_BlueScore));
    }

    public void GameInfo_OffenseTime(int time, StateDictionary.TeamID team)
    {
        UISprite sprite;
        UILabel label;
        // NORTH_TEAM maps to the blue widgets and every other team to the red ones.
        if (team == StateDictionary.TeamID.NORTH_TEAM)
        {
            sprite = this.sprite_BlueOffenseTime;
            label = this.label_BlueOffenseTime;
        }
        else
        {
            sprite = this.sprite_RedOffenseTime;
            label = this.label_RedOffenseTime;
        }

        // A negative time hides the counter. The next non-negative value re-enables both widgets
        // before writing the text.
        if (time < 0) 
        {
            label.enabled = false;
            sprite.enabled = false;
            return;
        }
        else if(!label.enabled)
        {
            label.enabled = true;
            sprite.enabled = true;
        }

        label.text = time.ToString();
    }

    public void Show_QuaterText(bool isStart, int quater)
    {
        if (isStart)
        {
            // quater is zero-based: no banner at the start of the first quarter, and quater 2
            // shows "3 Quarter Start".
            if (quater == 0)
            {
            }
            else
            {
                startEndLabel.gameObject.SetActive(true);
                startEndLabel.text = (quater + 1).ToString() + " Quarter Start";
            }

        }
        else
        {
            startEndLabel.gameObject.SetActive(true);
            // The end banner carries no quarter number.
            startEndLabel.text = " Quarter End";
        }
    }

    public void DontShow_QuaterText(bool isStart)
    {
        // The argument is not read; the banner is hidden in every case.
        startEndLabel.gameObject.SetActive(false);
    }

    public void Alaram_OverOffenseTime(float time)
    {
        StartCoroutine(Co_Alaram(this.alaram_OverOffenseTime, time));
    }
    public void Alaram_HalfCourtViolation(float time)
    {
        StartCoroutine(Co_Alaram(this.alaram_HalfCourtViolation, time));
    }

    /// <summary>
    /// Shows the object for time seconds of scaled time, so a pause extends how long it stays
    /// visible.
    /// </summary>
    IEnumerator Co_Alaram(GameObject text, float time)
    {
        text.SetActive(true);
        yield return new WaitForSeconds(time);
        text.SetActive(false);
    }

    //ArrowToPlayer
    public void ArrowToPlayer_SetPlayer(_PlayerInfo player, Camera gameCam)
    {
    }

    public void ArrowToPlayer_Disable()
    {
    }
}
