using UnityEngine;

/// <summary>
/// Persistent scene controller; the first instance survives scene loads and any later copy destroys
/// itself.
/// </summary>
public class SceneControl : MonoBehaviour {


	public static SceneControl instance;

	public GameObject UI_TitleLogoMain;
	public GameObject Scn_TitleLogo_Kill_List;
	public GameObject UI_First_Main_Obj;
	public GameObject UI_Lobby_Obj;
	public GameObject UI_InGame_Root_Obj;
	public GameObject prefab_LoadingManager;

	public PopupManager popup_manager;

	// COMMON
	public GameObject kill_ball_obj;	// 버튼 생성 에러나서 임시방편.. 버튼 눌렀을때 눌러진 오브젝트를 접근 할 경우에는 UIEVENTLISTNER 가 붙어있는 UI나 버튼 그런거에 바로 접근 할 수가 없다고 함

	public StateDictionary.GameModeState current_GameMode = StateDictionary.GameModeState.NONE;
	public StateDictionary.ReloadModeState Reload_GameMode = StateDictionary.ReloadModeState.NONE;

	// Use this for initialization
	void Awake () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(this.gameObject);
		} else {
			// Disabled before Destroy so the duplicate runs no more updates in the frame before it
			// is removed; deactivated so its child managers never register in its place.
			enabled = false;
			gameObject.SetActive(false);
			Destroy (gameObject);
		}
	}

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Each load resets both mode states to NONE and spawns a new loader, which removes itself when
	/// finished.
	/// </summary>
	public void loadingScene(string scn_name) {
		current_GameMode = StateDictionary.GameModeState.NONE;
		Reload_GameMode = StateDictionary.ReloadModeState.NONE;
		Loading_Manager _mClsLoadingManager = Instantiate (prefab_LoadingManager).GetComponent<Loading_Manager> ();
		_mClsLoadingManager.loadingScene (scn_name);
	}

	/// <summary>
	/// Same reset, but the named scene is unloaded and then reloaded.
	/// </summary>
	public void loadingScene_Unload_MySelf(string scn_name) {
		current_GameMode = StateDictionary.GameModeState.NONE;
		Reload_GameMode = StateDictionary.ReloadModeState.NONE;
		Loading_Manager _mClsLoadingManager = Instantiate (prefab_LoadingManager).GetComponent<Loading_Manager> ();
		_mClsLoadingManager.loadingScene_Unload_MySelf (scn_name);
	}

	/// <summary>
	/// Same reset, but all open scenes are replaced by the named one.
	/// </summary>
	public void loading_Replace_Scene(string scn_name) {
		current_GameMode = StateDictionary.GameModeState.NONE;
		Reload_GameMode = StateDictionary.ReloadModeState.NONE;
		Loading_Manager _mClsLoadingManager = Instantiate (prefab_LoadingManager).GetComponent<Loading_Manager> ();
		_mClsLoadingManager.loading_Replace_Scene (scn_name);
	}
}
