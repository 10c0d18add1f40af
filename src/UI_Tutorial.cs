using UnityEngine;

/// <summary>
/// The tutorial screen in the lobby. prevUI tells which screen opened it (0: the single team select),
/// and Back returns there.
/// </summary>
public class UI_Tutorial : MonoBehaviour {

	public static int prevUI;

	public GameObject[] root_PrevUI;

	public void ButtonDelegate_Back()
	{
		gameObject.SetActive(false);
		InPlayManager.Instance.gameViewCamera.Set_LobbyCam();
		root_PrevUI[prevUI].SetActive(true);
	}
}
