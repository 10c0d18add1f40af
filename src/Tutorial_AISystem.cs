using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A tutorial player's AI state machine: the states on this object register in aistateDic;
/// currentState is the one running, set in the prefab to the state the player starts in.
/// </summary>
public class Tutorial_AISystem : MonoBehaviour {

	public _PlayerInfo_Tutorial player;
	public TutorialManager _Tutorial_Mgr;
	public Dictionary<StateDictionary.AIState, Tutorial_AIState> aistateDic = new Dictionary<StateDictionary.AIState, Tutorial_AIState>();
	public Tutorial_AIState currentState;
	public StateDictionary.AIState prevStateEnum;

	/// <summary>
	/// Switches to the wanted state whatever its condition says.
	/// </summary>
	public void ChangeAIState_ToWanted(StateDictionary.AIState wantedState, bool isUserInput)
	{
		Tutorial_AIState state = aistateDic[wantedState];
		state.isUserInputChange = isUserInput;
		currentState.ChangeTo(state);
	}
}
