using UnityEngine;

public class UI_ExitPopUp : MonoBehaviour
{
    private float prevTimeScale;

    public void ButtonDelegate_Yes()
    {
        Application.Quit();
    }

    public void ButtonDelegate_No()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Pauses the game and flags the exit popup on InPlayManager. Requires InPlayManager.Instance
    /// to exist.
    /// </summary>
    void OnEnable()
    {
        prevTimeScale = Time.timeScale;
        Time.timeScale = 0f;
        InPlayManager.Instance.isShowingExitPopUp = true;
    }

    /// <summary>
    /// Both changes are undone here, which also runs when the No button destroys the popup.
    /// </summary>
    void OnDisable()
    {
        Time.timeScale = prevTimeScale;
        InPlayManager.Instance.isShowingExitPopUp = false;
    }

}
