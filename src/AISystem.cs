using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One player's AI state machine: the AIState components register in aistateDic, currentState is the one running.
/// </summary>
public class AISystem : MonoBehaviour {

	public _PlayerInfo player;
	public Dictionary<StateDictionary.AIState, AIState> aistateDic = new Dictionary<StateDictionary.AIState, AIState>();
	public AIState currentState;
	public StateDictionary.AIState prevStateEnum;

	public void ChangeAIState_ToWanted(StateDictionary.AIState wantedState, bool isUserInput)
	{
	}

	public void ChangeTo_UserInput()
	{
	}

	public void ChangeTo_AI()
	{
	}
}
