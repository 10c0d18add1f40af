/*
 * Stores a team ID and court reference; Start always sets TEAM_LEFT and finds the court object by
 * name.
 */
using UnityEngine;

public class TeamInfo : MonoBehaviour {
	public enum TeamID{NONE=-1, TEAM_LEFT, TEAM_RIGHT,}
	public GameObject parent_Game=null;
	public GameObject parent_Coat=null;
	public TeamID teamID=TeamID.NONE;

	void Start () {
		teamID=TeamID.TEAM_LEFT;
		parent_Coat=GameObject.Find ("_BastketBallPitch");
	}
	
	void Update () {
		
	}
}
