/*
 * Alternates two finger images indefinitely: each step shows one image, hides the other and
 * schedules the opposite step after delaytime seconds.
 */
using UnityEngine;

public class Timer_finger : MonoBehaviour {
	
	public GameObject target_finger_release;
	public GameObject target_finger_press;
	public float delaytime = 0.5f;
	// Use this for initialization
	void Awake () {

	}
	
	void Start () {
		target_finger_release.SetActive( true );
		target_finger_press.SetActive( false);
		// Invoke finds methods by their string names, so renaming them breaks the loop without a
		// compile error.
		Invoke ("target_press_On", delaytime);
	}

	public void target_press_On()
	{
		target_finger_release.SetActive( false );
		target_finger_press.SetActive( true);
		Invoke ("target_release_On", delaytime);
	}

	public void target_release_On()
	{
		target_finger_release.SetActive( true );
		target_finger_press.SetActive( false);
		Invoke ("target_press_On", delaytime);
	}
}
