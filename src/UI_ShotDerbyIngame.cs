using UnityEngine;

/// <summary>
/// The shot derby HUD and result screens (single and multi).
/// The HUD shows the time (or the fever time), the score, the combo, the fever gauge, the miss item
/// and the type of each shot; the result shows the score and the coins, and its buttons go through
/// GameLogic_Shotderby's Result_ handlers. instance is set in Awake and kept while the object is off.
/// </summary>
public class UI_ShotDerbyIngame : MonoBehaviour {

	public static UI_ShotDerbyIngame instance;

	public GameObject root_Single;
	public GameObject root_Multi;
	public GameObject root_Sync;
	public GameObject root_Fever;
	public GameObject root_SingleResult;
	public GameObject root_MultiResult;

	public UILabel label_Timer;
	public UISprite sprite_Timer;
	public UILabel label_Score;
	public UILabel label_MyScore;
	public UILabel label_EnemyScore;
	public UILabel label_Combo;
	public UILabel label_GoalType;
	public UILabel label_Special;
	public UISprite sprite_FeverGage;
	public GameObject sprite_MissItem;

	public UILabel label_ResultScore;
	public UILabel label_ResultGold;
	public GameObject sprite_NewRecord;

	public UILabel label_MultiResultScore;
	public UILabel label_MultiResultGold;
	public UILabel label_WinPoint;
	public UILabel label_ChangedPoint;
	public GameObject[] sprite_WinOrder;	// win, lose, draw

	void Awake()
	{
		instance = this;
	}

	void Init_Common()
	{
		root_Fever.SetActive(false);
		root_SingleResult.SetActive(false);
		root_MultiResult.SetActive(false);

		label_Combo.gameObject.SetActive(false);
		label_GoalType.gameObject.SetActive(false);
		label_Special.gameObject.SetActive(false);
		sprite_FeverGage.fillAmount = 0;

		// The miss item is shown while it can still save a combo.
		sprite_MissItem.SetActive(GameLogic_Shotderby.instance.useItemMiss);
	}

	public void Init_SingleMode()
	{
		Init_Common();
		root_Single.SetActive(true);
		root_Multi.SetActive(false);
		root_Sync.SetActive(false);

		label_Score.text = "0";
	}

	public void Init_MultiMode()
	{
		Init_Common();
		root_Single.SetActive(false);
		root_Multi.SetActive(true);
		// Shown until both players are ready (GameLogic_Shotderby.SyncStart).
		root_Sync.SetActive(true);

		Set_MultiScore(0, 0);
	}

	public void StartGame()
	{
		Show_Text(label_GoalType, "Start!");
	}

	public void Set_Timer(float remainTime, float maxTime)
	{
		if(remainTime < 0)
		{
			remainTime = 0;
		}

		label_Timer.text = ((int)remainTime).ToString();
		sprite_Timer.fillAmount = remainTime / maxTime;
	}

	/// <summary>
	/// comboCount is -1 with no streak and 0 after the first make, so the combo shows from the second
	/// make on, as "Combo 1".
	/// </summary>
	public void Set_Combo(int comboCount)
	{
		if(comboCount < 1)
		{
			label_Combo.gameObject.SetActive(false);
			return;
		}

		Show_Text(label_Combo, "Combo " + comboCount);
	}

	public void Set_UseMissItem()
	{
		sprite_MissItem.SetActive(false);
	}

	public void Set_GoalTypeText(ShotderbyGoalType goalType)
	{
		string text = "";
		switch(goalType)
		{
		case ShotderbyGoalType.GoalType_Clean:	text = "Clean Shot!";	break;
		case ShotderbyGoalType.GoalType_Bank:	text = "Bank Shot!";	break;
		case ShotderbyGoalType.GoalType_Normal:	text = "Nice Shot!";	break;
		case ShotderbyGoalType.GoalType_Miss:	text = "Miss";			break;
		case ShotderbyGoalType.GoalType_Oops:	text = "Oops";			break;
		}

		Show_Text(label_GoalType, text);
	}

	public void GoalSuccess_Single(ShotderbyGoalType goalType, int score, bool isSpecial)
	{
		label_Score.text = score.ToString();
		Set_GoalTypeText(goalType);

		if(isSpecial == true)
		{
			Show_Text(label_Special, "x2");
		}
		else
		{
			label_Special.gameObject.SetActive(false);
		}
	}

	public void Set_MultiScore(int myScore, int enemyScore)
	{
		label_MyScore.text = myScore.ToString();
		label_EnemyScore.text = enemyScore.ToString();
	}

	public void Set_FeverGage(float gage)
	{
		sprite_FeverGage.fillAmount = gage;
	}

	public void Start_FeverMode()
	{
		root_Fever.SetActive(true);
		sprite_FeverGage.fillAmount = 1;
	}

	public void End_FeverMode()
	{
		root_Fever.SetActive(false);
		sprite_FeverGage.fillAmount = 0;
	}

	public void Init_SingleResult(int score, int gold, bool isNew)
	{
		root_Single.SetActive(false);
		root_SingleResult.SetActive(true);

		label_ResultScore.text = score.ToString();
		label_ResultGold.text = gold.ToString();
		sprite_NewRecord.SetActive(isNew);
	}

	/// <summary>
	/// winOrder: 0 win, 1 lose, 2 draw. changedPoint is what the win points changed by.
	/// </summary>
	public void Init_MultiResult(int score, int gold, int winPoint, int changedPoint, int winOrder)
	{
		root_Multi.SetActive(false);
		root_Sync.SetActive(false);
		root_MultiResult.SetActive(true);

		label_MultiResultScore.text = score.ToString();
		label_MultiResultGold.text = gold.ToString();
		label_WinPoint.text = winPoint.ToString();
		label_ChangedPoint.text = "+" + changedPoint;

		for(int i = 0; i < sprite_WinOrder.Length; i++)
		{
			sprite_WinOrder[i].SetActive(i == winOrder);
		}
	}

	// The result's buttons.
	public void ButtonDelegate_Restart()
	{
		GameLogic_Shotderby.instance.Result_Restart();
	}

	public void ButtonDelegate_MultiRestart()
	{
		GameLogic_Shotderby.instance.Result_MultiRestart();
	}

	public void ButtonDelegate_Lobby()
	{
		GameLogic_Shotderby.instance.Result_Lobby();
	}

	public void ButtonDelegate_Mode()
	{
		GameLogic_Shotderby.instance.Result_Mode();
	}

	// Shows the label with text, popping it up from half its size.
	void Show_Text(UILabel label, string text)
	{
		label.text = text;
		label.gameObject.SetActive(true);
		label.transform.localScale = Vector3.one * 0.5f;
		TweenScale.Begin(label.gameObject, 0.2f, Vector3.one);
	}
}
