/*
 * Pauses time while shown and restores the previous scale on disable; Yes destroys the popup and,
 * if a waiting room exists, loads the game scene.
 */
using UnityEngine;

public class UI_EnemyDisconnectedPopUp : MonoBehaviour
{
    private float prevTimeScale;

    public void ButtonDelegate_Yes()
    {
        Destroy(gameObject);

        if (UI_WaitingRoom.instance != null)
            Application.LoadLevel("_Game_Scn_GameMain");
    }

    void OnEnable()
    {
        prevTimeScale = Time.timeScale;
        Time.timeScale = 0f;
    }

    void OnDisable()
    {
        Time.timeScale = prevTimeScale;
    }

}
