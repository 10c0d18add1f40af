using UnityEngine;

/// <summary>
/// The game view camera (on the Camera's object): lobby, my-team and tutorial views.
/// </summary>
public class CameraControl : MonoBehaviour {

	public void Set_LobbyCam()
	{
	}

	public void Set_MyTeamCam()
	{
	}

	public void Set_TutorialCam()
	{
	}
}
