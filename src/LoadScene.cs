using UnityEngine;

public class LoadScene : MonoBehaviour {
    private AsyncOperation loadOp;

    // Use this for initialization
    void Start() {
        // Replaces the current scene, then the additive load adds the championship scene on top of
        // it.
        loadOp_2 = Application.LoadLevelAsync("_ShootDerby_Scn_Root");
        loadOp = Application.LoadLevelAdditiveAsync("2. Game_Championship");
    }

    // Update is called once per frame
    private AsyncOperation loadOp_2;
    void Update() {
    }
}
