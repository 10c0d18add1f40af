/*
 * Drives the waiting screen for a two-player shot derby match. OnEnable installs a
 * NetworkHandler_Shotderby on Account_Manager, then either starts a rematch at once or shows the
 * search view. It asks Game Center for a match when this player has no role, and sends match info
 * with a random court once the player is host or guest. ReceivePacket_MatchInfo fills in the other
 * player's name and shows Start to the host only. The Start tap sends a start packet and runs
 * Co_ChangeScene, as ReceivePacket_StartButton also does; that coroutine loads the court, attaches
 * GameLogic_Shotderby, hides the lobby UI and starts the round.
 */
using UnityEngine;
using System.Collections;

public class UI_WaitingRoom : MonoBehaviour
{
	/// <summary>
	/// Set in OnEnable and cleared in OnDisable, so it is null while the room is inactive.
	/// </summary>
	public static UI_WaitingRoom instance = null;

	public GameObject		root_Search;
	public GameObject		root_Match;
	public GameObject		Sprite_Nemo;
	public GameObject		root_NetworkError;

	public GameObject		root_ShotDerbyIngame;

	public GameObject		button_Start;
	public GameObject		button_Retry;
	
	public UILabel			label_Host;
	public UILabel			label_Guest;

	public UI_ShotDerby		ui_Shotderby;

	bool		receiveMatchInfo = false;

	void OnDisable()
	{
		receiveMatchInfo = false;

		instance= null;
		StopAllCoroutines();
	}

	void OnEnable()
	{
		instance	= this;
		if(UI_ShotDerbyIngame.instance != null)
		{
			UI_ShotDerbyIngame.instance.gameObject.SetActive(false);
		}

		// Replaced on every enable; ButtonDelegate_Back sets it back to null.
		Account_Manager.instance.handler	= new NetworkHandler_Shotderby();

		receiveMatchInfo	= false;

		// A rematch skips the search view and the Game Center request and goes straight to the
		// scene change, as if the start packet had arrived.
		if(true == Account_Manager.instance.isReMatchShotDerby)
		{
			Sprite_Nemo.SetActive (false);

			Account_Manager.instance.isShotDerbyEnded			= false;
			ReceivePacket_StartButton();
			return;
		}

		// Search.
		root_Search.SetActive (true);
		root_Match.SetActive (false);

		// Game Center Login ok.
		if (false == Account_Manager.instance.bIsHost && false == Account_Manager.instance.bIsGuest)
		{
			Account_Manager.instance.FindMatch_GameCenterApple();
			button_Retry.SetActive(true);
		}

		// Runs only when a role is already set at enable time; the FindMatch_GameCenterApple
		// request above is not waited on here.
		if(true == Account_Manager.instance.bIsHost || true == Account_Manager.instance.bIsGuest)
		{
			MatchInit();
		}
	}

	public void ButtonDelegate_Back()
	{
		Account_Manager.instance.handler	= null;
		Account_Manager.instance.__OnPlayerDisconnected(GameCenterManager.Player.Alias);
		gameObject.SetActive (false);
	}

	public void ButtonDelegate_Retry()
	{
		// Tears the room down through Back and then re-enables it, so OnEnable runs again with a
		// fresh handler and, if no role is set, a new match request.
		ButtonDelegate_Back();
		gameObject.SetActive (true);
	}

	public void ButtonDelegate_NetworkErrorCheck()
	{
		root_NetworkError.SetActive (false);
		ButtonDelegate_Back();
	}

	///////////////////////////////////////////////////////////////
	void MatchInit()
	{
		// Integer Random.Range excludes the maximum, so court is a valid index into sceneArray;
		// for example, length 4 gives 0 to 3. The same value is stored locally and sent to the
		// peer.
		int court		= Random.Range (0, GameLogic_Shotderby.sceneArray.Length);

		Account_Manager.instance.shootDerbyCourtNum_Multi	= court;
		NetworkProtocol_MatchInfo matchInfo	= new NetworkProtocol_MatchInfo(GameCenterManager.Player.Alias, court);
		matchInfo.send();

		StartCoroutine(Co_DelayMatchInit());
	}

	IEnumerator Co_DelayMatchInit()
	{
		// Shows the match view after a fixed 3 seconds even if no match info has arrived, with
		// only the local name filled in.
		yield return new WaitForSeconds(3.0f);
		root_Search.SetActive (false);
		root_Match.SetActive (true);

		if (true == Account_Manager.instance.bIsHost)
		{
			label_Host.text = GameCenterManager.Player.Alias;
		}

		if (true == Account_Manager.instance.bIsGuest)
		{
			label_Guest.text = GameCenterManager.Player.Alias;
		}
	}

	public void ButtonDelegate_Start()
	{
		// Hidden at the first tap, so a second one cannot start the round twice.
		button_Start.SetActive(false);
		NetworkProtocol_StartButton startButton	= new NetworkProtocol_StartButton();
		startButton.send();

		StartCoroutine(Co_ChangeScene());
	}

	public void ReceivePacket_MatchInfo(string displayName)
	{
		receiveMatchInfo 	= true;
		root_Search.SetActive (false);
		root_Match.SetActive (true);

		// The host sees the guest's name and gets Start; the guest sees the host's name with Start
		// hidden, so only the host can begin.
		if (true == Account_Manager.instance.bIsHost)
		{
			button_Start.SetActive(true);
			label_Guest.text = displayName;
		}
		
		if (true == Account_Manager.instance.bIsGuest)
		{
			button_Start.SetActive(false);
			label_Host.text = displayName;
		}
	}

	public void ReceivePacket_StartButton()
	{
		StartCoroutine(Co_ChangeScene());
	}

	IEnumerator Co_ChangeScene()
	{
		Sound_Manager.Stop_BGM ();
		GameLogic_Shotderby.SceneLoad_Shotderby(true);
		// Yields one frame between the scene load and the tag search; FindWithTag returns null if
		// no active object has the tag, and AddComponent on it would then throw.
		yield return null;

		GameObject root		= GameObject.FindWithTag ("Root_Court");
		GameLogic_Shotderby logic	= root.AddComponent<GameLogic_Shotderby>(); 
		logic.Init_MultiMode();

		ui_Shotderby.root_Court.SetActive (false);
		
		InPlayManager.Instance.ball.gameObject.SetActive (false);
		ui_Shotderby.gameObject.SetActive (false);
		
		root_Search.SetActive (false);
		root_Match.SetActive (false);
		root_NetworkError.SetActive (false);
		
		// This triggers OnDisable and StopAllCoroutines, but the running coroutine still completes
		// its remaining lines because it has no further yield.
		gameObject.SetActive (false);
		UI_Account.instance.gameObject.SetActive(false);
		
		root_ShotDerbyIngame.SetActive (true);
		UI_ShotDerbyIngame.instance.Init_MultiMode();

		// Runs last, after the lobby objects are hidden and the in-game UI is initialised.
		logic.Start_MultiMode();
	}
}
