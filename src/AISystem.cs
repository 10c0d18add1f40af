using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One player's AI state machine: the AIState components register in aistateDic, currentState is the one running.
/// currentState is set in the prefab to the state the player starts in.
/// </summary>
public class AISystem : MonoBehaviour {

	public _PlayerInfo player;
	public Dictionary<StateDictionary.AIState, AIState> aistateDic = new Dictionary<StateDictionary.AIState, AIState>();
	public AIState currentState;
	public StateDictionary.AIState prevStateEnum;

	/// <summary>
	/// Switches to the wanted state whatever its condition says.
	/// </summary>
	public void ChangeAIState_ToWanted(StateDictionary.AIState wantedState, bool isUserInput)
	{
		AIState state = aistateDic[wantedState];
		state.isUserInputChange = isUserInput;
		currentState.ChangeTo(state);
	}

	/// <summary>
	/// The user takes over: the player stops where the AI was taking it. The states keep running
	/// and follow curUserInput.
	/// </summary>
	public void ChangeTo_UserInput()
	{
		player.movingControl.AllClear();
	}

	/// <summary>
	/// The AI takes over: the user's move is dropped; the current state moves the player again.
	/// </summary>
	public void ChangeTo_AI()
	{
		player.movingControl.Stop();
	}
}
