using UnityEngine;

/// <summary>
/// The game view camera (on the Camera's object): lobby, my-team and tutorial views.
/// Each view puts the camera where its mark stands.
/// </summary>
public class CameraControl : MonoBehaviour {

	public Transform pos_LobbyCam;
	public Transform pos_MyTeamCam;
	public Transform pos_TutorialCam;

	// the basketball turning in the lobby (UI_MyTeam: the lobby camera resumes its turning)
	public Rotate_earth lobbyBall;

	public void Set_LobbyCam()
	{
		Move_To(pos_LobbyCam);
		lobbyBall.isStoped = false;
	}

	public void Set_MyTeamCam()
	{
		Move_To(pos_MyTeamCam);
		lobbyBall.isStoped = true;
	}

	public void Set_TutorialCam()
	{
		Move_To(pos_TutorialCam);
	}

	void Move_To(Transform mark)
	{
		transform.position = mark.position;
		transform.rotation = mark.rotation;
	}
}
