using UnityEngine;

/// <summary>
/// The court zones: the field bounds (leftTop has the min x and max z, rightBottom the max x and min z) and zone queries.
/// </summary>
public class ZoneSystem : MonoBehaviour {

	public InPlayManager inPlay;
	public Transform leftTop;
	public Transform rightBottom;

	public float GetOpenZoneWeight(Vector3 position, _PlayerInfo player)
	{
		return 0f;
	}

	public bool IsOnField(Vector3 position)
	{
		return false;
	}

	public bool IsRightUnderTheGoal(Vector3 position)
	{
		return false;
	}
}
