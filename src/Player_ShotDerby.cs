using UnityEngine;

/// <summary>
/// A shot derby player (me or the enemy): its spot on the court, its state and the ball it throws.
/// </summary>
public class Player_ShotDerby : MonoBehaviour {

	public bool isMe;
	public SkinnedMeshRenderer ren;
	public BasketBall_Shotderby ball;
	public PlayerState_ShotDerby_State currentState;

	public bool isSwipeStart;
	public int curPosIndex;
	public int movePosIndex;
	public int enemyComboCount;

	public void ChangeState(PlayerState_ShotDerby wantedState, bool isSend)
	{
	}

	public void ChangeToMove(int moveIndex)
	{
	}

	public void ChangeToResult()
	{
	}

	public void Enemy_ChangeToShoot(Vector3 goalPos, Vector3 shootPos, bool isFever, int comboCount, bool isSpecial)
	{
	}

	public int ShootAreaIndex()
	{
		return 0;
	}
}
