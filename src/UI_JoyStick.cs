using UnityEngine;

/// <summary>
/// The on-screen move stick and buttons, with the booster gauge.
/// </summary>
public class UI_JoyStick : MonoBehaviour {

	public float boosterGage;

	public void Start_BoosterGage()
	{
	}
}
