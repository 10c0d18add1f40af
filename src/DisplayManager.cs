/*
 * Keeps the first instance alive across scene loads and destroys later copies; the surviving one
 * stops the screen from sleeping when neverSleep is set.
 */
using UnityEngine;

public class DisplayManager : MonoBehaviour {
	public static DisplayManager instance;
	public bool neverSleep = true;
	
	public int widthSetting = 1280;
	public int heightSetting = 720;
	public bool isFullScreen = true;
	
	void Awake() {
		if(instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			enabled = false;
			Destroy(gameObject);
		}
		
		// Runs for a duplicate too, before it is destroyed.
		Screen.SetResolution(widthSetting, heightSetting, false);
	}
	
	void Start() {
		if(instance != this) {
			return;
		}
		
		if(neverSleep) {
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
	}
	
}
