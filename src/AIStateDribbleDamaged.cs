/*
 * Knocks the ball carrier into a damaged dribble. ActionState clears all movement and plays
 * Dribble_Damaged, only the A button is accepted meanwhile, and the animation's end switches the
 * state to man marking. CheckCondition always returns false, so the state is entered only by an
 * explicit change.
 */
using UnityEngine;

public class AIStateDribbleDamaged : AIState
{
	public override void InitState()
	{
		stateEnum = StateDictionary.AIState.AISTATE_DRIBBLEDAMAGED;  
	}

	public override bool Check_CanUserInputAction(UIEventEnum_Action action)
	{
        if (action == UIEventEnum_Action.UIGameEvent_Abutton)
        {
            return true;
        }
        else
        {
            return false;
        }
	}

    public override void Callback_FinishAnimation(StateDictionary.PlayerAnimationState state)
    {
        if (state == StateDictionary.PlayerAnimationState.Dribble_Damaged)
            aiSystem.ChangeAIState_ToWanted(StateDictionary.AIState.AISTATE_MANMARKING, false);
    }

    public override bool CheckCondition()
	{
		return false;
	}

	public override void StopState()
	{
	}

	public override void ActionState()
	{
        player.movingControl.AllClear();
        player.animationControl.CrossFade_StateName(StateDictionary.PlayerAnimationState.Dribble_Damaged, 0.1f, false);
	}
}
