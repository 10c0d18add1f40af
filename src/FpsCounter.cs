/*
 * Shows the frames counted in each real-time window of just over a second as an FPS label, toggled
 * with F1.
 */
using UnityEngine;

public class FpsCounter : MonoBehaviour {
	int frame = 0;
	double frameStartTime;
	float fps;

	bool bShow;

	public GUISkin GUISkin;
	
	void Start() {
		frameStartTime = Time.realtimeSinceStartup;
		bShow = true;
	}

	void Update() {
		frame++;
		if(Time.realtimeSinceStartup - frameStartTime > 1f) {
			// fps holds a whole frame count, so the label always ends in .00, e.g. "FPS : 60.00".
			fps = frame;
			frame = 0;
			frameStartTime = Time.realtimeSinceStartup;
		}

		if(Input.GetKeyDown(KeyCode.F1)) {
			if (bShow) {
				bShow = false;
			} else {
				bShow = true;
			}
		}
	}
	
	void OnGUI() {
		GUI.skin = GUISkin;

		if (bShow) {
			GUI.Label(new Rect(20, 40, 300, 100), "FPS : " + fps.ToString("f2"));
		}
	}
}
