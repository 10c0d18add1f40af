/*
 * Runs the single-player country select screen: the player picks one of ten countries, the globe
 * turns toward it, and an opponent is then revealed by a cursor that circles the buttons. Every
 * per-country table here uses indices 0 to 9 in the same order, and the code turns an index into a
 * Player_Country by adding one. Selected_Team_P1 starts Co_RotateEarth, whose end picks the
 * opponent from saved progress or a random row of InPlayManager's random_array2D and calls
 * Selected_Team_P2, which runs the roulette and then reopens input. block_User_Input is shared
 * across these steps so country buttons are ignored while they run. ButtonDelegate_Play, when
 * isMyTeamSelect is false, reaches GameStart, which saves the pick, sets difficulty and starts the
 * match.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UI_TeamSelect : MonoBehaviour {
	/// <summary>
	/// When true, ButtonDelegate_Play returns without doing anything; only false leads to
	/// GameStart.
	/// </summary>
	public bool isMyTeamSelect = true;
	public GameObject root_FirstMain;
	public GameObject root_Coin;
	public GameObject root_Lobby;
	public GameObject root_Account;
	
	public GameObject sprite_SelectedA;
	public GameObject sprite_SelectedB;
	public GameObject button_Start;
	
	public UILabel label_Quater;
	public UILabel label_Difficulty;

	public GameObject root_Tutorial;
	
	/// <summary>
	/// Mirrors InPlayManager's userTeamID as set by ButtonDelegate_Select, including NONE after a
	/// toggle-off.
	/// </summary>
	private StateDictionary.TeamID selectedTeamID;
	/// <summary>
	/// Set once ButtonDelegate_Play starts a game, so repeated presses or the delayed Invoke do
	/// nothing; OnEnable clears it for the next visit.
	/// </summary>
	public bool  isPlay = false;
	
	
	
	/// <summary>
	/// Readies the in-play players and camera before this screen is hidden, so the tutorial opens
	/// on a prepared scene.
	/// </summary>
	public void ButtonDelegate_Tutorial()
	{
		InPlayManager.Instance.Tutorial_SetPlayerPosition();
		InPlayManager.Instance.gameViewCamera.Set_TutorialCam();
		UI_Tutorial.prevUI = 0;
		gameObject.SetActive(false);
		root_Tutorial.SetActive(true);
	}


	public GameObject UI_Root_FirstMain;

	public GameObject UI_country_button;

	public UISprite Sprite_VS;

	public UISprite Sprite_flag_P1;

	public UISprite Sprite_flag_P2;
	
	public GameObject SelectBox_P1;
	public GameObject SelectBox_P2;
	
	public UILabel Label_P1_Country;
	public UISprite Sprite_P1_Bar_Dunk;
	public UISprite Sprite_P1_Bar_ThreePoint;
	public UISprite Sprite_P1_Bar_Speed;
	public UISprite Sprite_P1_Bar_Defence;
	
	public UILabel Label_P2_Country;
	public UISprite Sprite_P2_Bar_Dunk;
	public UISprite Sprite_P2_Bar_ThreePoint;
	public UISprite Sprite_P2_Bar_Speed;
	public UISprite Sprite_P2_Bar_Defence;

	public GameObject Obj_Click_Finger;

	public UISprite Sprite_Yello_Highlight;

	public GameObject [] sprite_Passed_Array;


	public GameObject Back_Bg_People_1P;
	public GameObject Back_Bg_People_2P;

	
	public GameObject root_CareerTeamSelect;
	public GameObject root_LeagueSelect;
	/// <summary>
	/// Its length of ten sets the cursor wrap in both cycling coroutines and the roulette duration;
	/// its order matches the index tables below.
	/// </summary>
	public StateDictionary.Player_Country[] select_country_types = new StateDictionary.Player_Country[] 
	{ StateDictionary.Player_Country.ARGENTINA, StateDictionary.Player_Country.BRAZIL, StateDictionary.Player_Country.CANADA, StateDictionary.Player_Country.CHINA, StateDictionary.Player_Country.FRANCE,
		StateDictionary.Player_Country.JAPAN, StateDictionary.Player_Country.PHILIPPHINE, StateDictionary.Player_Country.SPAIN, StateDictionary.Player_Country.TAIWAN, StateDictionary.Player_Country.USA};

	

	public int stage_count = 0;
	public int selected_country_1P = -1;
	public int selected_country_2P = -1;

	/// <summary>
	/// Filled by Init_TeamSelect, which writes indices 0 to 9, so the serialized array needs at
	/// least ten entries.
	/// </summary>
	public Vector3 [] country_rot_pos;


	/// <summary>
	/// Local x,y of each country button. Rows 0 to 3 run left to right along the top, 4 is the
	/// right edge middle, 5 to 8 run right to left along the bottom and 9 is the left edge middle,
	/// so stepping through indices moves a cursor clockwise around the ring.
	/// </summary>
	public int [,] country_button_pos_array2D = new int[,] { {-252,142},
															  {-85,142},
															  {85,142},
															  {252,142},
															  {252,11},
															  {252,-120},
															  {85,-120},
															  {-85,-120},
															  {-252,-120},
															  {-252,11}};

	/// <summary>
	/// Flag sprite for each country index, read by After_Press_StartButton.
	/// </summary>
	public string[] flag_Sprite_Name = new string[] {"Argentina_flag", "Brazil_flag", "canada_flag", "China_flag", "France_flag",
													 "Japanflag", "Philippines_flag", "Spain_flag", "tawian_flag", "United_States_flag"};

	/// <summary>
	/// Country label text for each index, shown for both sides.
	/// </summary>
	public string[] country_Status_Title = new string[] {  "ARGENTINA",
															"BRAZIL",
															"CANADA",
															"CHINA",
															"FRANCE",
															"JAPAN",
															"PHILIPPHINE",
															"SPAIN",
															"TAIWAN",
															"USA"};

	/// <summary>
	/// Per country: dunk, three point, speed and defence in 0..1, passed through convertBarValue
	/// before becoming a bar fill.
	/// </summary>
	public float[,] country_Status_Values = new float[10,4] { {0.20f, 0.30f, 0.40f, 0.10f},
															  {0.50f, 0.40f, 0.60f, 0.70f},
															  {0.40f, 0.80f, 0.80f, 1.00f},
															  {0.60f, 0.70f, 0.70f, 0.80f},
															  {0.50f, 0.60f, 0.60f, 0.90f},
															  {1.00f, 0.40f, 0.40f, 0.70f},
															  {0.40f, 0.30f, 0.40f, 0.60f},
															  {1.00f, 0.70f, 0.60f, 0.30f},
															  {0.30f, 1.00f, 0.50f, 0.80f},
															  {0.90f, 0.80f, 1.00f, 1.00f}};

	public void ButtonDelegate_SelectA()
	{
	}

	/// <summary>
	/// Each country button ignores clicks while a selection animation runs, applies the country to
	/// the south team, then passes its table index; here 3, matching CHINA's place in
	/// select_country_types.
	/// </summary>
	public void ButtonDelegate_SelectA_China()
	{
		if(block_User_Input) return;
		ButtonDelegate_SelectA_Country_Base(StateDictionary.Player_Country.CHINA);
		
		Selected_Team_P1(3);
	}

	public void ButtonDelegate_SelectA_Taiwan()
	{
		if(block_User_Input) return;
		ButtonDelegate_SelectA_Country_Base(StateDictionary.Player_Country.TAIWAN);
		
		Selected_Team_P1(8);
	}

	public void ButtonDelegate_SelectA_Philiphine()
	{
		if(block_User_Input) return;
		ButtonDelegate_SelectA_Country_Base(StateDictionary.Player_Country.PHILIPPHINE);
		
		Selected_Team_P1(6);
	}

	public void ButtonDelegate_SelectA_Argentina()
	{
		if(block_User_Input) return;
		ButtonDelegate_SelectA_Country_Base(StateDictionary.Player_Country.ARGENTINA);
		
		Selected_Team_P1(0);
	}
	
	public void ButtonDelegate_SelectA_France()
	{
		if(block_User_Input) return;
		ButtonDelegate_SelectA_Country_Base(StateDictionary.Player_Country.FRANCE);
		
		Selected_Team_P1(4);
	}


	/// <summary>
	/// Cursors moved onto the chosen button for each side.
	/// </summary>
	public UISprite sprite_selected_P1;
	public UISprite sprite_selected_P2;
	
	public void ButtonDelegate_SelectA_Usa()
	{
		if(block_User_Input) return;
		ButtonDelegate_SelectA_Country_Base(StateDictionary.Player_Country.USA);
		
		Selected_Team_P1(9);
	}

	public void ButtonDelegate_SelectA_Brazil()
	{
		if(block_User_Input) return;
		ButtonDelegate_SelectA_Country_Base(StateDictionary.Player_Country.BRAZIL);
		
		Selected_Team_P1(1);
	}

	public void ButtonDelegate_SelectA_Japan()
	{
		if(block_User_Input) return;
		ButtonDelegate_SelectA_Country_Base(StateDictionary.Player_Country.JAPAN);
		
		Selected_Team_P1(5);
	}

	public void ButtonDelegate_SelectA_Spain()
	{
		if(block_User_Input) return;
		ButtonDelegate_SelectA_Country_Base(StateDictionary.Player_Country.SPAIN);
		
		Selected_Team_P1(7);
	}


	public void ButtonDelegate_SelectA_Canada()
	{
		if(block_User_Input) return;
		ButtonDelegate_SelectA_Country_Base(StateDictionary.Player_Country.CANADA);
		
		Selected_Team_P1(2);
	}



	/// <summary>
	/// First step of any country pick: makes the user the south team, hides the hint and Start, and
	/// reskins every south-team player with the chosen country. The model swap is skipped when
	/// Player_ModelResources has no instance.
	/// </summary>
	public void ButtonDelegate_SelectA_Country_Base(StateDictionary.Player_Country _Country)
	{
		InPlayManager.Instance.userTeamID = StateDictionary.TeamID.SOUTH_TEAM;


		// Works because Co_DelayFor_FirstSelection is started by name; without this the hint would
		// keep moving after a pick.
		StopCoroutine("Co_DelayFor_FirstSelection");
		

		if(Sprite_Yello_Highlight != null) 	Sprite_Yello_Highlight.gameObject.SetActive(false);
		if(Obj_Click_Finger != null) 		Obj_Click_Finger.SetActive(false);

		if(SelectBox_P1 != null) SelectBox_P1.SetActive(true);
		if(SelectBox_P2 != null) SelectBox_P2.SetActive(true);

		// Start stays hidden until Selected_Team_P2 or a repeat pick shows it again.
		button_Start.SetActive(false);

		if(Player_ModelResources.instance != null)
		{
			for(int i=0; i<InPlayManager.Instance.player.Length; i++)
			{
				if(InPlayManager.Instance.player[i].teamID == StateDictionary.TeamID.SOUTH_TEAM)
					InPlayManager.Instance.player[i].Set_PlayerModel_New(_Country, InPlayManager.Instance.player[i].playerPosition);
			}
		}

		if(Back_Bg_People_1P != null) Back_Bg_People_1P.SetActive(false);

		ButtonDelegate_Select(sprite_SelectedB, sprite_SelectedA, StateDictionary.TeamID.SOUTH_TEAM);
	}


	public void ButtonDelegate_SelectB()
	{
		ButtonDelegate_Select(sprite_SelectedA, sprite_SelectedB, StateDictionary.TeamID.NORTH_TEAM);
	}
	
	/// <summary>
	/// Toggles the user's team: choosing the team already held clears it to NONE and hides both
	/// markers; otherwise it takes the team, hides a and shows b.
	/// </summary>
	private void ButtonDelegate_Select(GameObject a, GameObject b, StateDictionary.TeamID id)
	{
		if(InPlayManager.Instance.userTeamID == id) //cancel
		{
			InPlayManager.Instance.userTeamID = StateDictionary.TeamID.NONE;
			selectedTeamID = StateDictionary.TeamID.NONE;
			
			if(a != null)
				a.SetActive(false);
			
			if(b != null)
				b.SetActive(false);
		}
		else
		{
			InPlayManager.Instance.userTeamID = id;
			selectedTeamID = id;

			if(a != null)
				a.SetActive(false);
			if(b != null)
				b.SetActive(true);
		}
	}


	/// <summary>
	/// ButtonDelegate_Play is invoked by name after one second, so its name must stay in step with
	/// this string; Start is hidden meanwhile.
	/// </summary>
	public void Delay_Button_For_Play()
	{
		button_Start.SetActive (false);
		Invoke("ButtonDelegate_Play", 1);
	}
	
	public void ButtonDelegate_Play()
	{
		// Lets this run at most once per visit, since only OnEnable resets isPlay.
		if(isPlay)
		     return;
		
		if(isMyTeamSelect)
		{
		}
		else
		{
			isPlay = true;
			
			// GameStart recomputes difficultMode from the round in every case, so this Easy is
			// overwritten.
			InPlayManager.difficultMode = StateDictionary.DifficultMode.Easy;
			
			Sound_Manager.Stop_BGM();
			GameStart();
		}
	}
	
	/// <summary>
	/// Hides the menu roots, persists the pick, converts indices to countries and picks a
	/// difficulty before handing over to InPlayManager. Needs selected_country_1P and
	/// selected_country_2P within 0..9.
	/// </summary>
	private void GameStart()
	{
		root_FirstMain.SetActive(false);
		root_Coin.SetActive(false);
		root_Account.SetActive(false);
		gameObject.SetActive(false);

		Account_Manager.instance.gameData.Latest_Selected_Idx = selected_country_1P;
		Account_Manager.instance.gameData.Data_SingleMode_Team_List[selected_country_1P].Latest_Country_Slots = selected_country_2P;

		// A country other than the saved one was given New_R_idx, the random_array2D row chosen in
		// Co_RotateEarth, so it is stored to resume the same opponent order later.
		if(Saved_1P != selected_country_1P)
		{
			Account_Manager.instance.gameData.Data_SingleMode_Team_List[selected_country_1P].Used_Random_Array_Idx = New_R_idx;
		}

		Account_Manager.instance.SaveGameData(null);


		// Index to enum by adding one: index 0 becomes value 1, index 9 becomes value 10.
		InPlayManager.Instance.current_Country_P1 = (StateDictionary.Player_Country) (selected_country_1P+1);
		InPlayManager.Instance.current_Country_P2 = (StateDictionary.Player_Country) (selected_country_2P+1);

		// Rounds 0 to 3 give Easy, 4 to 6 Normal, 7 to 9 Hard, and 10 or more fall back to Easy;
		// for example round 5 gives Normal.
		if(InPlayManager.Instance.current_Play_Round < 4)
			InPlayManager.difficultMode = StateDictionary.DifficultMode.Easy;
		else if(InPlayManager.Instance.current_Play_Round < 7)
			InPlayManager.difficultMode = StateDictionary.DifficultMode.Normal;
		else if(InPlayManager.Instance.current_Play_Round < 10)
			InPlayManager.difficultMode = StateDictionary.DifficultMode.Hard;
		else
			InPlayManager.difficultMode = StateDictionary.DifficultMode.Easy;

		// Once this country has been cleared at least once, the match is Hard whatever the round.
		int loop_cnt = Account_Manager.instance.gameData.Data_SingleMode_Team_List[selected_country_1P].Numbers_Clear_ThisCountry;
		if(loop_cnt > 0)
			InPlayManager.difficultMode = StateDictionary.DifficultMode.Hard;
		
		InPlayManager.Instance.GameStart();
	}


	/// <summary>
	/// Cycles 1, 2, 3, 4 and back to 1, then shows the value; only exactly 4 wraps, so a count
	/// outside 1..4 keeps rising.
	/// </summary>
	public void ButtonDelegate_Quater()
	{
		if(InPlayManager.quaterCount == 4)
		{
			InPlayManager.quaterCount = 1;
		}
		else
		{
			InPlayManager.quaterCount++;
		}
		
		label_Quater.text = InPlayManager.quaterCount.ToString();
	}
	
	/// <summary>
	/// Cycles Easy, Normal, Hard and back to Easy; any other mode is left unchanged but still
	/// shown.
	/// </summary>
	public void ButtonDelegate_Difficulty()
	{
		if(InPlayManager.difficultMode == StateDictionary.DifficultMode.Easy)
		{
			InPlayManager.difficultMode = StateDictionary.DifficultMode.Normal;
		}
		else if(InPlayManager.difficultMode == StateDictionary.DifficultMode.Normal)
		{
			InPlayManager.difficultMode = StateDictionary.DifficultMode.Hard;
		}
		else if(InPlayManager.difficultMode == StateDictionary.DifficultMode.Hard)
		{
			InPlayManager.difficultMode = StateDictionary.DifficultMode.Easy;
		}
		
		label_Difficulty.text = InPlayManager.difficultMode.ToString();
	}


	/// <summary>
	/// Loads the first main scene by name; that name must exist in the build's scene list.
	/// </summary>
	public void ButtonDelegate_Back()
	{
		Application.LoadLevel("_Game_Scn_FirstMain");
	}


	/// <summary>
	/// Snaps a 0..1 stat down to its tenth and returns a fixed fill for that step: 0.35 gives
	/// 0.369, 0.95 gives 0.915, and 1 or more gives 1. A negative input fails every test and
	/// returns 0.
	/// </summary>
	public float convertBarValue(float _input)
	{
		float bar_value = 0.0f;

		if(_input >= 1.0f)
			bar_value = 1.0f;
		else if(_input >= 0.9f)
			bar_value = 0.915f;
		else if(_input >= 0.8f)
			bar_value = 0.821f;
		else if(_input >= 0.7f)
			bar_value = 0.736f;
		else if(_input >= 0.6f)
			bar_value = 0.642f;
		else if(_input >= 0.5f)
			bar_value = 0.557f;
		else if(_input >= 0.4f)
			bar_value = 0.463f;
		else if(_input >= 0.3f)
			bar_value = 0.369f;
		else if(_input >= 0.2f)
			bar_value = 0.284f;
		else if(_input >= 0.1f)
			bar_value = 0.19f;
		else if(_input >= 0.0f)
			bar_value = 0.1f;

		return bar_value;
	}


	public GameObject   earth_model;

	/// <summary>
	/// Set during the globe turn and the opponent roulette; country buttons return early while it
	/// is true. Only Selected_Team_P2 and its coroutine clear it.
	/// </summary>
	public bool block_User_Input = false;

	/// <summary>
	/// Resets the screen on every visit: hides the select boxes, flags and VS, and rewinds the flag
	/// tweens so After_Press_StartButton plays them from the start. The SceneControl lookup comes
	/// first because Selected_Team_P1, reached through Init_TeamSelect at the end, reads it.
	/// </summary>
	void OnEnable()
	{
		_SceneControl = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneControl>();
		
		isPlay = false;
		
		UI_Root_FirstMain.SetActive(false);
		
		if(earth_model != null) earth_model.GetComponent<Rotate_earth>().isStoped = false;
		
		SelectBox_P1.SetActive(false);
		SelectBox_P2.SetActive(false);
		Sprite_flag_P1.gameObject.SetActive(false);
		Sprite_flag_P1.gameObject.GetComponent<TweenScale>().ResetToBeginning();
		Sprite_flag_P2.gameObject.SetActive(false);
		Sprite_flag_P2.gameObject.GetComponent<TweenScale>().ResetToBeginning();

		button_Start.SetActive(false);
		UI_country_button.SetActive(true);
		Sprite_VS.gameObject.SetActive(false);

		
		if(root_Coin != null)
		{
			root_Coin.SetActive(true);
			
			UI_Account.instance.Update_CoinLabel();
		}


		if(Back_Bg_People_1P != null) Back_Bg_People_1P.SetActive(true);
		if(Back_Bg_People_2P != null) Back_Bg_People_2P.SetActive(true);

		Init_TeamSelect();
	}

	/// <summary>
	/// Stops music through Sound_Manager_Simple, whereas ButtonDelegate_Play stops Sound_Manager's.
	/// </summary>
	void OnDisable()
	{
		Sound_Manager_Simple.Stop_BGM ();
	}

	/// <summary>
	/// Progress read back from gameData by Init_TeamSelect, with -1 meaning nothing saved.
	/// New_R_idx holds the random_array2D row used when the pick differs from Saved_1P.
	/// </summary>
	public int Saved_1P = -1;
	public int Saved_2P = -1;
	public int Saved_R_idx = -1;
	public int New_R_idx = -1;
	public SceneControl _SceneControl;
	public void Init_TeamSelect()
	{
		country_rot_pos[0] = new Vector3( 0, 300, -90);
		country_rot_pos[1] = new Vector3( 0, 310, -90);
		country_rot_pos[2] = new Vector3( 0, 260, -45);
		country_rot_pos[3] = new Vector3( 0, 450, -135);
		country_rot_pos[4] = new Vector3( -45, 360, -90);
		country_rot_pos[5] = new Vector3( 0, 122, -100);
		country_rot_pos[6] = new Vector3( 0, 140, -90);
		country_rot_pos[7] = new Vector3( -45, 360, -90);
		country_rot_pos[8] = new Vector3( 0, 140, -90);
		country_rot_pos[9] = new Vector3( 0, 260, -45);


		// Latest_Selected_Idx of -1 means no game has been saved yet; otherwise the saved team,
		// its last opponent and its random row are loaded.
		if(Account_Manager.instance.gameData.Latest_Selected_Idx != -1)
		{
			Saved_1P = Account_Manager.instance.gameData.Latest_Selected_Idx;
			Saved_2P = Account_Manager.instance.gameData.Data_SingleMode_Team_List[Saved_1P].Latest_Country_Slots;
			Saved_R_idx = Account_Manager.instance.gameData.Data_SingleMode_Team_List[Saved_1P].Used_Random_Array_Idx;
		}


		// Clears any hint, globe or roulette coroutine left over from an earlier visit before new
		// ones start.
		StopAllCoroutines();
		// For first-time players a cursor cycles through the buttons as a hint. Otherwise the last
		// saved country, or with none saved the one picked since, is selected again automatically.
		if(Account_Manager.instance.gameData.Latest_Selected_Idx == -1 && selected_country_1P == -1)
		{
			StartCoroutine("Co_DelayFor_FirstSelection");
		}
		else
		{
			if(Sprite_Yello_Highlight != null) 	Sprite_Yello_Highlight.gameObject.SetActive(false);
			if(Obj_Click_Finger != null) 		Obj_Click_Finger.SetActive(false);

			int _idx = Account_Manager.instance.gameData.Latest_Selected_Idx != -1 ? Account_Manager.instance.gameData.Latest_Selected_Idx : selected_country_1P;
			ButtonDelegate_SelectA_Country_Base((StateDictionary.Player_Country) (_idx + 1));
			// Runs after Country_Base; if _idx already equals selected_country_1P,
			// Selected_Team_P1 only shows Start unless the reload mode is SINGLE_NEXT_STAGE.
			Selected_Team_P1(_idx);
		}
	}

	/// <summary>
	/// Applies the player's country: marks opponents already beaten, moves the cursor, fills the
	/// four bars and turns the globe. The opponent is chosen only when that turn ends, so without
	/// earth_model no opponent is picked and block_User_Input stays set.
	/// </summary>
	public void Selected_Team_P1(int _idx)
	{
		// Picking the same country again just shows Start again; the SINGLE_NEXT_STAGE reload
		// forces the full flow so a new opponent is chosen.
		if(selected_country_1P == _idx && _SceneControl.Reload_GameMode != StateDictionary.ReloadModeState.SINGLE_NEXT_STAGE)
		{
			button_Start.SetActive(true);
			return;
		}

		selected_country_1P = _idx;

		block_User_Input = true;

		for(int i=0; i<10; i++)
		{
			// The chosen team's Country_Clear_Slots holds 1 for each country already beaten; the
			// team's own slot never gets a marker. Both arrays need ten entries.
			int chk = Account_Manager.instance.gameData.Data_SingleMode_Team_List[_idx].Country_Clear_Slots[i];

			if(chk == 1 && i != _idx)
				sprite_Passed_Array[i].SetActive(true);
			else
				sprite_Passed_Array[i].SetActive(false);
		}


		if(sprite_selected_P1 != null) sprite_selected_P1.transform.localPosition = new Vector3( country_button_pos_array2D[ _idx, 0], country_button_pos_array2D[ _idx, 1], 0);

		Label_P1_Country.text = country_Status_Title[_idx];
		Sprite_P1_Bar_Dunk.fillAmount = convertBarValue(country_Status_Values[_idx, 0]);
		Sprite_P1_Bar_ThreePoint.fillAmount = convertBarValue(country_Status_Values[_idx, 1]);
		Sprite_P1_Bar_Speed.fillAmount = convertBarValue(country_Status_Values[_idx, 2]);
		Sprite_P1_Bar_Defence.fillAmount = convertBarValue(country_Status_Values[_idx, 3]);


		if(earth_model != null)
		{
			earth_model.GetComponent<Rotate_earth>().isStoped = true;
			StopCoroutine("Co_RotateEarth");
			StartCoroutine(Co_RotateEarth(earth_model.transform.rotation, Quaternion.Euler( country_rot_pos[_idx].x, country_rot_pos[_idx].y, country_rot_pos[_idx].z ), 1.0f, 1.0f ));
		}
	}

	/// <summary>
	/// Turns the globe toward the chosen country, then picks the opponent once the turn ends. Each
	/// frame lerps from the current rotation, so with speed 1 and time 1 the end comes after
	/// about one second.
	/// </summary>
	IEnumerator Co_RotateEarth(Quaternion start, Quaternion desti, float time, float speed)
	{
		float t = 0.0f;
		while(true)
		{
			// The clamp happens before the divide by time, so t reaches 1 only when time is 1 or
			// less; a larger time would keep this loop running forever.
			t = Mathf.Clamp( t + Time.deltaTime * speed, 0.0f, 1.0f ) / time;
			
			if(earth_model != null)
				earth_model.transform.rotation = Quaternion.Lerp( earth_model.transform.rotation, desti, t );

			// When the turn ends, the opponent is chosen one of three ways. For example, with
			// nothing saved and a random row beginning 3, 5, picking country 3 gives opponent 5
			// and round 1.
			if(t >= 1.0f)
			{
				int r_Enemy_idx = -1;
				if(Saved_1P != -1)
				{
					// Same country as saved: reuse the saved opponent and set the round to its
					// position in the saved random row, or 0 if it is absent.
					if(selected_country_1P == Saved_1P)
					{
						if(Saved_2P != -1)
						{
							r_Enemy_idx = Saved_2P;
							InPlayManager.Instance.current_Play_Round = 0;

							for(int i=0; i<10; i++)
							{
								int chk = InPlayManager.Instance.random_array2D[ Saved_R_idx, i ];

								if(chk == Saved_2P)
								{
									InPlayManager.Instance.current_Play_Round = i;
									break;
								}
							}
						}
					}
					else
					{
						// A different country that has its own saved opponent resumes it with that
						// team's random row.
						if(Account_Manager.instance.gameData.Data_SingleMode_Team_List[selected_country_1P].Latest_Country_Slots != -1)
						{
							r_Enemy_idx = Account_Manager.instance.gameData.Data_SingleMode_Team_List[selected_country_1P].Latest_Country_Slots;
							InPlayManager.Instance.current_Play_Round = 0;

							New_R_idx = Account_Manager.instance.gameData.Data_SingleMode_Team_List[selected_country_1P].Used_Random_Array_Idx;

							for(int i=0; i<10; i++)
							{
								int chk = InPlayManager.Instance.random_array2D[ New_R_idx, i ];
								
								if(chk == r_Enemy_idx)
								{
									InPlayManager.Instance.current_Play_Round = i;
									break;
								}
							}
						}
						else
						{
							// No saved opponent: pick a random row 0..9 (Range's int upper bound
							// is exclusive) and start from its first entry, moving to the second
							// if that is the player's own country.
							New_R_idx = UnityEngine.Random.Range(0, 10);
							InPlayManager.Instance.current_Play_Round = 0;
							r_Enemy_idx = InPlayManager.Instance.random_array2D[ New_R_idx, InPlayManager.Instance.current_Play_Round ];

							if(r_Enemy_idx == selected_country_1P)
							{
								InPlayManager.Instance.current_Play_Round = 1;
								r_Enemy_idx = InPlayManager.Instance.random_array2D[ New_R_idx, InPlayManager.Instance.current_Play_Round ];								
							}
						}
					}
				}
				else
				{
					// Same choice as for a country with no saved opponent, used when nothing at
					// all is saved.
					New_R_idx = UnityEngine.Random.Range(0, 10);
					InPlayManager.Instance.current_Play_Round = 0;
					r_Enemy_idx = InPlayManager.Instance.random_array2D[ New_R_idx, InPlayManager.Instance.current_Play_Round ];
					
					if(r_Enemy_idx == selected_country_1P)
					{
						InPlayManager.Instance.current_Play_Round = 1;
						r_Enemy_idx = InPlayManager.Instance.random_array2D[ New_R_idx, InPlayManager.Instance.current_Play_Round ];
					}
				}
			
				
				// Reached once per completed turn, which starts the opponent roulette.
				Selected_Team_P2(r_Enemy_idx);

				break;
			}
			
			yield return null;
		}
		
	}








	/// <summary>
	/// Seconds the roulette cursor rests on each button.
	/// </summary>
	public float delay_time_select_2P = 1.0f;
	/// <summary>
	/// Minimum laps before the roulette may stop; see Co_DelayTimeForSelection.
	/// </summary>
	public int Cnt_Loop_P2_Selection = 2;
	

	/// <summary>
	/// An unchanged opponent skips the roulette and reopens input at once; otherwise the roulette
	/// coroutine does that when it ends.
	/// </summary>
	public void Selected_Team_P2(int _idx)
	{
		block_User_Input = true;
		if(selected_country_2P == _idx)
		{
			button_Start.SetActive(true);
			block_User_Input = false;
			return;
		}

		selected_country_2P = _idx;

		// Started by name with an argument, so it can be stopped by the same name.
		StartCoroutine("Co_DelayTimeForSelection" , _idx);

	}

	/// <summary>
	/// Steps a cursor around the ten buttons, one step per delay_time_select_2P, playing a sound
	/// each step when the cursor sprite is set. It stops the first time it rests on _idx after more
	/// than target_loop_cnt steps: with 2 laps that is 2*10-5 = 15, so _idx 6 stops at step 16,
	/// _idx 0 at step 20 and _idx 5 at step 25.
	/// </summary>
	IEnumerator Co_DelayTimeForSelection(int _idx)
	{

		int cursor_Select_2P = 0;

		int passed_target_idx = 0;
		int target_loop_cnt = (Cnt_Loop_P2_Selection * select_country_types.Length) - 5;

		while(true)
		{
			if(sprite_selected_P2 != null) 
			{
				Sound_Manager_Simple.PlaySound_Effect(Sound_Manager_Simple.SoundClipType_Simple.SoundClipType_Focused_Player_Selector);
				sprite_selected_P2.transform.localPosition = new Vector3( country_button_pos_array2D[ cursor_Select_2P, 0], country_button_pos_array2D[ cursor_Select_2P, 1], 0);
			}
			
			if(_idx == cursor_Select_2P && passed_target_idx > target_loop_cnt)
				break;
			
			float oneSecondTime = 0;
			while(true) 
			{
				oneSecondTime += Time.deltaTime;
				if(oneSecondTime >= delay_time_select_2P)
				{
					oneSecondTime = 0;
					break;
				}
				
				yield return null;
			}

			cursor_Select_2P++;
			// Wraps after the last button, so the cursor is always a valid row of the position
			// table.
			if(cursor_Select_2P == select_country_types.Length || cursor_Select_2P > select_country_types.Length)
			{
				cursor_Select_2P = 0;
			}
			passed_target_idx++;
		}

		Sound_Manager_Simple.PlaySound_Effect(Sound_Manager_Simple.SoundClipType_Simple.SoundClipType_Focused_Player_Selector);

		// Here the cursor equals _idx, so north-team models get the opponent's country as index
		// plus one.
		if(Player_ModelResources.instance != null)
		{
			for(int i=0; i<InPlayManager.Instance.player.Length; i++)
			{
				if(InPlayManager.Instance.player[i].teamID == StateDictionary.TeamID.NORTH_TEAM)
					InPlayManager.Instance.player[i].Set_PlayerModel_New( (StateDictionary.Player_Country) (cursor_Select_2P+1), InPlayManager.Instance.player[i].playerPosition);
			}	
		}

		if(Back_Bg_People_2P != null) Back_Bg_People_2P.SetActive(false);


		Label_P2_Country.text = country_Status_Title[ _idx];
		Sprite_P2_Bar_Dunk.fillAmount = convertBarValue(country_Status_Values[_idx, 0]);
		Sprite_P2_Bar_ThreePoint.fillAmount = convertBarValue(country_Status_Values[_idx, 1]);
		Sprite_P2_Bar_Speed.fillAmount = convertBarValue(country_Status_Values[_idx, 2]);
		Sprite_P2_Bar_Defence.fillAmount = convertBarValue(country_Status_Values[_idx, 3]);
		
		// Only now can the player start, and the country buttons take clicks again.
		button_Start.SetActive(true);
		block_User_Input = false;
	}




	/// <summary>
	/// A team flagged as needing a coin to continue opens the retry popup instead; otherwise the
	/// pickers give way to both flags with their scale tweens and the VS sprite.
	/// </summary>
	public void After_Press_StartButton()
	{
		if(Account_Manager.instance.gameData.Data_SingleMode_Team_List[ selected_country_1P].IsNeedCoin_ToContinue == true)
		{
			if(_SceneControl != null)
				_SceneControl.popup_manager._popup_Retry_Stage.SetActive(true);
		}
		else
		{
			button_Start.SetActive(false);
			UI_country_button.SetActive(false);
			
			Sprite_flag_P1.spriteName = flag_Sprite_Name[ selected_country_1P];
			Sprite_flag_P1.gameObject.SetActive(true);
			Sprite_flag_P1.gameObject.GetComponent<TweenScale>().Play(true);
			
			Sprite_flag_P2.spriteName = flag_Sprite_Name[ selected_country_2P];
			Sprite_flag_P2.gameObject.SetActive(true);
			Sprite_flag_P2.gameObject.GetComponent<TweenScale>().Play(true);
			
			Sprite_VS.gameObject.SetActive(true);
		}
	}




	/// <summary>
	/// First-visit hint: moves the highlight and finger over each button in turn, about 0.7 s plus
	/// one frame per button, wrapping after ten, until a country is chosen.
	/// </summary>
	IEnumerator Co_DelayFor_FirstSelection()
	{
		int cursor_Select = 0;

		if(Sprite_Yello_Highlight != null) 	Sprite_Yello_Highlight.gameObject.SetActive(true);
		if(Obj_Click_Finger != null) 		Obj_Click_Finger.SetActive(true);
		while(true)
		{
			// Checked once per step, so this loop alone could trail a pick by one step;
			// Country_Base also stops it by name at once.
			if(selected_country_1P != -1)
				break;

			if(Sprite_Yello_Highlight != null) 
				Sprite_Yello_Highlight.transform.localPosition = new Vector3( country_button_pos_array2D[ cursor_Select, 0], country_button_pos_array2D[ cursor_Select, 1], 0);

			if(Obj_Click_Finger != null) 
				Obj_Click_Finger.transform.localPosition = new Vector3( country_button_pos_array2D[ cursor_Select, 0], country_button_pos_array2D[ cursor_Select, 1], -410);

			float oneSecondTime = 0;
			while(true) 
			{
				oneSecondTime += Time.deltaTime;
				if(oneSecondTime >= 0.7f)
				{
					oneSecondTime = 0;
					break;
				}
				
				yield return null;
			}
			
			cursor_Select++;
			if(cursor_Select == select_country_types.Length || cursor_Select > select_country_types.Length)
			{
				cursor_Select = 0;
			}

			yield return null;
		}
		
		if(Sprite_Yello_Highlight != null) 	Sprite_Yello_Highlight.gameObject.SetActive(false);
		if(Obj_Click_Finger != null) 		Obj_Click_Finger.SetActive(false);
	}
}
