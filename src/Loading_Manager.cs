using UnityEngine;

/// <summary>
/// One-shot loader: shows progress for a single scene load, then destroys its own object when done.
/// </summary>
public class Loading_Manager : MonoBehaviour {
	private AsyncOperation loadOp;
	public UISlider slider;
	public string m_SceneName;

	public SceneControl _SceneControl;

	void Awake() {
		slider.value = 0;
	}

	// Use this for initialization
	void Start () {
		slider.value = 0;
		_SceneControl = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneControl>();
	}
	
	// Update is called once per frame
	void Update () {
		// Escape quits the app at any time while a load is running.
		OnBackPressed();
		fillSlider ();
	}

	public void loadingScene(string scn_name) {
		slider.value = 0;
		m_SceneName = scn_name;
		// Additive load keeps the current scenes, including the persistent SceneControl, alive
		// alongside the new one.
		loadOp = Application.LoadLevelAdditiveAsync (scn_name);
		slider.gameObject.SetActive (true);
	}

	public void loadingScene_Unload_MySelf(string scn_name) {
		Resources.UnloadUnusedAssets (); //메모리에 사용하지 않는 에셋을 비우고 다시 busy 에 있던 이펙트 등상점에서 로드 해놓은 이펙트 등 읽을 수 있도록
		// The scene is unloaded first, then loaded again by the same name, so it restarts from a
		// fresh copy.
		Application.UnloadLevel(scn_name);		// 공유자원이 있으므로 해야하나 멈춤?
		slider.value = 0;
		m_SceneName = scn_name;
		loadOp = Application.LoadLevelAdditiveAsync (scn_name);
		slider.gameObject.SetActive (true);
	}

	// api 시작전 replace 
	public void loading_Replace_Scene(string scn_name) {
		Resources.UnloadUnusedAssets (); //메모리에 사용하지 않는 에셋을 비우고 다시 busy 에 있던 이펙트 등상점에서 로드 해놓은 이펙트 등 읽을 수 있도록

		slider.value = 0;
		m_SceneName = scn_name;
		// Non-additive load replaces all open scenes.
		loadOp = Application.LoadLevelAsync (scn_name);
		slider.gameObject.SetActive (true);
	}

	void fillSlider() {
		if (loadOp != null) {
			slider.value = loadOp.progress;
			// Exact compare to 1.0 finishes the load; every branch destroys this loader, and only
			// the two named scenes toggle title objects.
			if (loadOp.progress == 1.0f) {
				if (m_SceneName == "_Menu_Only_FirstMain") {
					_SceneControl.Scn_TitleLogo_Kill_List.SetActive (true);
					_SceneControl.UI_TitleLogoMain.SetActive (true);
					Destroy (this.gameObject);
                } else if (m_SceneName == "_Game_Scn_GameMain") {
                    // The kill list may already be destroyed by an earlier game load, so it is
                    // checked first.
                    if(_SceneControl.Scn_TitleLogo_Kill_List != null) {
                        Destroy(_SceneControl.Scn_TitleLogo_Kill_List);
                    }
					_SceneControl.UI_TitleLogoMain.SetActive (false);
					Destroy (this.gameObject);
				}else if (m_SceneName == "_Game_Scn_Tutorial") {
					Destroy (this.gameObject);
				}else {
					Destroy (this.gameObject);
				}
			}
		}
	}

	private void OnBackPressed() {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit(); 
		}
	}
}
