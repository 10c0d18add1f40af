using UnityEngine;

//***************************************************
//시스템 관리
//***************************************************
public class StateDictionary
{
	// 플레이 상태
	public enum PlayState
	{
		NONE,		// 초기값.
		ERROR,		// 에러발생
		LOADING,	// 로딩중
		READY,		// 로딩이(들이) 끝나고 난 상태
		JUMP_BALL,		// 점프볼
		PLAY,		// 시합 중 상태
		PAUSED,		// 일시 정지 상태
		GAMEOVER,	// 시합이 끝난 상태
	};

	// 게임 모드 상태
    public enum GameModeState
	{
		NONE,        /// 초기값
		SINGLE,      /// 일대일 대전 모드
		CAREER,      /// 커리어 모드
		VS_MATCH,    /// VS-Match
	};
	
	// 리로드 상태
    public enum ReloadModeState
	{
        NONE,
        SINGLE_RESTART,        /// 게임 재시작 
        SINGLE_LOBBY,          /// 로비로
        SINGLE_NEXT_STAGE,     /// 다음 스테이지

        CAREER_RESTART,        /// 커리어 게임 재시작
        CAREER_LOBBY,          /// 로비로
        CAREER_NEXT_STAGE,     /// 다음 스테이지 
    
        VS_MATCH_RESTART,      /// VS-Match 게임 재시작
        VS_MATCH_LOBBY,        /// 로비로
        VS_MATCH_NEXT_STAGE    /// 다음 스테이지
	};
	
	// 팀 ID
    public enum TeamID
	{
		NONE,           // Invalid
		NORTH_TEAM,     // 그래픽적으로 북쪽을(BG기준 위쪽) 향하고 있는 팀
		SOUTH_TEAM,     // 그래픽적으로 남쪽을(BG기준 아래쪽) 향하고 있는 팀
	};

    #region 2014-12-04 새 AI 구조에 맞게 추가됨
    /// <summary>
    /// Where a player is moving during AI play.
    /// </summary>
    public enum MovingState
    {
        NONE,                   //이동 행위 없음
        TO_THE_BALL,            //볼을 향해 이동
        TO_OPEN_SPACE,          //공격차례 때 빈 곳으로
        TO_ENEMY_GOAL,          //적 골대를 향해
        TO_OUR_GOAL,            //우리편 골대를 향해
        TO_TEAM_MATE,           //팀원을 향해
        TO_RECEIVING_BALL,      //공을 받으러 이동
    }

    public enum TeamActionState
    {
        NONE,
        IDLE,                    //공수시도 없이 대기
        JUMP_BALL,               //점프볼
        OFFENSE,                 //공격
        DEFENSE,                 //수비
        RACE,                    //Throwing the ball
    }

    public enum TeamOffenseState
    {
        NONE,
    }

    public enum TeamDefenseState
    {
        NONE,
    }
    #endregion

    #region 2014-02-07
    // AI상태
    public enum AIState
    {
        AISTATE_NONE,
        AISTATE_BACKCOURT,		// 백코드로 돌아가는 중
				AISTATE_BLOCK,				// Block Shoot
        AISTATE_CHASETHEBALL,	// (공따라 이동중인 상태)
        AISTATE_DRIBBLE,			// Dribbling
				// You Should Consider Dribbling Damaged.
				AISTATE_DRIBBLEDAMAGED,//	(볼을 잡은 직후 무슨 일이 있었지)
				AISTATE_GRABTHEBALL,	// (공을 잡은 직후)
        AISTATE_MANMARKING,		// Stop the Opposite player.
				AISTATE_PASS,					// Have Ball, want to Pass.
				AISTATE_ROAMING,			// 말 그대로 Roaming..(Ball not, Chance not, Defence not, Race Not)
				AISTATE_SHOOT,				// Eh.. Maybe... want Shoot
				AISTATE_STEAL,				// Steal Mode => Next State Try Steal
				AISTATE_TRYAIRGRAB,		// Try Air Bal Grab
				AISTATE_QUATEREND,		// Stop Play
				AISTATE_QUATERSTART,	// 코드에도 없는 상태임. 무시해도 됨.
				AISTATE_RECEIVE,			// 패스를 받는 상황
				AISTATE_RESULT,				// The End of the Game.
    }
    #endregion

    /// <summary>
    /// NONE is 100, so the three real positions keep the values 0 to 2, which can serve as indexes.
    /// </summary>
    public enum PlayerPosition
    {
        GUARD,                // 가드
        FORWARD,          // 포워드
        CENTER,              // 센터
        NONE = 100,
    }

    // 플레이어 개인이 갖는 동작 상태(테스트 결과로 나온 에니메이션에 따른 것)
    public enum PersonalActionState
    {
        NONE,
        BALL_KEEPING,            // 공을 잡고 있음 (패스, 슈팅)
        DRIBBLE,            // 드리블
        LOOKING_FOR_PASS_RECEIVER,          // 패스 받음 (공 받음)
        SHOOT,              // Shot
        MANMARKING,         // Marking
        PASS,               // Pass
    }

    // 플레이어 개인의 컨트롤 상태
    public enum ControlState
    {
        NONE,
        USER_CONTROL,       // 유저 컨트롤
        AI_CONTROL,         // AI 컨트롤
    }

    // PlayerAnimationState 
    public enum PlayerAnimationState
    {
        None,
        
        // Common Idle State
        Idle,
        Run,
        Jump,             // Idle
        Jump_Rebound, // Idle
        Steal,			  // Idle
        
        // Ball 가지고 있을 때
         Dribble_RunCheck,      // 드리블 후 막혔을 때 사용.
        Dribble_Run,              // 드리블 하고 있을 때.
        Dribble_Idle,             // 공 가지고 있을 때의 일반 idle 상태
        Dribble_Damaged,       // 드리블 당했을 때.
        
        LiftUpBall,       // 공 잡은 직후의 모션
        Receive,          // 공 받을 때. (패스 받을 때. )
        
        // Ball 없을 때
        Marking,         // 우리는 상대방 선수와 맞 달라 붙어 은근히 강압 적인 마킹.
        Marking_Sway,       //	Marking 상태에서 슈팅 하려는 프로세스 나오면 살짝 Idle 변경
        
        // Attacking
        Pass,             // 정상적인 패스.
        Throw,            // 바운딩, Lob Pass 둘다 이걸 이용
        
        // 슈팅 종류 
        Shoot,            // 슈팅 종류는 Shoot 에니메이션이 시작되면 슈팅 종류와 구역에 따라 각각 다른 모션을 합성한다 (예: GuardShoot + Fadeway)
        Shoot_Fake,       // 그런 슈팅 종류는 다음과 같다.
        Shoot_DoubleClutch,
        Shoot_Fadeway,
        Shoot_Hook,
        Shoot_ForwardDunk,
        Shoot_ForwardDunkLong,
        Shoot_CenterTwoHandDunk,
        Shoot_CenterOneHandDunk,
        Shoot_CenterDunkLong,
        
        ReultWin_Center,
        ReultWin_Forward,
        ReultWin_Guard,
        ReultLost_Center,
        ReultLost_Forward,
        ReultLost_Guard,

		Shoot_NewDunk1,
		Shoot_NewDunk2,

		Fever_Shoot,
	};

	#region 2014-02-11
	/// <summary>
	/// Who the ball belongs to or how it is moving; the NORTH and SOUTH members go with the TeamID
	/// teams.
	/// </summary>
	public enum BallState
	{
		NONE,
		JUMP_BALL,		// 사용 안 함.
		SHOOTING_BALL,	// 슈팅 된 공이 격자판 밖으로 나갈 때까지.
		BELONG_TO_NORTH,		// 북측 팀의 누군가에게 속했다.
		BELONG_TO_SOUTH,		// 남측 팀의 누군가에게 속했다.
		FREE,			// 아직 누구에게도 속한 바 없는 자유로운 공.
		PASS,				// 패스 중인 볼.
		BOUNDPASS,			// 바운드 패스 중인 볼.
		OUT_OF_PLAY,	// 경기 범위를 벗어나 누구에게도 속하지 않음. ***
		THROW_IN_NORTH,	// 경기 범위를 벗어나 북측 팀에 스로인 하는 볼.
		THROW_IN_SOUTH,	// 경기 범위를 벗어나 남측 팀에 스로인 하는 볼.
	}
	#endregion
		
	// Ball GrabState
    public enum BallGrabState
	{
        NONE,
        LIFT_UP,             // 직접 잡기
        DIRECT_RECEIVE,      // 가까이서 받기
        AIR_CATCH,           // 허공에서 뺏어 잡기
	}
	
	
	// 공을 가지고 있는 플레이어가 할수 있는 행동
    public enum DetectingState
	{
        NONE,
        DETECTED,        // 적을 발견. 관찰 상태 시작
        PRE_LOST,        // 이전 조건은 만족하고, 잡기 가능 범위 밖일 때 계속 카운팅 돌림.
		LOST,            // 잃어버림.
	}

	// 공을 갖고있는 선수의 패스 방법
    public enum PassWayState
	{
        NONE,
        BOUND_PASS,
        DIRECT_PASS,
        ARIRANG_PASS,          // 아리랑 패스
    }	
    
   #region 2014-02-21
	// Player Country
	public enum Player_Country
	{
		UNKNOWN = 0,	// 제일 처음 Index Setting	
		ARGENTINA,		
		BRAZIL,			
		CANADA,			
		CHINA,			
		FRANCE,			
		JAPAN,			
		PHILIPPHINE,	
		SPAIN,			
		TAIWAN,
		USA,
	};

	#region 2014-03-10(Bind Player Model Prefab Index)
	/// <summary>
	/// Three models per colour in center, guard, forward order, starting at 1; None is 0.
	/// </summary>
	public enum PlayerModelType
	{
		PlayerModel_None = 0,
		PlayerModel_RedCenter,
		PlayerModel_RedGuard,
		PlayerModel_RedForward,
		PlayerModel_BlueCenter,
		PlayerModel_BlueGuard,
		PlayerModel_BlueForward,
		PlayerModel_GreenCenter,
		PlayerModel_GreenGuard,
		PlayerModel_GreenForward,
		PlayerModel_OrangeCenter,
		PlayerModel_OrangeGuard,
		PlayerModel_OrangeForward,
		PlayerModel_PurpleCenter,
		PlayerModel_PurpleGuard,
		PlayerModel_PurpleForward,
		PlayerModel_BlackCenter,
		PlayerModel_BlackGuard,
		PlayerModel_BlackForward
				
	}
	#endregion
	#endregion

	#region 2014-02-21
	// 난이도 상태
	// 일단은 미정
    public enum DifficultMode
	{		
        NONE,            // 초기값
        Easy,
        Normal,
        Hard,
	}
	#endregion

	#region 2014-03-16(Career Mode Scheme)
	/// <summary>
	/// Lists the same leagues in the same order and with the same values as LeagueType, so one can
	/// be cast to the other.
	/// </summary>
	public enum CareerLeague
	{
		None = 0,			//First Value, None
		Village,			//Village League
		Downtown,			//Downtown League
		Championship		//Championship League
	}
	#endregion

	public enum LeagueType
	{
		LeagueType_None = 0,
		LeagueType_Village,
		LeagueType_Downtown,
		LeagueType_Championship
	}
	
	#region 2014-04-21(Tutorial Enum)
	//Tutorial Step
	public enum Tutorial_Steps
	{ 
		NONE = 0, 
		WELCOME, 
		COMMON_MOVE_GRAB_DRIBBLE,
		OFFENSE_PASS,
		OFFENSE_NORAMAL_SHOT,
		OFFENSE_ETC,
		DEFENCE_COMMON,
		END_TUTORIAL
	};
	#endregion
}
