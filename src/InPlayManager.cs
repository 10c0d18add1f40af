using UnityEngine;
using System;

public class InPlayManager : MonoBehaviour {
	
	public static InPlayManager Instance;
	
	public StateDictionary.PlayState playState;
	
	public UICamera uiCamera_InGame;
	public UICamera uiCamera_InMenu;
	
	public ZoneSystem zoneSystem;
	
	public Team north;
	public Team south;
	public Team userTeam;
	
	public GoalHoop northGoal;
	public GoalHoop southGoal;
	
	public	 bool enableThrow = true;
	
	public _PlayerInfo ballOwner;
	
	public Transform northThrowIn;
	public Transform southThrowIn;
	
	Transform saveNorthThrowIn;
	Transform saveSouthThrowIn;
	
	public _PlayerInfo[] player;
	
	public BasketBall ball;
	
	public Vector3 jumpBallLaunchVelocity;
	
	public bool enableGameTimer = false;
	
	public bool isPlayingSpecialShootAni = false;	
	
	int numberOfNorthPlayers;
	int numberOfSouthPlayer;
	int numberOfPlayers;
	
	public CameraControl gameViewCamera;
	
	public ARPGCameraController gameViewCamera_SideView;
	public GameObject root_ExitPopUp;
	public UI_InGame root_InGameUI;
	public GameObject root_InGameUI_ParentObj;
	
	public Material mat_SelectedPlayer;
	
	public GameRule gameRule;

	public GameLogic gameLogic;
	public DifficultTable difficultTable;
	
	public Transform pos_BackBoard;
	
#region _GAME_SPEC
	
	public StateDictionary.LeagueType curLeague;
	public int remainedGameTime;
	
	public string teamName_Me;
	public string teamName_Enemy;
	
	public static bool isReStart = false;
	public static bool isNext = false;
	public static StateDictionary.LeagueType nextLeague;
	public static bool isMyteam = false;
	public static StateDictionary.TeamID reStartTeamID;
	public static StateDictionary.LeagueType restartLeague;
	
	public int userScore;
	public int enemyScore;
	
	public GameObject deActive_North;
	public GameObject deActive_South;
	
	public MeshRenderer backboard_North;
	public MeshRenderer backboard_South;
	
	public Material standTransMat;
	public Material standNormalMat;
	
	public MeshRenderer fieldMat = null;
#endregion

#region _SINGLE, SINGLE SPEC
	
	public StateDictionary.TeamID userTeamID		= StateDictionary.TeamID.NORTH_TEAM;
	public StateDictionary.TeamID curUserTeamGoal;
	
	public StateDictionary.GameModeState	gameMode		= StateDictionary.GameModeState.SINGLE;
	
	public static int nextRound		= -1;
	public static StateDictionary.DifficultMode difficultMode
		= StateDictionary.DifficultMode.Easy;
	
	public static StateDictionary.GameModeState restartGameMode
		= StateDictionary.GameModeState.SINGLE;
	
	public static int restartRound	= 1;
	public static int quaterCount	= 2;
	
#endregion
	
#region _SINGLE_MODE
	private GameObject createdExitPopUp;
	
	public bool isShowingExitPopUp			= false;
	public bool isShowingPausePopUp			= false;
	
	public SceneControl _SceneControl;
	
	public GameObject Camera_Team_Selected_1P;
	public GameObject Camera_Team_Selected_2P;
	
	private AsyncOperation 		loadOp_Stage;
	
	public StateDictionary.Player_Country current_Country_P1;
	public StateDictionary.Player_Country current_Country_P2;
	
	public int current_Play_Round;
	public int curPlayRound				= 1;
	public int _stage_num_Max			= 2;
	public int _stage_num				= 1;
	
	public int[,] random_array2D
		= new int[10,10] {  {0,2,3,7,4,6,1,5,9,8},
							{6,1,5,3,8,2,0,4,7,9},
							{0,1,6,5,7,2,3,9,8,4},
							{6,0,4,5,3,2,1,8,7,9},
							{1,3,7,6,0,2,4,5,9,8},
							{2,0,9,5,7,8,3,1,6,4},
							{1,2,0,8,3,6,9,5,4,7},
							{0,6,1,5,3,8,9,7,4,2},
							{3,9,7,5,1,2,6,8,0,4},
							{7,0,4,5,2,1,9,3,6,8}
						};
	
	public UILabel Label_P1_Name;
	public UILabel Label_P2_Name;
	
	public UILabel Label_P1_1Q_Score;
	public UILabel Label_P2_1Q_Score;
	
	public UILabel Label_P1_2Q_Score;
	public UILabel Label_P2_2Q_Score;
	
	public UILabel Label_P1_Total_Score;
	public UILabel Label_P2_Total_Score;
	
	public UILabel Label_Result_Coin;
	public UILabel Label_Win_Lose;
	
	public int score_1P_1Q;
	public int score_2P_1Q;
	
	public GameObject Button_Next_Stage;
	public GameObject Button_Retry_Stage;
	public GameObject Button_Return_To_Lobby;
	
	public bool is_Need_Trophy			= false;
	
	public TweenColor fade_black_obj;
#endregion
	
	void Awake() {
		Screen.sleepTimeout 				= -1;
		
		Instance = this;
		
		_SceneControl = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneControl>();
		
		playState = StateDictionary.PlayState.LOADING;
		
		_stage_num							= UnityEngine.Random.Range(1, 3);
		loadOp_Stage						= Application.LoadLevelAdditiveAsync("_Stage_0" + "0" + _stage_num);
		
		_SceneControl.kill_ball_obj			= ball.gameObject;
		
		ball.inPlay = this;
		
		zoneSystem.inPlay = this;
		
		northGoal.inPlay = this;
		northGoal.ball = ball;
		
		southGoal.inPlay = this;
		southGoal.ball = ball;
		
		north.inPlay = this;
		north.team = StateDictionary.TeamID.NORTH_TEAM;
		south.inPlay = this;
		south.team = StateDictionary.TeamID.SOUTH_TEAM;
		
		north.enemyTeam = south;
		south.enemyTeam = north;
		
		saveNorthThrowIn = northThrowIn;
		saveSouthThrowIn = southThrowIn; 
		
		numberOfPlayers = player.Length;
		
		for(int i = 0 ; i < numberOfPlayers ; i++) {
			player[i].inPlay = this;
			player[i].ball = ball;
			player[i].zoneSystem = zoneSystem;
			
			if(player[i].teamID == StateDictionary.TeamID.NORTH_TEAM) {
				player[i].team = north;
				player[i].gameObject.transform.parent = player[i].team.transform;
				numberOfNorthPlayers++;
			}
			if(player[i].teamID == StateDictionary.TeamID.SOUTH_TEAM) {
				player[i].team = south;
				player[i].gameObject.transform.parent = player[i].team.transform;
				numberOfSouthPlayer++;
			}
		}
		
		if(numberOfNorthPlayers > 0) {
			north.player = new _PlayerInfo[numberOfNorthPlayers];
		}
		if(numberOfSouthPlayer > 0) {
			south.player = new _PlayerInfo[numberOfSouthPlayer];
		}
		
		int _cnt1 = 0;
		int _cnt2 = 0 ;
		for(int i = 0 ; i < numberOfPlayers ; i++) {
			if(player[i].teamID == StateDictionary.TeamID.NORTH_TEAM) {
				north.player[_cnt1++] = player[i];
				
				if(player[i].gameObject.activeInHierarchy) {
					north.activePlyerCntInHierarchy++;					
				}
				
				switch(player[i].playerPosition) {
				case StateDictionary.PlayerPosition.GUARD:
					north.guard = player[i];
					break;
				case StateDictionary.PlayerPosition.FORWARD:
					north.forward = player[i];
					break;
				case StateDictionary.PlayerPosition.CENTER:
					north.center = player[i];
					break;
				}
			}
			
			if(player[i].teamID == StateDictionary.TeamID.SOUTH_TEAM) {
				south.player[_cnt2++] = player[i];
				
				if(player[i].gameObject.activeInHierarchy) {
					south.activePlyerCntInHierarchy++;					
				}
				
				switch(player[i].playerPosition) {
				case StateDictionary.PlayerPosition.GUARD:
					south.guard = player[i];
					break;
				case StateDictionary.PlayerPosition.FORWARD:
					south.forward = player[i];
					break;
				case StateDictionary.PlayerPosition.CENTER:
					south.center = player[i];
					break;
				}
			}
		}
	}
	
	void OnEnable() {
		
		_SceneControl = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneControl>();
	}
	
	public void UnCheck_Receiver() {
		for(int i = 0 ; i < north.player.Length ; i++) {
			north.player[i].amIreceiver = false;
		}
		
		for(int i = 0 ; i < south.player.Length ; i++) {
			south.player[i].amIreceiver = false;
		}
	}
	
	void Start() {
		if(_SceneControl != null) {
			gameMode = _SceneControl.current_GameMode;
			
			if(gameMode == StateDictionary.GameModeState.SINGLE) {
				_SceneControl.UI_Lobby_Obj.GetComponent<UI_Lobby>().root_SingleTeamSelect.SetActive(true);
				
				if(Camera_Team_Selected_1P != null) {
					Camera_Team_Selected_1P.SetActive(true);
				}
				if(Camera_Team_Selected_2P != null) {
					Camera_Team_Selected_2P.SetActive(true);
				}
				
				if(_SceneControl.Reload_GameMode == StateDictionary.ReloadModeState.SINGLE_RESTART) {
					userTeamID = StateDictionary.TeamID.SOUTH_TEAM;
					int _idx	= Account_Manager.instance.gameData.Latest_Selected_Idx;
					int _slot	= Account_Manager.instance.gameData.Data_SingleMode_Team_List[_idx].Latest_Country_Slots;
					int _array	= Account_Manager.instance.gameData.Data_SingleMode_Team_List[_idx].Used_Random_Array_Idx;	
					
					for(int i=0; i < 10 ; ++i) {
						int _value = Instance.random_array2D[_array, i];
						if(_value == _slot) {
							Instance.current_Play_Round = i;
							break;
						}
					}
					
					if(Player_ModelResources.instance != null) {
						for(int i=0; i < Instance.player.Length; ++i) {
							if(Instance.player[i].teamID == StateDictionary.TeamID.SOUTH_TEAM) {
								Instance.player[i].Set_PlayerModel_New(	(StateDictionary.Player_Country)(_idx + 1),
														   				Instance.player[i].playerPosition	);
							}
							if(Instance.player[i].teamID == StateDictionary.TeamID.NORTH_TEAM) {
								Instance.player[i].Set_PlayerModel_New(	(StateDictionary.Player_Country)(_slot + 1),
														   				Instance.player[i].playerPosition	);
							}
						}
					}
					
					// The saved opponent, as the freshly loaded select has not picked one yet.
					_SceneControl.UI_Lobby_Obj.GetComponent<UI_Lobby>().root_SingleTeamSelect.GetComponent<UI_TeamSelect>().selected_country_2P = _slot;
					_SceneControl.UI_Lobby_Obj.GetComponent<UI_Lobby>().root_SingleTeamSelect.GetComponent<UI_TeamSelect>().ButtonDelegate_Play();
				}
				if(_SceneControl.Reload_GameMode == StateDictionary.ReloadModeState.SINGLE_NEXT_STAGE) {
					userTeamID = StateDictionary.TeamID.SOUTH_TEAM;
					int _idx	= Account_Manager.instance.gameData.Latest_Selected_Idx;
					int _slot	= Account_Manager.instance.gameData.Data_SingleMode_Team_List[_idx].Latest_Country_Slots;
					int _array	= Account_Manager.instance.gameData.Data_SingleMode_Team_List[_idx].Used_Random_Array_Idx;	
					
					for(int i=0; i < 10 ; ++i) {
						int _value = Instance.random_array2D[_array, i];
						if(_value == _slot) {
							Instance.current_Play_Round = i;
							break;
						}
					}
				}
				
			} else if(gameMode == StateDictionary.GameModeState.CAREER) {
				
			} else if(gameMode == StateDictionary.GameModeState.VS_MATCH) {
				
			}
			
			_SceneControl.Reload_GameMode			= StateDictionary.ReloadModeState.NONE;
		}
	}
	
	public void GameStart() {
		
		isReStart = false;
		reStartTeamID = userTeamID;
		
		if(Camera_Team_Selected_1P != null) {
			Camera_Team_Selected_1P.SetActive(false);
		}
		if(Camera_Team_Selected_2P != null) {
			Camera_Team_Selected_2P.SetActive(false);
		}
		
		GameStart_SetTeamInfo();
		GameStart_SetPlayerModel();
		
		if(_SceneControl != null) {
			_SceneControl.popup_manager.Request_Interstitial();
		}
		
		gameLogic.GameStart();
	}
	
	private void GameStart_SetPlayerModel() {
		
		if(gameMode == StateDictionary.GameModeState.SINGLE) {
			Player_ModelResources.LoadCharacter_Single(south, north, ref teamName_Me, ref teamName_Enemy, ref userTeamID, ref curUserTeamGoal);
			teamName_Me			= current_Country_P1.ToString();
			teamName_Enemy		= current_Country_P2.ToString();
			
			Court_SetTeamInfo();
			return;
		}
	}
	
	public void Set_PlayerRenderingSig(bool sig) {
		
		for(int i=0 ; i < north.player.Length ; ++i) {
			SkinnedMeshRenderer smrTemp
				= north.player[i].GetComponentInChildren<SkinnedMeshRenderer>();
			
			if(smrTemp != null) {
				smrTemp.enabled = sig;
			}
		}
		
		for(int i=0 ; i < south.player.Length ; ++i) {
			SkinnedMeshRenderer smrTemp
				= south.player[i].GetComponentInChildren<SkinnedMeshRenderer>();
			
			if(smrTemp != null) {
				smrTemp.enabled = sig;
			}
		}
	}
	
	public void GameReStart() {
		
		
	}
	
	public void GameFinish() {
		
		is_Need_Trophy = false;
		
		GoalHoop resultWinner;
		GoalHoop resultLoser;
		
		bool isDraw = false;
		
		if(northGoal.score > southGoal.score) {
			resultWinner = northGoal;
			resultLoser = southGoal;
		} else if(northGoal.score < southGoal.score) {
			resultWinner = southGoal;
			resultLoser = northGoal;
		} else {
			if(userTeamID == StateDictionary.TeamID.SOUTH_TEAM) {
				if(northGoal.team == StateDictionary.TeamID.SOUTH_TEAM) {
					resultWinner = northGoal;
					resultLoser = southGoal;
				} else {
					resultWinner = southGoal;
					resultLoser = northGoal;
				}
			} else {
				if(northGoal.team == StateDictionary.TeamID.NORTH_TEAM) {
					resultWinner = northGoal;
					resultLoser = southGoal;
				} else {
					resultWinner = southGoal;
					resultLoser = northGoal;
				}
			}
			isDraw = true;
		}
		// INFO : Update User Data
		int _idx	= Account_Manager.instance.gameData.Latest_Selected_Idx;
		int _slot	= Account_Manager.instance.gameData.Data_SingleMode_Team_List[_idx].Latest_Country_Slots;
		int _array	= Account_Manager.instance.gameData.Data_SingleMode_Team_List[_idx].Used_Random_Array_Idx;
		
		if(resultWinner.team == StateDictionary.TeamID.NORTH_TEAM) {
			
			Account_Manager.instance.gameData.Data_SingleMode_Team_List[_idx].Country_Clear_Slots[_slot]
				= 1;
			
			if(current_Play_Round == 9) {
				
			} else {
				
				current_Play_Round	= current_Play_Round + 1;
				
				if(random_array2D[_array, current_Play_Round] == _idx) {
					current_Play_Round						= current_Play_Round + 1;
					if(current_Play_Round > 9) {
						current_Play_Round					= 8;
					}
				} else {
					if(current_Play_Round > 9) {
						current_Play_Round					= 9;
					}
				}
			}
			
			int _Done_Country_Cnt	= 0;
			
			
			for(int i=0; i < 10; ++i) {
				if(Account_Manager.instance.gameData.Data_SingleMode_Team_List[_idx].Country_Clear_Slots[i] == 1) {
					_Done_Country_Cnt++;
				}
			}
			
			if(Account_Manager.instance.gameData.Data_SingleMode_Team_List[_idx].Numbers_Clear_ThisCountry == 0) {
				if(_Done_Country_Cnt == 10) {
					Account_Manager.instance.gameData.Data_SingleMode_Team_List[_idx].Numbers_Clear_ThisCountry
						= 1;
					
					_array													= UnityEngine.Random.Range(0, 10);
					
					Account_Manager.instance.gameData.Data_SingleMode_Team_List[_idx].Used_Random_Array_Idx
						= _array;
					
					current_Play_Round	= 0;
					if(_idx == random_array2D[_array, current_Play_Round]) {
						current_Play_Round	= 1;
					}
					
					is_Need_Trophy		= true;
				}
			} else {
				if(current_Play_Round == 9) {
					_array															= UnityEngine.Random.Range(0, 10);
					Account_Manager.instance.gameData.Data_SingleMode_Team_List[_idx].Used_Random_Array_Idx
						= _array;
					
					current_Play_Round	= 0;
					if(_idx == random_array2D[_array, current_Play_Round]) {
						current_Play_Round	= 1;
					}
					
				} else if(current_Play_Round == 8) {
					if(random_array2D[_array, 9] == _idx) {										
						_array							= UnityEngine.Random.Range(0, 10);
						
						Account_Manager.instance.gameData.Data_SingleMode_Team_List[_idx].Used_Random_Array_Idx
							= _array;
						
						current_Play_Round	= 0;
						if(_idx == random_array2D[_array, current_Play_Round]) {
							current_Play_Round	= 1;
						}
						
					}
				} else {
					
				}
			}
			
			Account_Manager.instance.gameData.Data_SingleMode_Team_List[_idx].Latest_Country_Slots
				= random_array2D[_array, current_Play_Round];
			
			Account_Manager.instance.gameData.Insert_Coin
				= Account_Manager.instance.gameData.Insert_Coin + Calcu_BasicRewardCoin();
			
			Account_Manager.instance.gameData.Data_SingleMode_Team_List[_idx].IsNeedCoin_ToContinue
				= false;
			
			Account_Manager.instance.SaveGameData(null);
			
			// Update Result Dialog.
			Button_Next_Stage.SetActive(true);
			Button_Retry_Stage.SetActive(false);
			Button_Return_To_Lobby.SetActive(true);
			
			Label_Win_Lose.text			= "YOU WIN !!";
			
			Label_P1_Name.text			= current_Country_P1.ToString();
			Label_P2_Name.text			= current_Country_P2.ToString();
			
			Label_P1_1Q_Score.text		= score_1P_1Q.ToString();
			Label_P2_1Q_Score.text		= score_2P_1Q.ToString();
			Label_P1_2Q_Score.text		= (resultWinner.score - score_1P_1Q).ToString();
			Label_P2_2Q_Score.text		= (resultLoser.score - score_2P_1Q).ToString();
			Label_P1_Total_Score.text	= resultWinner.score.ToString();
			Label_P2_Total_Score.text	= resultLoser.score.ToString();
			
			Label_Result_Coin.text		= "+ " + Calcu_BasicRewardCoin().ToString();
			
			south.GameFinish(true);
			north.GameFinish(false);
			
		} else if(resultWinner.team == StateDictionary.TeamID.SOUTH_TEAM) {
			Button_Next_Stage.SetActive(false);
			Button_Retry_Stage.SetActive(true);
			Button_Return_To_Lobby.SetActive(true);
			
			if(resultLoser.score == resultWinner.score) {
				Label_Win_Lose.text		= "YOU DRAW !!";
			} else {
				Label_Win_Lose.text		= "YOU LOSE !!";
			}			
			
			Label_P1_Name.text			= current_Country_P1.ToString();
			Label_P2_Name.text			= current_Country_P2.ToString();
			
			Label_P1_1Q_Score.text		= score_1P_1Q.ToString();
			Label_P2_1Q_Score.text		= score_2P_1Q.ToString();
			Label_P1_2Q_Score.text		= (resultLoser.score - score_1P_1Q).ToString();
			Label_P2_2Q_Score.text		= (resultWinner.score - score_2P_1Q).ToString();
			Label_P1_Total_Score.text	= resultLoser.score.ToString();
			Label_P2_Total_Score.text	= resultWinner.score.ToString();
			
			Label_Result_Coin.text		= "+ 0";
			
			south.GameFinish(false);
			north.GameFinish(true);
		} else {
			Button_Next_Stage.SetActive(false);
			Button_Retry_Stage.SetActive(true);
			Button_Return_To_Lobby.SetActive(true);
			
			Label_Win_Lose.text			= "YOU DRAW !!";			
			
			Label_P1_Name.text			= current_Country_P1.ToString();
			Label_P2_Name.text			= current_Country_P2.ToString();
			
			Label_P1_1Q_Score.text		= score_1P_1Q.ToString();
			Label_P2_1Q_Score.text		= score_2P_1Q.ToString();
			Label_P1_2Q_Score.text		= (resultLoser.score - score_1P_1Q).ToString();
			Label_P2_2Q_Score.text		= (resultWinner.score - score_2P_1Q).ToString();
			Label_P1_Total_Score.text	= resultLoser.score.ToString();
			Label_P2_Total_Score.text	= resultWinner.score.ToString();
			
			Label_Result_Coin.text		= "+ 0";
		}
		
		ball.Set_GameFinish();
		UI_GameEvent.Instance.enableEvent = false;
		
		root_InGameUI.HideUI_WhenResult();
		
		if(userTeamID != resultWinner.team) {
			userScore					= resultWinner.score;
			enemyScore					= resultLoser.score;
			
			gameViewCamera_SideView.Start_ResultMove(true, isDraw, Calcu_BasicRewardCoin());
		} else {
			userScore					= resultLoser.score;
			enemyScore					= resultWinner.score;
			gameViewCamera_SideView.Start_ResultMove(false, isDraw, Calcu_BasicRewardCoin());
		}
	}
	
	private int Calcu_BasicRewardCoin() {
		return 50;
	}
	
	public void GameStart_SetTeamInfo() {

		curUserTeamGoal = StateDictionary.TeamID.SOUTH_TEAM;
		userTeam		= south;
			
		if(gameMode == StateDictionary.GameModeState.SINGLE) {
			if(difficultMode == StateDictionary.DifficultMode.Easy) {
				difficultTable.Set_Difficult(north, south, 2);
			} else if(difficultMode == StateDictionary.DifficultMode.Normal) {
				difficultTable.Set_Difficult(north, south, 8);
			} else if(difficultMode == StateDictionary.DifficultMode.Hard) {
				difficultTable.Set_Difficult(north, south, 15);
			}
		}
		
		// INFO : Get Ability Info From Local Save File (Account_Manager.gameData.abilitySet).
		difficultTable.Set_PlayerAbilitySet(south, Account_Manager.instance.gameData.abilitySet);
	}
	
	public void Court_Change() {
		
		score_1P_1Q = northGoal.score;
		score_2P_1Q = southGoal.score;
		
		if(curUserTeamGoal == StateDictionary.TeamID.NORTH_TEAM) {
			curUserTeamGoal = StateDictionary.TeamID.SOUTH_TEAM;
		} else {
			curUserTeamGoal = StateDictionary.TeamID.NORTH_TEAM;
		}
		
		int _stash		= northGoal.score;
		northGoal.score = southGoal.score;
		southGoal.score = _stash;
		
		Court_SetTeamInfo();
	}
	
	private void Court_SetTeamInfo() {
		if(curUserTeamGoal == StateDictionary.TeamID.SOUTH_TEAM) {
			if(userTeamID == StateDictionary.TeamID.SOUTH_TEAM) {
				north.ourGoal	= northGoal.transform;
				north.enemyGoal	= southGoal.transform;
				
				south.ourGoal	= southGoal.transform;
				south.enemyGoal	= northGoal.transform;
				
				northGoal.team	= StateDictionary.TeamID.NORTH_TEAM;
				southGoal.team	= StateDictionary.TeamID.SOUTH_TEAM;
				
				northThrowIn	= saveNorthThrowIn;
				southThrowIn	= saveSouthThrowIn;
			} else {
				north.ourGoal	= southGoal.transform;
				north.enemyGoal	= northGoal.transform;
				
				south.ourGoal	= northGoal.transform;
				south.enemyGoal	= southGoal.transform;
				
				northGoal.team	= StateDictionary.TeamID.SOUTH_TEAM;
				southGoal.team	= StateDictionary.TeamID.NORTH_TEAM;
				
				northThrowIn	= saveSouthThrowIn;
				southThrowIn	= saveNorthThrowIn;
			}
			
			if(backboard_South != null) {
				backboard_South.material = standTransMat;
			}
			if(backboard_North != null) {
				backboard_North.material = standNormalMat;
			}
			
			if(deActive_South != null) {
				deActive_South.SetActive(false);
			}
			if(deActive_North != null) {
				deActive_North.SetActive(true);
			}
		} else {
			if(userTeamID == StateDictionary.TeamID.NORTH_TEAM) {
				north.ourGoal	= northGoal.transform;
				north.enemyGoal	= southGoal.transform;
				
				south.ourGoal	= southGoal.transform;
				south.enemyGoal	= northGoal.transform;
				
				northGoal.team	= StateDictionary.TeamID.NORTH_TEAM;
				southGoal.team	= StateDictionary.TeamID.SOUTH_TEAM;
				
				northThrowIn	= saveNorthThrowIn;
				southThrowIn	= saveSouthThrowIn;
			} else {
				north.ourGoal	= southGoal.transform;
				north.enemyGoal	= northGoal.transform;
				
				south.ourGoal	= northGoal.transform;
				south.enemyGoal	= southGoal.transform;
				
				northGoal.team	= StateDictionary.TeamID.SOUTH_TEAM;
				southGoal.team	= StateDictionary.TeamID.NORTH_TEAM;
				
				northThrowIn	= saveSouthThrowIn;
				southThrowIn	= saveNorthThrowIn;
			}
			
			if(backboard_South != null) {
				backboard_South.material = standNormalMat;
			}
			if(backboard_North != null) {
				backboard_North.material = standTransMat;
			}
			
			if(deActive_South != null) {
				deActive_South.SetActive(true);
			}
			if(deActive_North != null) {
				deActive_North.SetActive(false);
			}
		}
	}
	
	public void GameStart_SetUserControll() {
		// set userTeam and default userCharacter
		
		Team team = null;
		_PlayerInfo player = null;
		if(userTeamID == StateDictionary.TeamID.NORTH_TEAM) {
			team = north;
		} else if(userTeamID == StateDictionary.TeamID.SOUTH_TEAM) {
			team = south;
		}
		
		if(team != null) {
			team.isUserTeam = true;
			
			
			if(team.center != null && team.center.isActiveAndEnabled) {
				player = team.center;
			} else if(team.forward != null && team.forward.isActiveAndEnabled) {
				player = team.forward;
			} else if(team.guard != null && team.guard.isActiveAndEnabled) {
				player = team.guard;
			} else {
			}
			
			team.Change_UserInput(player);
		}
	}
	
	public void GameStart_SetPlayerPosition() {
		if(north.center != null && north.center.gameObject.activeInHierarchy) {
			north.center.movingControl.SetPosition(new Vector3(0, 0f, 0.6f));
			north.center.transform.LookAt(Vector3.zero);
		}
		if(north.guard != null && north.guard.gameObject.activeInHierarchy) {
			north.guard.movingControl.SetPosition(new Vector3(0f, 0f, 4f));
			north.guard.transform.LookAt(Vector3.zero);
		}
		if(north.forward != null && north.forward.gameObject.activeInHierarchy) {
			north.forward.movingControl.SetPosition(new Vector3(3f, 0f, 0f));
			north.forward.transform.LookAt(Vector3.zero);
		}
		
		if(south.center != null && south.center.gameObject.activeInHierarchy) {
			south.center.movingControl.SetPosition(new Vector3(0f, 0f, -.6f));
			south.center.transform.LookAt(Vector3.zero);
		}
		if(south.guard != null && south.guard.gameObject.activeInHierarchy) {
			south.guard.movingControl.SetPosition(new Vector3(0f,0f, -4f));
			south.guard.transform.LookAt(Vector3.zero);
		}
		if(south.forward != null && south.forward.gameObject.activeInHierarchy) {
			south.forward.movingControl.SetPosition(new Vector3(-3f, 0f, 0f));
			south.forward.transform.LookAt(Vector3.zero);
		}
	}
	
	public void Tutorial_SetPlayerPosition(){
		if(south.center != null) {
			south.center.movingControl.SetPosition(new Vector3(0f,0f,10f));
		}
		if(south.guard != null) {
			south.guard.movingControl.SetPosition(new Vector3(0f,0f,10f));
		}
		if(south.forward != null) {
			south.forward.movingControl.SetPosition(new Vector3(-3f,0f,10f));
		}
		
		if(north.center != null) {
			north.center.movingControl.SetPosition(new Vector3(5.187614f,0f,-11.6721f));
			north.center.transform.LookAt(Vector3.zero);
		}
		if(north.guard != null) {
			north.guard.movingControl.SetPosition(new Vector3(0.7604592f,0f,-5.18764f));
			north.guard.transform.LookAt(new Vector3(0f,0f,-15.675f));
		}
		if(north.forward != null) {
			north.forward.movingControl.SetPosition(new Vector3(-0.5460379f,0f,-10.53487f));
			north.forward.transform.LookAt(Vector3.zero);
		}
	}
	
	public void End_FadeOutBlackScreen() {
		if(fade_black_obj != null) {
			fade_black_obj.ResetToBeginning();
			fade_black_obj.enabled = false;
		}
	}
	
	void Update() {
	}
		
	public void Update_Score(StateDictionary.TeamID team, int score) {
		if(team == StateDictionary.TeamID.NORTH_TEAM) {
			root_InGameUI.GameInfo_RedScore(score);
		} else {
			root_InGameUI.GameInfo_BlueScore(score);
		}
	}
	
	public void Show_ExitPopUp() {
		createdExitPopUp = Instantiate(root_ExitPopUp);
	}
	
	
	void OnApplicationPause(bool pauseStatus) {
	#if UNITY_ANDROID
		if(pauseStatus == false) {
			Show_ExitPopUp();
		}
	#endif
	
	}
	
	public void LaunchJumpBall(Vector3 position) {
		
		int _idx	= Account_Manager.instance.gameData.Latest_Selected_Idx;
		int _slot	= Account_Manager.instance.gameData.Data_SingleMode_Team_List[_idx].Latest_Country_Slots;
		int _array	= Account_Manager.instance.gameData.Data_SingleMode_Team_List[_idx].Used_Random_Array_Idx;
		
		Account_Manager.instance.gameData.Data_SingleMode_Team_List[_idx].IsNeedCoin_ToContinue
			= true;
		Account_Manager.instance.SaveGameData(null);
		
		position.y = 2;
		ball.transform.position = position;
		ball.GetComponent<Rigidbody>().useGravity = true;
		ball.GetComponent<Rigidbody>().velocity = jumpBallLaunchVelocity;
		ball.state = StateDictionary.BallState.JUMP_BALL;
		
		playState = StateDictionary.PlayState.PLAY;
	}
	
	public void Restart_New_Button() {
		if(loadOp_Stage != null && loadOp_Stage.progress == 1.0f) {
			if(_SceneControl != null) {
				
				if(_SceneControl.kill_ball_obj != null) {
					GameObject.Destroy(_SceneControl.kill_ball_obj);
				}
				Application.UnloadLevel("_Stage_0" + "0" + _stage_num);
				_SceneControl.loadingScene_Unload_MySelf("_Game_Scn_GameMain");
				
				_SceneControl.current_GameMode 	= StateDictionary.GameModeState.SINGLE;
				_SceneControl.Reload_GameMode = StateDictionary.ReloadModeState.SINGLE_RESTART;
			}
		} else {
			
		}
	}
	
	public void Next_Stage_Button() {
		int _idx	= Account_Manager.instance.gameData.Latest_Selected_Idx;
		int _slot	= Account_Manager.instance.gameData.Data_SingleMode_Team_List[_idx].Latest_Country_Slots;
		int _array	= Account_Manager.instance.gameData.Data_SingleMode_Team_List[_idx].Used_Random_Array_Idx;
		
		if(_SceneControl != null) {
			if(_SceneControl.kill_ball_obj != null) {
				GameObject.Destroy(_SceneControl.kill_ball_obj);
			}
			Application.UnloadLevel("_Stage_0" + "0" + _stage_num);
			
			_SceneControl.loadingScene_Unload_MySelf("_Game_Scn_GameMain");
			
			_SceneControl.current_GameMode 	= StateDictionary.GameModeState.SINGLE;
			_SceneControl.Reload_GameMode = StateDictionary.ReloadModeState.SINGLE_NEXT_STAGE;			
		}
		
		
		
	}
	
	public void Button_Retry_SingleMode() {
		// INFO : Retry
		if(_SceneControl != null && _SceneControl.popup_manager != null) {
			_SceneControl.popup_manager._popup_Retry_Stage.SetActive(true);
			_SceneControl.popup_manager._Dlg_Coin_Info.SetActive(true);
			_SceneControl.popup_manager._Dlg_Coin_Info.GetComponent<Dlg_Coin_Info>().Is_In_Result	= true;
		}
		
	}
	
	public void Button_Result_To_Lobby() {
		if(_SceneControl != null) {
			if(_SceneControl.popup_manager._Dlg_Coin_Info.activeInHierarchy) {
				_SceneControl.popup_manager._Dlg_Coin_Info.SetActive(false);
			}
			
			if(_SceneControl.UI_InGame_Root_Obj != null) {
				_SceneControl.UI_InGame_Root_Obj.GetComponent<UI_InGame>().ButtonDelegate_PauseLobby();
			}
		}
	}
	
	public void FadeOutBlackScreen() {
		if(fade_black_obj != null) {
			fade_black_obj.enabled = true;
			fade_black_obj.ResetToBeginning();
			fade_black_obj.Play(true);
		}
	}
	
	public void Black_Screen_Ended() {
		gameViewCamera_SideView.enabled = true;
		if(fade_black_obj != null) {
			fade_black_obj.enabled = false;
		}
	}
}
