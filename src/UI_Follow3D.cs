/*
 * Keeps a UI element placed over a 3D target. Each LateUpdate projects the target plus its offset
 * through the game camera into viewport space and back out through the UI camera. Set_Info binds
 * the target and cancels any pending timer, and Auto_Disable schedules hiding through a coroutine.
 */
using UnityEngine;
using System.Collections;

public class UI_Follow3D : MonoBehaviour
{
    public Camera gameCam;
    public Camera uiCam;
    public Transform followTrans;
    public UILabel label;
    IEnumerator coAutoDisable;

    public IEnumerator curCo;

    public Vector3 targetPosOffset = Vector3.zero;
    void LateUpdate()
    {
        if (gameCam == null || followTrans == null)
        {
            return;
        }

        Vector3 point = gameCam.WorldToViewportPoint(followTrans.position + targetPosOffset);
        // Dropping the depth keeps distance from the game camera from moving the element along the
        // UI camera's view axis.
        point.z = 0;

        transform.position = uiCam.ViewportToWorldPoint(point);
    }

    public void Set_Info(Transform ft, Camera gc)
    {
        followTrans = ft;
        gameCam = gc;

        ClearCoroutine();
    }

    public void Set_InfoText(Transform ft, Camera gc, string text)
    {
        // Null or empty text leaves the target, camera and label unchanged.
        if (!string.IsNullOrEmpty(text))
        {
            Set_Info(ft, gc);
            label.text = text;
        }
    }

    public void Auto_Disable(float time)
    {
        // Cancelling first means only the most recent delay decides when the object hides.
        ClearCoroutine();

        coAutoDisable = Co_AutoDisable(time);
        StartCoroutine(coAutoDisable);
    }

    IEnumerator Co_AutoDisable(float time)
    {
        yield return new WaitForSeconds(time);

        gameObject.SetActive(false);
    }

    void ClearCoroutine()
    {
        if (coAutoDisable != null)
        {
            StopCoroutine(coAutoDisable);
            coAutoDisable = null;
        }
    }
}
