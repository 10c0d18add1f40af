using UnityEngine;

/// <summary>
/// Animation event receiver; the step sound hook is empty, so the event currently does nothing.
/// </summary>
public class Temp_AnimationEvent_Mgr : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Name has to match the animation event, otherwise the event finds no receiver.
	/// </summary>
	private void AnimationEvent_PlayStepSound() {
	}
}
