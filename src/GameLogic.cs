/*
 * Runs a match from start to finish. GameStart shows the in-game UI, hides the court root and
 * places players, then after two seconds hands over control, launches the jump ball and starts the
 * clock. The clock counts each quarter down from 45 seconds, counting only time while
 * inPlay.enableGameTimer is set. At zero it waits for any shot in flight, then runs a quarter
 * break or, once the quarters from InPlayManager are used up, finishes the game.
 */
using UnityEngine;
using System.Collections;

public class GameLogic : MonoBehaviour {
	public InPlayManager inPlay;
	public UI_InGame inGameUI;
	public GameObject inGameUI_ParentObj;
	public GameObject root_Court;

	public UI_JoyStick uiJoystick;

	public int quaterCount;

	int initGameTime = 45; // Quarter length in seconds
	int initQuaterCount = 4; //MaxQuaterCount
  
	void Start () {
		inGameUI = inPlay.root_InGameUI;
		inGameUI_ParentObj = inPlay.root_InGameUI_ParentObj;
	}

	public void GameStart() {
		inGameUI = inPlay.root_InGameUI;
		inGameUI_ParentObj = inPlay.root_InGameUI_ParentObj;

		StartCoroutine(Co_GameStart());
	}

	IEnumerator Co_GameStart() {

		inGameUI_ParentObj.SetActive(true);
		inGameUI.gameObject.SetActive(true);

		yield return null;

		root_Court.SetActive(false);
		inPlay.gameViewCamera.gameObject.SetActive(true);

		// Set Time.
		inPlay.remainedGameTime = initGameTime;
		inGameUI.GameInfo_Init (initGameTime, inPlay.teamName_Me, inPlay.teamName_Enemy);
		inGameUI.GameInfo_Quater(0);
		inGameUI.Show_QuaterText(true, 0);

		inGameUI.PlayerText_SetUserTeamPosition(inPlay.userTeam, inPlay.gameViewCamera.GetComponent<Camera>());
		inPlay.GameStart_SetPlayerPosition();

		Input_Manager.Instance.GameStart();

		inPlay.FadeOutBlackScreen();
		Sound_Manager.PlaySound_InGameBGM();

		yield return new WaitForSeconds(2.0f);

		inGameUI.DontShow_QuaterText(true);

		inPlay.GameStart_SetUserControll();
		
		uiJoystick.Start_BoosterGage();

		yield return StartCoroutine(Co_DelayJumpBall());
		StartCoroutine(Co_GameTimer());
	}

	IEnumerator Co_DelayJumpBall() {
		inPlay.playState = StateDictionary.PlayState.READY;

		yield return new WaitForSeconds(0.5f);

		// READY becomes JUMP_BALL only if nothing else changed the state in the half second; the
		// jump ball launches either way.
		if (inPlay.playState == StateDictionary.PlayState.READY) {
			inPlay.playState = StateDictionary.PlayState.JUMP_BALL;
		}

		Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Start);
		inPlay.LaunchJumpBall(inPlay.ball.transform.position);
	}

	public int getCurrentQuater() {
		// Quarters played: with 4 quarters and 3 remaining it returns 1.
		return (initQuaterCount - quaterCount);
	}

	IEnumerator Co_GameTimer () {
		initQuaterCount = InPlayManager.quaterCount;

		int timeSecond = initGameTime;
		quaterCount = initQuaterCount;


		while (true) {
			inGameUI.GameInfo_Time(timeSecond);
			inPlay.remainedGameTime = timeSecond;

			if (timeSecond <= 0) {
				quaterCount--;
				// Reset to 46 because the one-second wait and the decrement still follow, so the
				// next quarter first shows 45.
				timeSecond = initGameTime + 1;
				inPlay.remainedGameTime = timeSecond;

				// Wait for Quater End Shoot Play
				while(inPlay.ball.state == StateDictionary.BallState.SHOOTING_BALL || inPlay.isPlayingSpecialShootAni) {
					yield return null;
				}

				if (quaterCount <= 0) {
					break;
				} else {
					// toQuater is the 0-based quarter about to start: with 4 quarters, the first
					// expiry leaves quaterCount at 3 and passes 1.
					yield return StartCoroutine(Co_QuaterChange(initQuaterCount - quaterCount));
				}
			} else if (timeSecond <= 5) {
				Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_AlarmCount);
			}

			float oneSecondTime = 0f;
			// Only time with the timer enabled counts, so breaks freeze the clock, and any
			// overshoot past one second is dropped.
			while(true) {
				if(inPlay.enableGameTimer) {
					oneSecondTime += Time.deltaTime;
				}

				if(oneSecondTime >= 1f) {
					break;
				}

				yield return null;
			}

			timeSecond -= 1;
        }
		
		Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_AlaramFinish);
		inPlay.GameFinish();

		inPlay.gameRule.GameRule_OffenseSecondClear();
	}

	IEnumerator Co_QuaterChange(int toQuater) {
		inGameUI.Show_QuaterText(false, toQuater - 1);

		// The clock and game events stay off for the whole break, three seconds before the court
		// change and two after.
		inPlay.enableGameTimer = false;

		inPlay.gameRule.Quater_End();
		inPlay.ball.Set_QuaterEnd();
		inPlay.userTeam.BoosterOff();

		UI_GameEvent.Instance.enableEvent = false;

		Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Change);

		yield return new WaitForSeconds(3.0f);
		inPlay.Court_Change();
		inPlay.gameRule.Quater_Start();

		inGameUI.DontShow_QuaterText(false);
		inGameUI.Show_QuaterText(true, toQuater);

		inGameUI.GameInfo_Time(initGameTime);
		inGameUI.GameInfo_Quater(toQuater);

		inPlay.gameViewCamera_SideView.Set_Trans();

		yield return new WaitForSeconds(2.0f);
		inGameUI.DontShow_QuaterText(true);

		inPlay.enableGameTimer = true;

		UI_GameEvent.Instance.enableEvent = true;
	}
}
