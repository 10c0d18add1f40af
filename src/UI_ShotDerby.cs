using UnityEngine;
using System.Collections;

/// <summary>
/// The shot derby screen, opened from the lobby: the best score, the items, single play and the
/// two-player waiting room. After a result's Restart the next round starts at once.
/// </summary>
public class UI_ShotDerby : MonoBehaviour {

	public GameObject root_Court;
	public GameObject root_Lobby;
	public GameObject root_ShotDerbyIngame;
	public GameObject root_WaitingRoom;

	public UILabel label_BestScore;

	// The items chosen for the next round, each with its check mark.
	public GameObject check_ItemPoint;
	public GameObject check_ItemTime;
	public GameObject check_ItemMiss;
	public GameObject check_ItemClean;

	bool useItemPoint = false;
	bool useItemTime = false;
	bool useItemMiss = false;
	bool useItemClean = false;

	void Awake()
	{
		if(GameLogic_Shotderby.isRestart == false && GameLogic_Shotderby.isShotderbyUI == false)
		{
			gameObject.SetActive(false);
		}
	}

	void OnEnable()
	{
		root_Court.SetActive(true);
		label_BestScore.text = Account_Manager.instance.gameData.shotderbySingleBestScore.ToString();
		Set_ItemChecks();

		if(GameLogic_Shotderby.isRestart == true)
		{
			GameLogic_Shotderby.isRestart = false;
			root_Lobby.SetActive(false);
			ButtonDelegate_Single();
		}

		if(GameLogic_Shotderby.isShotderbyUI == true)
		{
			GameLogic_Shotderby.isShotderbyUI = false;
			root_Lobby.SetActive(false);
		}

		if(GameLogic_Shotderby.isMultiRestart == true)
		{
			GameLogic_Shotderby.isMultiRestart = false;
			ButtonDelegate_Multi();
		}
	}

	public void ButtonDelegate_Single()
	{
		StartCoroutine(Co_ChangeScene());
	}

	// Two players: the waiting room opens over this screen and starts the round itself.
	public void ButtonDelegate_Multi()
	{
		root_WaitingRoom.SetActive(true);
	}

	public void ButtonDelegate_Back()
	{
		root_Court.SetActive(false);
		gameObject.SetActive(false);
		root_Lobby.SetActive(true);
	}

	public void ButtonDelegate_ItemPoint()
	{
		useItemPoint = !useItemPoint;
		Set_ItemChecks();
	}

	public void ButtonDelegate_ItemTime()
	{
		useItemTime = !useItemTime;
		Set_ItemChecks();
	}

	public void ButtonDelegate_ItemMiss()
	{
		useItemMiss = !useItemMiss;
		Set_ItemChecks();
	}

	public void ButtonDelegate_ItemClean()
	{
		useItemClean = !useItemClean;
		Set_ItemChecks();
	}

	void Set_ItemChecks()
	{
		check_ItemPoint.SetActive(useItemPoint);
		check_ItemTime.SetActive(useItemTime);
		check_ItemMiss.SetActive(useItemMiss);
		check_ItemClean.SetActive(useItemClean);
	}

	IEnumerator Co_ChangeScene()
	{
		Sound_Manager.Stop_BGM();
		GameLogic_Shotderby.SceneLoad_Shotderby(false);
		// Waits one frame for the loaded court, so the object tagged Root_Court can be found.
		yield return null;

		GameObject root = GameObject.FindWithTag("Root_Court");
		GameLogic_Shotderby logic = root.AddComponent<GameLogic_Shotderby>();
		logic.useItemPoint = useItemPoint;
		logic.useItemTime = useItemTime;
		logic.useItemMiss = useItemMiss;
		logic.useItemClean = useItemClean;
		logic.Init_SingleMode();

		root_Court.SetActive(false);
		InPlayManager.Instance.ball.gameObject.SetActive(false);

		// After this the screen is off and its coroutines stop; the steps below still run, with no
		// further yield.
		gameObject.SetActive(false);
		UI_Account.instance.gameObject.SetActive(false);

		root_ShotDerbyIngame.SetActive(true);
		UI_ShotDerbyIngame.instance.Init_SingleMode();

		logic.Start_SingleMode();
	}
}
