using UnityEngine;

[RequireComponent(typeof(Tutorial_AISystem))]
public abstract class Tutorial_AIState : MonoBehaviour {
	
	// 하위 상태 리스트
	public Tutorial_AIState[] children;
	// 상태를 적용할 플레이어
	public _PlayerInfo_Tutorial player;
	// Abstract State 스크립트가 붙어있는 ai 시스템 컴포넌트
	public Tutorial_AISystem aiSystem;
	// 현재 상태가 어떤 상태인지 알려주는 변수
	public StateDictionary.AIState stateEnum;
	// Ai 상태가 변하는 시점이 유저의 입력으로 바뀐것인지 판단하는 변수
	public bool isUserInputChange = false;
	
	/// <summary>
	/// The parent walk stops at the first Tutorial_AISystem found or at the root; if none exists,
	/// aiSystem stays null and the Add below throws.
	/// </summary>
	private void Awake() {
		// aiSystem이 지정되지 않았으면 부모 계층을 따라 올라가며 Tutorial_AISystem 컴포넌트를 찾음
		if(aiSystem == null) {
			Transform tempParent = this.transform;
			while(aiSystem == null) {
				aiSystem = tempParent.GetComponent<Tutorial_AISystem>();
				if(tempParent.parent != null) {
					tempParent = tempParent.parent;
				} else {
					break;
				}
			}
		}
		InitState();
		// Each state registers under its stateEnum, so two states with the same enum on one system
		// make Add throw a duplicate-key exception.
		aiSystem.aistateDic.Add(stateEnum, this);
	}

    private void Start()
    {
        player = aiSystem.player;
        
        // 현재 상태로 설정된 것 이외의 State들은 비활성화
		if(aiSystem.currentState != this) {
			this.enabled = false;
		}
    }
	
	// 조건을 만족하는 첫 번째 하위 상태로 전환
    public bool CheckChildren()
    {
        if (children != null)
        {
            for (int i = 0; i < children.Length; i++)
            {
                if (children[i] != null && children[i].CheckCondition())
                {
                    ChangeTo(children[i]);
                    return true;
                }
            }
        }
        return false;
    }
	
	// 현재 상태를 비활성화하고 지정한 상태로 전환
	public void ChangeTo(Tutorial_AIState state)
	{
		if(state) {
			// currentState must be non-null here, so a first state has to be set before any
			// transition.
			aiSystem.prevStateEnum = aiSystem.currentState.stateEnum;
		    this.enabled = false;
		    state.enabled = true;
		    aiSystem.currentState = state;
		    // StopState runs after currentState already points at the new state, and before the
		    // new state's ActionState.
		    StopState();
		    state.ActionState();
		}
	}
	
	// 이 상태로 전환할 수 있는지 판단
	public abstract bool CheckCondition();
	public abstract void StopState();
	public abstract void ActionState();
	
	// 객체 초기화
	public abstract void InitState();
	
	// 사용자가 입력하는 터치이벤트 제어해야하므로
	public abstract bool Check_CanUserInputAction(UIEventEnum_Action action);

    public virtual void Callback_FinishAnimation(StateDictionary.PlayerAnimationState state)
    {
    }

    public virtual void Callback_PlayRunAnimation() { }
    public virtual void Callback_PlayIdleAnimation() { }
}
