/*
 * Empty AIState skeleton that never accepts input and never qualifies to start; Update only defers
 * to CheckChildren.
 */
using UnityEngine;

public class AIStateTemplate : AIState
{
	public AIStateTemplate()
	{
	}
	
	void Update()
	{
		if(CheckChildren())
			return;
	}
	
	public override bool Check_CanUserInputAction (UIEventEnum_Action action)
	{
		return false;
	}
	
	public override void InitState ()
	{
	}
	
	public override bool CheckCondition ()
	{
		return false;
	}
	
	public override void StopState ()
	{
	}
	
	public override void ActionState ()
	{
	}
}
