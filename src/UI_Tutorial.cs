using UnityEngine;

/// <summary>
/// The tutorial screen.
/// </summary>
public class UI_Tutorial : MonoBehaviour {

	public static int prevUI;
}
