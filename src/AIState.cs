/*
 * Base component for one AI state of a player; states register with their AISystem and are
 * switched through it. Awake finds the AISystem, lets the subclass set its stateEnum, then adds
 * itself to aiSystem.aistateDic under that key. Start copies the player from the AISystem and
 * leaves only the current state enabled. While play is in PLAY, CheckChildren moves to the first
 * child whose CheckCondition passes, and ChangeTo swaps the enabled flags, stops the old state and
 * starts the new one.
 */
using UnityEngine;

// AIState - 개인 AI 상태 머신을 관장하는 클래스.
public abstract class AIState : MonoBehaviour
{
	public AIState[] children;
	public _PlayerInfo player;
	public AISystem aiSystem;
	public StateDictionary.AIState stateEnum;
	public bool isUserInputChange = false;

	public abstract bool CheckCondition ();
	public abstract void StopState ();
	public abstract void ActionState ();
	public abstract void InitState ();
	public abstract bool Check_CanUserInputAction (UIEventEnum_Action action);

	protected void Awake ()
	{
		// The search starts at this object and climbs through each parent, stopping at the first
		// AISystem or at the root.
		if (aiSystem == null) {
			Transform parentTransform = transform;
			while (aiSystem == null) {
				aiSystem = parentTransform.GetComponent<AISystem> ();
				if (parentTransform.parent != null) {
					parentTransform = parentTransform.parent;
				} else {
					break;
				}
			}
		}


		// InitState must come first because it sets stateEnum, the key used on the next line.
		InitState ();
		aiSystem.aistateDic.Add (stateEnum, this);
	}

	void Start ()
	{
		player = aiSystem.player;

		// Disabling every non-current state keeps their per-frame updates from running.
		if (aiSystem.currentState != this)
			this.enabled = false;
	}

	public bool CheckChildren ()
	{
		if (aiSystem && aiSystem.player.inPlay.playState == StateDictionary.PlayState.PLAY) {
			
			if (children != null) {
				for (int i = 0; i < children.Length; i++) {
					// Array order is priority: the first child whose condition passes wins and the
					// rest are not checked.
					if (children [i] != null && children [i].CheckCondition ()) {
						ChangeTo (children [i]);
						return true;
					}
				}
			}
		}
		return false;
	}

	public void ChangeTo (AIState state)
	{
		if (state) {
			// The previous enum must be read before currentState is overwritten two lines below.
			aiSystem.prevStateEnum = aiSystem.currentState.stateEnum;
			this.enabled = false;
			state.enabled = true;

			aiSystem.currentState = state;
			StopState ();
			state.ActionState ();
		}
	}

	public _PlayerInfo Get_DefenceTargetPlayer ()
	{
		_PlayerInfo tempPlayer = null;
		int len = player.team.enemyTeam.player.Length;
		tempPlayer = null;
		for (int i = 0; i < len; i++) {
			if(!player.team.enemyTeam.player[i].gameObject.activeInHierarchy)
			{
				continue;
			}
			
			_PlayerInfo playerInfo = player.team.enemyTeam.player [i];
			// An enemy in the same position is preferred; the nearest enemy is used only when none
			// is active.
			if (playerInfo.playerPosition == player.playerPosition) {
				tempPlayer = playerInfo;
				break;
			}
		}
		if (tempPlayer == null) {
			tempPlayer = player.nearestEnemy;
		}

		return tempPlayer;
	}

	public virtual void Callback_FinishAnimation (StateDictionary.PlayerAnimationState state)
	{

	}

	public virtual void Callback_PlayRunAnimation ()
	{

	}

	public virtual void Callback_PlayIdleAnimation ()
	{

	}
}
