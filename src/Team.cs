/*
 * Holds one side's players and derives that side's team state every physics step. Each FixedUpdate
 * first sets the action state from possession and the ball state. It then scans the active players
 * for the best attacker, the most open player and those nearest the ball and its landing point,
 * and only then applies offense rules, pass-receiver markers and virtual pad UI. HaveBall and
 * LostBall keep possession consistent across the team, inPlay and the players. The quarter,
 * timeout and game-end methods push AI states to the active players, and the booster methods
 * toggle per-player BoosterEffect components.
 */
using UnityEngine;
using static StateDictionary;

public class Team : MonoBehaviour 
{
    public InPlayManager inPlay;
    public bool havingBall;
    public _PlayerInfo ballOwner;
    public _PlayerInfo passReceiver;
    
    public Team enemyTeam;

    public TeamID team;
    public TeamActionState actionState;
    public _PlayerInfo[] player;

    public int activePlyerCntInHierarchy;

    public Transform ourGoal;
    public Transform enemyGoal;

    public _PlayerInfo guard;
    public _PlayerInfo forward;
    public _PlayerInfo center;

    public _PlayerInfo inBestPositionToAttack;
    public _PlayerInfo bestForPassReceiving;
    public _PlayerInfo mostOpenPlayer;

    public float closestDistanceFromBall;//농구공에 가장 가까운 선수까지의 거리.
    public float closestDistanceFromBallLanding;//농구공 착륙지점에 가장 가까운 선수까지의 거리.

    public _PlayerInfo closestToTheBall;//농구공에 가장 가까운 선수
    public _PlayerInfo closestToTheBall2;//농구공에 두 번째로 가까운 선수
    public _PlayerInfo closestToTheBallLandingPosition;//농구공 착륙지점에 가장 가까운 선수

    public GUIText debugText;

    public bool isUserTeam;
    public bool isBooster;

    /// <summary>
    /// The two teammates marked as pass targets on the user team's UI; they persist across frames
    /// and are replaced when the ball owner becomes one of them.
    /// </summary>
    public _PlayerInfo receivePlayer_A;
    public _PlayerInfo receivePlayer_B;

    public GameObject boosterPrefab;
    /// <summary>
    /// ChangeBooster does nothing while this is null.
    /// </summary>
    private ParticleSystem createdBoosterEffect;
    /// <summary>
    /// Child particle systems, cached on the first ChangeBooster call that gets past the null
    /// check.
    /// </summary>
    private ParticleSystem[] ps;

    /// <summary>
    /// The state from the previous FixedUpdate, so that leaving OFFENSE is detected on exactly one
    /// step.
    /// </summary>
    TeamActionState prevActionState;
    /// <summary>
    /// Set by GameFinish; from then on FixedUpdate skips the offense rule checks.
    /// </summary>
    bool gameFinish;

    public bool isOffenseWhenQuaterStart;

    public bool isWin;

    public void BoosterOn()
    {
        isBooster = true;

        // Only a user-controlled player gets an enabled effect, which is added on first use; the
        // others have theirs disabled but not removed.
        for (int i = 0; i < player.Length; i++)
        {
            if (player[i].curUserInput)
            {
                if (player[i].boosterEffect == null)
                {
                    player[i].boosterEffect = player[i].animationControl.gameObject.AddComponent<BoosterEffect>();
                }

                player[i].boosterEffect.enabled = true;
            }
            else
            {
                if (player[i].boosterEffect != null)
                {
                    player[i].boosterEffect.enabled = false;
                }
            }
        }
    }

    private void ChangeBooster(Transform playerTrans)
    {
        if(createdBoosterEffect == null)
        {
            return;
        }
        // Clearing the root and each child system drops particles already emitted, so none trail
        // behind from the previous parent.
        createdBoosterEffect.Clear();

        if(ps == null)
        {
            ps = createdBoosterEffect.GetComponentsInChildren<ParticleSystem>();
        }

        for(int i = 0; i < ps.Length; i++)
        {
            ps[i].Clear();
        }

        // Reparenting makes the effect follow the new player at a fixed local offset.
        createdBoosterEffect.transform.parent = playerTrans;
        createdBoosterEffect.transform.localPosition = new Vector3(0.02142724f, 1.07f, -0.09019326f);
    }

    public void BoosterOff()
    {
        isBooster = false;

        if(createdBoosterEffect != null)
        {
            // This only hides the shared effect object; the per-player components are disabled
            // below.
            createdBoosterEffect.gameObject.SetActive(false);
        }

        for (int i = 0; i < player.Length; i++)
        {
            if(player[i].boosterEffect != null)
            {
                player[i].boosterEffect.enabled = false;
            }
        }
    }

	void Awake ()
    {
        // Inactive players get no team reference. JUMP_BALL lasts only until the first
        // FixedUpdate, because UpdateTeamAction never sets it.
        for (int i = 0, n = player.Length; i < n; i++)
        {
            if (!player[i].gameObject.activeInHierarchy)
            {
                continue;
            }
            player[i].team = this;

        }
        actionState = TeamActionState.JUMP_BALL;
	}
	
	void Start () 
    {
	}

    void FixedUpdate()
    {
        // UpdateBest reads actionState, so the state is refreshed first, and both run before the
        // rules below.
        UpdateTeamAction();
        UpdateBest();

        if (actionState == TeamActionState.OFFENSE)
        {
            if(!gameFinish)
            {
                // These checks stop once GameFinish has run.
                inPlay.gameRule.GameRule_HalfCourtViolation(this);
                inPlay.gameRule.GameRule_OffenseSecond(this);
            }
            
            Set_ReceivePlayer();

            if(isUserTeam)
            {
                inPlay.root_InGameUI.VirtualPad_SetOffenseUI(this);
            }
        }
        else
        {
            // Receive markers are cleared only on the first step after losing offense.
            if(prevActionState == TeamActionState.OFFENSE)
            {
                Clear_ReceivePlayer();
            }
            if(isUserTeam)
            {
                // The defense pad appears while the opponent attacks or a shot is in flight, even
                // if this team is in RACE.
                if(enemyTeam.actionState == TeamActionState.OFFENSE || inPlay.ball.state == BallState.SHOOTING_BALL)
                {
                    inPlay.root_InGameUI.VirtualPad_SetDefenseUI(this);
                }
            }
        }

        prevActionState = actionState;
	}

    void Clear_ReceivePlayer()
    {
        inPlay.root_InGameUI.PlayerText_ClearReceiveTarget();
    }

    public void Set_ReceivePlayer()
    {
        if(inPlay.userTeam != this)
        {
            return;
        }

        // New targets are picked only when both slots are empty: the active players at the two
        // other positions, e.g. a FORWARD owner puts center in A and guard in B.
        if(receivePlayer_A == null && receivePlayer_B == null && havingBall && ballOwner != null)
        {
            if (ballOwner.playerPosition == PlayerPosition.CENTER)
            {
                if(forward != null && forward.gameObject.activeInHierarchy)
                {
                    receivePlayer_A = forward;
                }

                if(guard != null && guard.gameObject.activeInHierarchy)
                {
                    receivePlayer_B = guard;
                }
            }
            else if (ballOwner.playerPosition == PlayerPosition.FORWARD)
            {
                if(center != null && center.gameObject.activeInHierarchy)
                {
                    receivePlayer_A = center;
                }
                
                if(guard != null && guard.gameObject.activeInHierarchy)
                {
                    receivePlayer_B = guard;
                }
            }
            else if (ballOwner.playerPosition == PlayerPosition.GUARD)
            {
                if (center != null && center.gameObject.activeInHierarchy)
                {
                    receivePlayer_A = center;
                }
                if(forward != null && forward.gameObject.activeInHierarchy)
                {
                    receivePlayer_B = forward;
                }
            }
            else
            {
                // An owner with any other position leaves both slots empty and skips the UI
                // update.
                return;
            }
        }
        else if(receivePlayer_A == ballOwner)
        {
            for(int i = 0; i < player.Length; i++)
            {
                if(!player[i].gameObject.activeInHierarchy)
                {
                    continue;
                }
                if(player[i] != ballOwner && player[i] != receivePlayer_B)
                {
                    receivePlayer_A = player[i];
                    break;
                }  
            }
        }
        else if(receivePlayer_B == ballOwner)
        {
            for (int i = 0; i < player.Length; i++)
            {
                if (!player[i].gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (player[i] != ballOwner && player[i] != receivePlayer_A)
                {
                    receivePlayer_B = player[i];
                    break;
                }
            }
        }

        // Whichever slots are set go to the UI, with null for an empty slot; if both are empty
        // nothing is sent.
        if(receivePlayer_A != null && receivePlayer_B != null)
        {
            inPlay.root_InGameUI.PlayerText_SetReceiveTarget(receivePlayer_A.headBone, receivePlayer_B.headBone,
                                                            inPlay.gameViewCamera.GetComponent<Camera>());
        }
        else if(receivePlayer_A != null && receivePlayer_B == null)
        {
            inPlay.root_InGameUI.PlayerText_SetReceiveTarget(receivePlayer_A.headBone, null,
                                                inPlay.gameViewCamera.GetComponent<Camera>());
        }
        else if(receivePlayer_A == null && receivePlayer_B != null)
        {
            inPlay.root_InGameUI.PlayerText_SetReceiveTarget(null, receivePlayer_B.headBone,
                                                inPlay.gameViewCamera.GetComponent<Camera>());
        }
    }

    void UpdateTeamAction()
    {
        // Possession always means OFFENSE. Without it, a FREE ball gives RACE and any other ball
        // state gives DEFENSE.
        if(havingBall)
        {
            actionState = TeamActionState.OFFENSE;
            return;
        }
        else
        {
            if(inPlay.ball.state == BallState.FREE)
            {
                actionState = TeamActionState.RACE;
                return;
            }
            else
            {
                actionState = TeamActionState.DEFENSE;
                return;
            }
        }
    }

    void UpdateBest()
    {
        int n = player.Length;

        // The -1000 starting values let the first active player win.
        // closestToTheBallLandingPosition, like the closest-ball fields, keeps its earlier value
        // when no player beats the 1000 start.
        float highOffensiveDegree = -1000f;
        float highOpenDegree = -1000f;
        float secondHighOffensiveDegree = 0f;

        closestDistanceFromBall = 1000f;
        float secondClosestDistanceFromBall = 1000f;

        closestDistanceFromBallLanding = 1000f;

        mostOpenPlayer = null;

        inBestPositionToAttack = null;
        inBestPositionToAttack = null;

        for (int i = 0; i < n; i++)
        {
            if(!player[i].gameObject.activeInHierarchy)
            {
                continue;
            }
            if (player[i].offensiveDegree > highOffensiveDegree)
            {
                highOffensiveDegree = player[i].offensiveDegree;
                inBestPositionToAttack = player[i];
            }
            if (player[i].openDegree > highOpenDegree)
            {
                highOpenDegree = player[i].openDegree;
                mostOpenPlayer = player[i];
            }
            
            if (actionState == TeamActionState.OFFENSE)
            {
                if (player[i].offensiveDegree > secondHighOffensiveDegree)
                {
                    secondHighOffensiveDegree = player[i].offensiveDegree;
                    inBestPositionToAttack = player[i];
                }
            }

            // Nearest-ball tracking runs only in DEFENSE or RACE, so on offense the previous
            // nearest players stay.
            if (actionState == TeamActionState.DEFENSE || actionState == TeamActionState.RACE)
            {
                float distance = Vector3.Distance(inPlay.ball.transform.position, player[i].transform.position);
                // A player that beats the closest pushes the old closest down to second.
                // closestToTheBall and closestToTheBall2 keep values from earlier frames when no
                // active player updates them.
                if(distance < closestDistanceFromBall)
                {
                    secondClosestDistanceFromBall = closestDistanceFromBall;
                    closestToTheBall2 = closestToTheBall;
                    closestDistanceFromBall = distance;
                    closestToTheBall = player[i];
                }
                else if(distance < secondClosestDistanceFromBall)
                {
                    secondClosestDistanceFromBall = distance;
                    closestToTheBall2 = player[i];
                }

                // The same comparison against the predicted landing point, tracking only the
                // single nearest player.
                distance = Vector3.Distance(inPlay.ball.landingPosition, player[i].transform.position);
                if(distance < closestDistanceFromBallLanding)
                {
                    closestDistanceFromBallLanding = distance;
                    closestToTheBallLandingPosition = player[i];
                }
            }
        }
    }

    public _PlayerInfo UpdateBestPassReceiver(_PlayerInfo owner)
    {
        // Prefers a non-owner who is both best placed and most open, then a best placed non-owner
        // with openDegree of at least 3.5, then the most open non-owner. It falls back to the
        // owner's nearestTeamMate; e.g. a best placed player with openDegree 4 who is not the most
        // open is returned by the second check.
        if(inBestPositionToAttack != owner && inBestPositionToAttack == mostOpenPlayer)
        {
            return mostOpenPlayer;
        }
        if(inBestPositionToAttack != owner && inBestPositionToAttack.openDegree >= 3.5f)
        {
            return inBestPositionToAttack;
        }
        if (mostOpenPlayer != owner)
        {
            return mostOpenPlayer;
        }
        else
        {
            return owner.nearestTeamMate;
        }
    }

    /// <summary>
    /// Records the holder on the team, on inPlay and on the player, and clears any pending pass
    /// receiver; an other side's receiver still waiting for an intercepted pass goes back to the
    /// chase. The first possession also fixes prevOffenseTeamID and starts the game timer.
    /// </summary>
    public void HaveBall(_PlayerInfo player)
    {
        havingBall = true;
        ballOwner = player;
        inPlay.ballOwner = player;
        player.havingBall = true;
        passReceiver = null;
        if (enemyTeam.passReceiver != null && enemyTeam.passReceiver.amIreceiver)
            enemyTeam.passReceiver.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_CHASETHEBALL, false);
        enemyTeam.passReceiver = null;
        
        player.inPlay.enableGameTimer = true;

        if (player.inPlay.gameRule.prevOffenseTeamID == TeamID.NONE)
            player.inPlay.gameRule.prevOffenseTeamID = player.teamID;
    }

    public void LostBall()
    {
        // The game-wide owner is cleared only if it is this team's holder, so the other team's
        // possession is not wiped.
        if (ballOwner == inPlay.ballOwner)
        {
            inPlay.ballOwner = null;
        }
        havingBall = false;
        ballOwner = null;
        
        // Every active player's havingBall flag is cleared, not only the previous owner's.
        for (int i = 0; i < this.player.Length; i++)
        {
            if(!player[i].gameObject.activeInHierarchy)
            {
                continue;
            }
            this.player[i].havingBall = false;
        }
    }

    public void Change_UserInput(_PlayerInfo targetPlayer)
    {
        for (int i = 0; i < player.Length; i++)
        {
            if(!player[i].gameObject.activeInHierarchy)
            {
                continue;
            }
            // The active target player switches to user input and gets the booster effect while
            // booster is on; all other active players switch to AI and lose theirs.
            if (player[i] == targetPlayer)
            {
                player[i].inputController.ChangeTo_UserInput();

                if (isBooster)
                {
                    if (player[i].boosterEffect == null)
                    {
                        player[i].boosterEffect = player[i].animationControl.gameObject.AddComponent<BoosterEffect>();
                    }

                    player[i].boosterEffect.enabled = true;
                }
                else
                {
                    if (player[i].boosterEffect != null)
                    {
                        player[i].boosterEffect.enabled = false;
                    }
                }
            }
            else
            {
                player[i].inputController.ChangeTo_AI();

                if (player[i].boosterEffect != null)
                {
                    player[i].boosterEffect.enabled = false;
                }
            }
        }
    }

    public void Quater_End()
    {
        // Pass flags are reset before the players enter the quarter-end AI state.
        Clear();
        for (int i = 0; i < player.Length; i++)
        {
            if(!player[i].gameObject.activeInHierarchy)
            {
                continue;
            }
            player[i].aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_QUATEREND, false);
        }
    }

    public void Quater_Start(TeamID offenseTeamID)
    {
        // Records whether this team starts the quarter on offense.
        isOffenseWhenQuaterStart = (team == offenseTeamID);
        for (int i = 0; i < player.Length; i++)
        {
            if (!player[i].gameObject.activeInHierarchy)
            {
                continue;
            }
            player[i].aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_QUATERSTART, false);
        }
    }

    public void OffenseTimeOver()
    {
        for (int i = 0; i < player.Length; i++)
        {
            if (!player[i].gameObject.activeInHierarchy)
            {
                continue;
            }
            // Every active player is sent to the back court.
            player[i].aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_BACKCOURT, false);
        }
    }

    public void GameFinish(bool isWin)
    {
        gameFinish = true;
        this.isWin = isWin;
        // Dropping possession means the next UpdateTeamAction leaves OFFENSE for RACE or DEFENSE.
        LostBall();
        for (int i = 0; i < player.Length; i++)
        {
            if(!player[i].gameObject.activeInHierarchy)
            {
                continue;
            }
            player[i].aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_RESULT, false);
        }
    }

    public void Clear()
    {
        for (int i = 0; i < player.Length; i++)
        {
            if(!player[i].gameObject.activeInHierarchy)
            {
                continue;
            }
            // Resets each active player's pass intent and receiver flag.
            player[i].shouldPass = false;
            player[i].amIreceiver = false;
        }
    }

    public void Set_ShotDerby()
    {
        for (int i = 0; i < player.Length; i++)
        {
            if (!player[i].gameObject.activeInHierarchy)
            {
                continue;
            }

            // Skipping players that are already inactive leaves the same result: the whole roster
            // ends up inactive.
            player[i].gameObject.SetActive(false);
        }

    }
}
