using UnityEngine;

/// <summary>
/// The match ball: its state, the player acting on it, the shot info and where it will land.
/// </summary>
public class BasketBall : MonoBehaviour {

	public StateDictionary.BallState state;
	public InPlayManager inPlay;

	public _PlayerInfo actionPlayer;
	public bool enableBlockBall;
	public bool isSpecialShoot;

	// predicted ground contact
	public Vector3 landingPosition;
	public Vector3 groundPosition;
	public Vector3 groundVelocity;

	public void Set_LiftActionPlayer(_PlayerInfo player)
	{
	}

	public void Set_ActionPlayer(_PlayerInfo player)
	{
	}

	public void Invoke_ClearActionPlayer()
	{
	}

	public void Set_ShootPosInfo(Vector3 shootPos, Vector3 goalPos, _PlayerInfo shooter, string specialText)
	{
	}

	public void Proccess_ShootSuccess()
	{
	}

	public int Get_ShootScore()
	{
		return 0;
	}

	public void Set_QuaterEnd()
	{
	}

	public void Set_GameFinish()
	{
	}
}
