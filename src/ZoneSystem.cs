using UnityEngine;

/// <summary>
/// The court zones: the field bounds (leftTop has the min x and max z, rightBottom the max x
/// and min z) and zone queries.
/// </summary>
public class ZoneSystem : MonoBehaviour {

	public InPlayManager inPlay;
	public Transform leftTop;
	public Transform rightBottom;

	// ground distance from a hoop that counts as right under it
	const float underTheGoalDistance = 1.5f;

	/// <summary>
	/// How open a spot is for the player: a third of each active enemy's distance from it, up to 6 m each.
	/// </summary>
	public float GetOpenZoneWeight(Vector3 position, _PlayerInfo player)
	{
		float weight = 0f;
		_PlayerInfo[] enemies = player.team.enemyTeam.player;
		for (int i = 0; i < enemies.Length; i++)
		{
			if (!enemies[i].gameObject.activeInHierarchy)
				continue;
			Vector3 d = position - enemies[i].transform.position;
			d.y = 0f;
			weight += Mathf.Clamp(d.magnitude, 0f, 6f) / 3f;
		}
		return weight;
	}

	public bool IsOnField(Vector3 position)
	{
		return position.x >= leftTop.position.x && position.x <= rightBottom.position.x &&
			position.z >= rightBottom.position.z && position.z <= leftTop.position.z;
	}

	/// <summary>
	/// Near a hoop's ground point, or between a hoop and its end line.
	/// </summary>
	public bool IsRightUnderTheGoal(Vector3 position)
	{
		return IsUnder(position, inPlay.northGoal.transform.position) || IsUnder(position, inPlay.southGoal.transform.position);
	}

	bool IsUnder(Vector3 position, Vector3 goal)
	{
		Vector3 d = position - goal;
		d.y = 0f;
		if (d.magnitude <= underTheGoalDistance)
			return true;
		// behind the hoop: farther from the centre line than the hoop, within the backboard's width
		return Mathf.Abs(position.z) > Mathf.Abs(goal.z) && position.z * goal.z > 0f && Mathf.Abs(d.x) <= 1f;
	}
}
