/*
 * Builds the lobby screens that hang off the UI root that holds UI_Lobby: the extra coin button,
 * My Team with its skill-up and progress screens, the mission lists, the shot derby panel and the
 * exit popup prefab. BuildLobbyScreens is the entry, and the lobby, team select and InPlayManager
 * must be built before it is called. It finds UI_Account under the UI root and the popup manager
 * on the object tagged SceneManager, so both must exist first. Each builder fills a component's
 * fields and wires buttons to handler methods named as strings.
 */
using System;
using UnityEngine;

// The lobby's own screens in _Game_Scn_GameMain: My Team with its skill up, the missions, the lobby's
// "more coins" button, the exit popup prefab that InPlayManager holds, and the developer panel (NetScenes).
public static partial class Scenes
{
	/// <summary>
	/// The order matters: the skill-up bars and Try buttons are named and indexed by it, bar i
	/// being skill i and bar i + 6 that skill's total.
	/// </summary>
	static readonly string[] Skills = { "Speed", "Block", "Steal", "Shoot", "Rebound", "Agility" };

	static partial void BuildLobbyScreens(UI_Lobby lobby, UI_TeamSelect teamSelect, InPlayManager inPlay)
	{
		// The lobby's parent is the UI root, and every screen below is added under it.
		GameObject uiRoot = lobby.transform.parent.gameObject;
		UI_Account account = uiRoot.transform.FindChild("UI_Account").GetComponent<UI_Account>();
		PopupManager popups = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneControl>().popup_manager;
		// The coin button goes beside the coin label, under its parent, but its handler is on the
		// popup manager, not on the account.
		Button("Btn_Coin_More", account.label_Coin.transform.parent.gameObject, popups, "Button_Root_Coin_More");

		lobby.root_MyTeam = BuildMyTeam(uiRoot, lobby, account);
		lobby.root_Mission = BuildMission(uiRoot, account);
		BuildShotDerbyPanel(uiRoot);
		// BuildShotDerbyPanel returns nothing, so the panel is found again by the name it was
		// built with; a name that differs makes FindChild come back empty and the GetComponent
		// access fails.
		lobby.root_ShotDerby = uiRoot.transform.FindChild("UI_ShotDerby").gameObject;
		// The developer panel stays over every screen of the lobby's UI root, the shot derby round too.
		BuildTestPanel(uiRoot, account.gameObject);

		// A prefab (its OnEnable pauses the match): built inactive, made an asset, then active as saved.
		UI_ExitPopUp exit = Add<UI_ExitPopUp>("UI_ExitPopUp", null, false);
		Label("Label_Msg", exit.gameObject, "Exit the game?");
		Button("Btn_ExitYes", exit.gameObject, exit, "ButtonDelegate_Yes");
		Button("Btn_ExitNo", exit.gameObject, exit, "ButtonDelegate_No");
		EngineHost.MarkAsset(exit.gameObject);
		exit.gameObject.SetActive(true);
		// InPlayManager keeps the prefab, not a copy built here.
		inPlay.root_ExitPopUp = exit.gameObject;
	}

	// The three cards (guard, forward, center) with their bars, skill up and the reset popup.
	static GameObject BuildMyTeam(GameObject uiRoot, UI_Lobby lobby, UI_Account account)
	{
		UI_MyTeam myTeam = Add<UI_MyTeam>("UI_MyTeam", uiRoot, false);
		myTeam.root_Lobby = lobby.gameObject;
		// No league select is built (career is not in the game): its way back is the lobby.
		myTeam.root_LeagueSelect = lobby.gameObject;
		// The cards are plain UIInfo_MyTeamPlayer objects, not components; each holds the sprites
		// built under its card object.
		myTeam.info_Guard = Card("Card_Guard", myTeam.gameObject);
		myTeam.info_Forward = Card("Card_Forward", myTeam.gameObject);
		myTeam.info_Center = Card("Card_Center", myTeam.gameObject);
		Button("Btn_SkillGuard", myTeam.gameObject, myTeam, "ButtonDelegate_SkillGuard");
		Button("Btn_SkillForward", myTeam.gameObject, myTeam, "ButtonDelegate_SkillForward");
		Button("Btn_SkillCenter", myTeam.gameObject, myTeam, "ButtonDelegate_SkillCenter");
		Button("Btn_Reset", myTeam.gameObject, myTeam, "ButtonDelegate_Reset");
		Button("Btn_MyTeamBack", myTeam.gameObject, myTeam, "ButtonDelegate_Back");
		myTeam.root_ResetPopup = Obj("Popup_Reset", myTeam.gameObject, false);
		Label("Label_Msg", myTeam.root_ResetPopup, "Reset all your progress?");
		Button("Btn_ResetYes", myTeam.root_ResetPopup, myTeam, "ButtonDelegate_ResetYes");
		Button("Btn_ResetNo", myTeam.root_ResetPopup, myTeam, "ButtonDelegate_ResetNo");

		// Skill up: the card of the team and position (index (team - 1) * 3 + position), two bar sets,
		// a try button a skill and the coin popups; the try runs in the progress popup beside it.
		UI_SkillUp skillUp = Add<UI_SkillUp>("UI_SkillUp", uiRoot, false);
		UI_SkillUpProgress progress = Add<UI_SkillUpProgress>("UI_SkillUpProgress", uiRoot, false);
		skillUp.root_Myteam = myTeam.gameObject;
		skillUp.skillUpProgress = progress;
		myTeam.root_SkillUp = skillUp;
		// Six slots: 0-2 are the blue team's guard, forward and center, and 3-5 are the red
		// team's, in Positions order. For example, i = 4 gives SkillCard_Red_Forward with the
		// sprite card_red_forward.
		skillUp.sprite_CardArray = new UISprite[6];
		progress.sprite_CharacterArray = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			string card = (i < 3 ? "Blue_" : "Red_") + Title(Positions[i % 3]);
			skillUp.sprite_CardArray[i] = Add<UISprite>("SkillCard_" + card, skillUp.gameObject);
			skillUp.sprite_CardArray[i].spriteName = "card_" + card.ToLowerInvariant();
			skillUp.sprite_CardArray[i].enabled = false;
			// The progress screen's character objects use the same index and names as the cards,
			// so slot i on both screens is the same player.
			progress.sprite_CharacterArray[i] = PopupSprite("Character_" + card, progress.gameObject, "character_" + card.ToLowerInvariant());
			progress.sprite_CharacterArray[i].SetActive(false);
		}
		UISprite[] bars = new UISprite[12];
		for (int i = 0; i < 12; i++)
			bars[i] = Add<UISprite>("Bar_" + Skills[i % 6] + (i < 6 ? "" : "_Total"), skillUp.gameObject);
		skillUp.sprite_Speed = bars[0]; skillUp.sprite_Block = bars[1]; skillUp.sprite_Steal = bars[2];
		skillUp.sprite_Shoot = bars[3]; skillUp.sprite_Rebound = bars[4]; skillUp.sprite_Agility = bars[5];
		skillUp.sprite_Speed2 = bars[6]; skillUp.sprite_Block2 = bars[7]; skillUp.sprite_Steal2 = bars[8];
		skillUp.sprite_Shoot2 = bars[9]; skillUp.sprite_Rebound2 = bars[10]; skillUp.sprite_Agility2 = bars[11];
		// Each Try button calls ButtonDelegate_<Skill>Try, so a renamed entry in Skills changes
		// the handler name that UI_SkillUp must have.
		foreach (string skill in Skills)
			Button("Btn_" + skill + "Try", skillUp.gameObject, skillUp, "ButtonDelegate_" + skill + "Try");
		Button("Btn_SkillUpBack", skillUp.gameObject, skillUp, "ButtonDelegate_Back");
		skillUp.root_PopupCoinWill = Obj("Popup_CoinWill", skillUp.gameObject, false);
		Label("Label_Msg", skillUp.root_PopupCoinWill, "Try for 10,000 coins?");
		Button("Btn_SkillTry", skillUp.root_PopupCoinWill, skillUp, "ButtonDelegate_PopupTry");
		Button("Btn_SkillTryBack", skillUp.root_PopupCoinWill, skillUp, "ButtonDelegate_PopupBack");
		skillUp.root_PopupCoinScarce = Obj("Popup_CoinScarce", skillUp.gameObject, false);
		Label("Label_Msg", skillUp.root_PopupCoinScarce, "Not enough coins");
		Button("Btn_ScarceCheck", skillUp.root_PopupCoinScarce, skillUp, "ButtonDelegate_PopupCheck");

		progress.root_SkillUp = skillUp;
		progress.ui_Account = account;
		progress.sprite_ProgressBlack = Add<UISprite>("ProgressBlack", progress.gameObject);
		progress.sprite_Progress = Add<UISprite>("Progress", progress.gameObject);
		// Success and fail are labels, and only their game objects are stored, so the progress
		// screen shows and hides them as objects.
		progress.sprite_Success = Label("Label_Success", progress.gameObject, "SUCCESS").gameObject;
		progress.sprite_Fail = Label("Label_Fail", progress.gameObject, "FAIL").gameObject;
		// The check button is stored as its game object and closes the progress screen through
		// ButtonDelegate_Close.
		progress.button_Check = Button("Btn_SkillCheck", progress.gameObject, progress, "ButtonDelegate_Close").gameObject;
		return myTeam.gameObject;
	}

	static UIInfo_MyTeamPlayer Card(string name, GameObject parent)
	{
		GameObject card = Obj(name, parent);
		UIInfo_MyTeamPlayer info = new UIInfo_MyTeamPlayer();
		info.sprite_Red = Add<UISprite>("Mark_Red", card);
		info.sprite_Red.spriteName = "ball_red";
		info.sprite_Blue = Add<UISprite>("Mark_Blue", card);
		info.sprite_Blue.spriteName = "ball_blue";
		info.sprite_Speed = Add<UISprite>("Bar_Speed", card);
		info.sprite_Block = Add<UISprite>("Bar_Block", card);
		info.sprite_Steal = Add<UISprite>("Bar_Steal", card);
		info.sprite_Shoot = Add<UISprite>("Bar_Shoot", card);
		info.sprite_Rebound = Add<UISprite>("Bar_Rebound", card);
		info.sprite_Agility = Add<UISprite>("Bar_Agility", card);
		return info;
	}

	// The daily tab: a row a daily mission, its claim button passing the row; the challenge tab: a row
	// an achievement in the account's list.
	static GameObject BuildMission(GameObject uiRoot, UI_Account account)
	{
		UI_Mission mission = Add<UI_Mission>("UI_Mission", uiRoot, false);
		mission.ui_Account = account;
		mission.button_Tab = Button("Btn_MissionTab", mission.gameObject, mission, "ButtonDelegate_Tab");
		mission.button_Tab.gameObject.AddComponent<BoxCollider>();
		mission.button_Tab.gameObject.AddComponent<UISprite>();
		Button("Btn_Achievements", mission.gameObject, mission, "ButtonDelegate_Achievement");
		Button("Btn_MissionBack", mission.gameObject, mission, "ButtonDelegate_Back");
		mission.scrollView = Add<UIScrollView>("ScrollView", mission.gameObject);
		mission.root_Daily = Obj("Daily", mission.scrollView.gameObject);
		// There is one daily row for each MissionType value, named Daily0, Daily1 and so on in
		// enum order.
		for (int i = 0; i < Enum.GetValues(typeof(MissionType)).Length; i++)
			MissionRow("Daily" + i, mission.root_Daily, mission, "ButtonDelegate_DailyGet");
		mission.root_Challegne = Obj("Challenge", mission.scrollView.gameObject, false);
		// The row count comes from Account_Manager.instance's achievement list as it stands now,
		// so that instance must exist before the main scene is built; an empty list builds no
		// rows.
		for (int i = 0; i < Account_Manager.instance.GameCenter_Achievement_List.Count; i++)
			MissionRow("Challenge" + i, mission.root_Challegne, mission, "ButtonDelegate_ChallengeGet");
		mission.root_PopupCheck = Obj("Popup_MissionCheck", mission.gameObject, false);
		Label("Label_Msg", mission.root_PopupCheck, "You got the coins!");
		Button("Btn_MissionCheck", mission.root_PopupCheck, mission, "ButtonDelegate_Check");
		return mission.gameObject;
	}

	static void MissionRow(string name, GameObject parent, UI_Mission mission, string method)
	{
		UI_MissionItemInfo row = Add<UI_MissionItemInfo>(name, parent);
		row.label_Coin = Label("Label_Coin", row.gameObject);
		row.label_Desc = Label("Label_Desc", row.gameObject);
		row.label_Progress = Label("Label_Progress", row.gameObject);
		row.button_Get = Button("Btn_Get_" + name, row.gameObject, mission, method);
		row.button_Get.gameObject.AddComponent<UISprite>().spriteName = "btn_get";
		// The indexing expects Button to have set up a delegate with a parameter. The row is
		// passed to the shared handler, which then knows which row's coins were claimed.
		row.button_Get.onClick[0].parameters[0].obj = row;
	}
}
