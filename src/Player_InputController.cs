using UnityEngine;

/// <summary>
/// Connects the joystick and buttons to the selected player, switching between user control and AI.
/// </summary>
public class Player_InputController : MonoBehaviour
{
	/// <summary>
	/// AI 시스템 (상태별 수행할 수 있는 액션)
	/// </summary>
	public AISystem aiSystem;
	
	/// <summary>
	/// 선수 기본 정보
	/// </summary>
	public _PlayerInfo player;
	
	/// <summary>
	/// 소유한 팀의 색과 동일한 선수 밑의 이펙트 프리팹
	/// </summary>
	public GameObject selectedEffectPrefab;
	private GameObject selectedSprite;
	
	/// <summary>
	/// 마지막으로 스틸 시도한 시간
	/// </summary>
	float prevTryStealTime;
	
	void Start ()
	{
	}
	

	/// <summary>
	/// 유저 입력으로 조종모드 변경
	/// </summary>
	public void ChangeTo_UserInput()
	{
		if(UI_GameEvent.Instance == null)
			return;
		
		//선택된 effect sprite 활성화
		this.Show_SelectedSprite();
		
		player.curUserInput = true;
		
		player.gameObject.GetComponent<LocatorHUD>().enabled = true;
		
		//AI 상태 삭제
		this.aiSystem.ChangeTo_UserInput();
		
		//유저 입력 함수 제거
		this.Remove_UIEventDelegate();
		
		//유저 입력 함수 등록
		this.Register_UIEventDelegate();

		//유저 팀 선수 선택 되었을 경우 
		UI_InGame.instance.PlayerText_SetSelectedPlayer(player);
	}
	
	/// <summary>
	/// 선수 밑에 깔리는 원판 배치
	/// </summary>
	public void Show_SelectedSprite()
	{
		// The sprite is created once, then only toggled on later calls.
		if(selectedSprite != null)
		{
			//재활용
			selectedSprite.SetActive(true);
		}
		else
		{
			//새로 생성
			selectedSprite = Instantiate(this.selectedEffectPrefab);
			selectedSprite.transform.parent = this.transform;
			// It sits 0.02 above the player's origin and is turned 90° about x.
			selectedSprite.transform.localPosition = new Vector3(0.0f, 0.02f, 0.0f);
			selectedSprite.transform.localScale = Vector3.one;
			selectedSprite.transform.localEulerAngles = new Vector3(90.0f, 0.0f, 0.0f);
			
			Material selectedMat = player.inPlay.mat_SelectedPlayer;
			
			//이펙트에 material 붙이기
			selectedSprite.GetComponent<Renderer>().material = selectedMat;
		}
	}
	
	public void DontShow_SelectedSprite()
	{
		//끄기
		if(selectedSprite != null)
		{
			selectedSprite.SetActive(false);
		}
	}

	/// <summary>
	/// AI 제어모드로 변경(UI 입력 처리 X)
	/// </summary>
	public void ChangeTo_AI()
	{
		if(UI_GameEvent.Instance == null)
			return;
		
		//선택된 Effect Sprite 비활성화
		this.DontShow_SelectedSprite();
				
		player.curUserInput = false;
		
		player.gameObject.GetComponent<LocatorHUD>().enabled = false;
		
		//AI 상태 등록
		this.aiSystem.ChangeTo_AI();

		//유저 입력 함수 제거	
		this.Remove_UIEventDelegate();
	}
	
	
	private void Remove_UIEventDelegate()
	{
		UI_GameEvent.Instance.RemoveDelegate_Move(UIEvent_Move);		
		UI_GameEvent.Instance.RemoveDelegate_Action(UIEvent_Action);		
	}
	
	private void Register_UIEventDelegate()
	{
		UI_GameEvent.Instance.RegisterDelegate_Move(UIEvent_Move);		
		UI_GameEvent.Instance.RegisterDelegate_Action(UIEvent_Action);
	}

	/// <summary>
	/// 선수 이동
	/// </summary>
	/// <param name='moveDir'>
	/// Move dir.
	/// </param>
	/// <param name='pressed'>
	/// Pressed.- 처음엔 true 끝나면 false
	/// </param>
	private void UIEvent_Move(Vector3 moveDir, bool pressed)
	{
		//앞 혹은 뒤로 연산 체크
		if (this.player.inPlay.gameObject.GetComponent<GameLogic>().getCurrentQuater() == 1 ||
		   this.player.inPlay.gameObject.GetComponent<GameLogic>().getCurrentQuater() == 3)
		{
			// Quarters 1 and 3 flip the stick direction. Combined with the south-goal flip below,
			// two flips cancel out.
			moveDir *= -1;
		}
		
		//소유 팀 선택
		if(player.team.isUserTeam && this.player.inPlay.curUserTeamGoal 
			== StateDictionary.TeamID.SOUTH_TEAM)
		{
			moveDir = moveDir * -1;
		}
		
		// Checked only after the flips, so the flips happen even when the input is then ignored.
		if (this.aiSystem == null || this.aiSystem.currentState == null)
			return; //오류
		
		//배틀 상태 벗어나면 처리 X
		if(!this.aiSystem.currentState.Check_CanUserInputAction(UIEventEnum_Action.UIGameEvent_Move))
			return;
		
		//버튼 선택 시 true
		if (!pressed)
		{
			//이동 처리 x
			player.movingControl.Stop();
		}
		else
		{
			Vector3 leftTop = player.zoneSystem.leftTop.position;
	        Vector3 rightBottom = player.zoneSystem.rightBottom.position;
	        
			// Aims 5 units ahead along the stick, clamped to the zone rectangle, and is re-aimed
			// on every event while held.
			Vector3 destination = player.transform.position + moveDir * 5.0f;
	        destination.z = Mathf.Clamp(destination.z, rightBottom.z, leftTop.z);
	        destination.x = Mathf.Clamp(destination.x, leftTop.x, rightBottom.x);
	        
		    player.movingControl.MoveTo(destination);
		}
	}

	/// <summary>
	/// 선수 액션
	/// </summary>
	/// <param name='action'>
	/// 버튼 입력
	/// </param>
	private void UIEvent_Action(UIEventEnum_Action action)
	{
		//부스터 처리
		if(action == UIEventEnum_Action.UIGameEvent_DbuttonPress)
		{
			player.team.BoosterOn();
			return;
		}
		else if(action == UIEventEnum_Action.UIGameEvent_DbuttonRelese)
		{
			player.team.BoosterOff();
			return;
		}

		if (this.aiSystem == null || this.aiSystem.currentState == null)
			return; //오류
		
		//인풋 가능 
		if(!this.aiSystem.currentState.Check_CanUserInputAction(action))
			return;
		
		// Every team state other than OFFENSE takes the defense buttons.
		if(player.team.actionState != StateDictionary.TeamActionState.OFFENSE)
		{
			//수비 상황 액션
			if(action == UIEventEnum_Action.UIGameEvent_Abutton)
			{
				//선수 교체
				this.DefenseAction_ChangeNearestPlayer();
			}
			else if(action == UIEventEnum_Action.UIGameEvent_Bbutton)
			{
				this.DefenseAction_TrySteal();//스틸
			}
			else if(action == UIEventEnum_Action.UIGameEvent_CbuttonPress)
			{
				this.DefenseAction_Jump();
			}
		}
		else if(player.team.actionState == StateDictionary.TeamActionState.OFFENSE)
		{
			//공격 상황 액션
			if(action == UIEventEnum_Action.UIGameEvent_CbuttonPress)
			{	
				this.OffenseAction_Shoot();
			}
			else if(action == UIEventEnum_Action.UIGameEvent_Abutton ||
					action == UIEventEnum_Action.UIGameEvent_Bbutton)
			{
				this.OffenseAction_Pass(action);
			}
		}


	}
	
	/// <summary>
	/// 스틸 시도
	/// </summary>
	private void DefenseAction_TrySteal()
	{
		// realtimeSinceStartup ignores timeScale. Because the test is <=, a press at exactly the
		// cooldown is still refused. With prevTryStealTime starting at 0, presses in the first
		// cooldown span are also refused.
		if (Time.realtimeSinceStartup - prevTryStealTime <= this.player.stealUserCoolTime)
			return; //쿨타임
		
		prevTryStealTime = Time.realtimeSinceStartup;
		
		//스틸 애니메이션 재생
		this.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_STEAL, true);
	}
	
	/// <summary>
	/// 패스
	/// </summary>
	private void OffenseAction_Pass(UIEventEnum_Action buttonEnum)
	{		
		//볼 소유하고 있을 경우
		if(!player.havingBall)
			return;
		
		//패스 받을 선수 체크
		if(player.team.receivePlayer_A == null || player.team.receivePlayer_B == null)
		{
			// Receivers are refreshed when either slot is empty.
			player.team.Set_ReceivePlayer();
		}
		
		_PlayerInfo playerData = null;
		//버튼 입력 값에 따른 패스
		if(buttonEnum == UIEventEnum_Action.UIGameEvent_Abutton)
		{
			//A버튼
			if(player.team.receivePlayer_A != null &&
			   player.team.receivePlayer_A.gameObject.activeInHierarchy == true)
			{
				//선수 할당
				playerData = player.team.receivePlayer_A;
				
				// The passer takes over the used slot, so the same button passes the ball back.
				player.team.receivePlayer_A = player;
			}
		}
		else if(buttonEnum == UIEventEnum_Action.UIGameEvent_Bbutton)
		{
			//B버튼
			if(player.team.receivePlayer_B != null &&
			   player.team.receivePlayer_B.gameObject.activeInHierarchy == true)
			{
				//선수 할당
				playerData = player.team.receivePlayer_B;
				
				player.team.receivePlayer_B = player;
			}
	
		}
		
		//받을 선수 할당 체크
		if(playerData != null)
		{
			// If the chosen receiver is missing or inactive, the button does nothing.
			player.team.passReceiver = playerData;
			
			this.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_PASS, true);
		}
		
	}
	
	/// <summary>
	/// 슛
	/// </summary>
	private void OffenseAction_Shoot()
	{
		//볼 소유하고 있을 경우에만 슈팅!!
		if(!player.havingBall)
		{
			return;
		}
		
		this.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_SHOOT, true);
	}
	
	/// <summary>
	/// 블럭 점프
	/// </summary>
	private void DefenseAction_Jump()
	{
		//볼 슈팅 상황 체크
		_PlayerInfo ballOwner = player.team.enemyTeam.ballOwner;
		if(ballOwner != null)
		{
			if(ballOwner.havingBall && ballOwner.aiSystem.currentState.stateEnum == StateDictionary.AIState.AISTATE_SHOOT)
			{
				float distance = (player.transform.position - ballOwner.transform.position).magnitude;
				// A shooting ball owner within 2 units gets a block; anything else becomes an air
				// grab.
				if(distance <= 2f)
				{
					this.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_BLOCK, true);
				}
				else
				{
					this.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_TRYAIRGRAB, true);
				}
			}
			else
			{
				this.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_TRYAIRGRAB, true);
			}
		}
		else
		{
			this.aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_TRYAIRGRAB, true);
		}
	}
	
	/// <summary>
	/// 선수 바꾸기 - 수비에서 변경
	/// </summary>
	private void DefenseAction_ChangeNearestPlayer()
	{
		//공에 가까워지는 애로 선수 변경
		if (player.team.closestToTheBall == null || player.nearestTeamMate == null)
			return;
		
		// No switching before play starts or during a jump ball.
		if(this.player.inPlay.playState == StateDictionary.PlayState.READY || 
		   this.player.ball.state == StateDictionary.BallState.JUMP_BALL)
		{
			return;
		}
		
		_PlayerInfo changePlayer = null;
		// Picks the player closest to the ball, or the nearest teammate when that is already this
		// player.
		if (player.team.closestToTheBall != player)
		{
			changePlayer = player.team.closestToTheBall;
		}
		else
		{
			changePlayer = player.nearestTeamMate;
		}
		
		//새로운 유저 입력 player로 변경
		player.team.Change_UserInput(changePlayer);
	}
}
