/*
 * Holds a team ID and, on start, finds the court object by its scene name.
 */
using UnityEngine;

public class GoalPost : MonoBehaviour {

	// Inspector references:
	public GameObject parent_Game;
	public GameObject parent_Coat;
	public TeamInfo.TeamID teamID = TeamInfo.TeamID.NONE;

	void Start () 
	{
		parent_Coat = GameObject.Find ("_BastketBallPitch");
	}
}
