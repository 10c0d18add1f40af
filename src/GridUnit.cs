/*
 * Holds an index plus distances and angles to the left and right goal posts; all start at -1.
 */
using UnityEngine;

public class GridUnit : MonoBehaviour {
	
	//각 Unit의 정보	
	public int num = -1;
	public float Dist_To_Left_GoalPost = -1;
	public float Dist_To_Right_GoalPost = -1;
	
	public float Angle_To_Left_GoalPost = -1;
	public float Angle_To_Right_GoalPost = -1;
	
	void Start () {
	}
	
	
	void Update () {
		
	}	
}
