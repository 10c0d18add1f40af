using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A tutorial player's AI state machine: the Tutorial_AIState components register in aistateDic, currentState is the one running.
/// </summary>
public class Tutorial_AISystem : MonoBehaviour {

	public _PlayerInfo_Tutorial player;
	public TutorialManager _Tutorial_Mgr;
	public Dictionary<StateDictionary.AIState, Tutorial_AIState> aistateDic = new Dictionary<StateDictionary.AIState, Tutorial_AIState>();
	public Tutorial_AIState currentState;
	public StateDictionary.AIState prevStateEnum;

	public void ChangeAIState_ToWanted(StateDictionary.AIState wantedState, bool isUserInput)
	{
	}
}
