/*
 * Message popup holding a UILabel; Button_Check closes it by deactivating its own GameObject.
 */
using UnityEngine;

public class Popup_Normal : MonoBehaviour
{
    public UILabel PopupMsg;

    void Awake() 
    {
    
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    public void Button_Check()
    {
        gameObject.SetActive(false);
    }
}
