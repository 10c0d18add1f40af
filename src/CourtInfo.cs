/*
 * Applies a court's look when the court object wakes. It moves the south and north roots under
 * InPlayManager's inactive holders, puts the court texture and color on the field material, and
 * swaps in the skybox if one is set. With a texture set, a coroutine later writes that same
 * texture into the "_ShadowTex" slot of the active players' skinned meshes, the ball and, outside
 * multi mode, the shot derby player. Nothing runs when the manager instance or either root is
 * missing.
 */
using UnityEngine;
using System.Collections;
public class CourtInfo : MonoBehaviour {
	public GameObject root_South;
	public GameObject root_North;

    public Texture tex_Court;
    public Color courtColor;

    public Material skyboxMat;

	void Awake() {
		if(InPlayManager.Instance == null) {
			return;
		}
		
		if(root_South == null || root_North == null) {
			return;
		}

		root_South.transform.parent = InPlayManager.Instance.deActive_South.transform;
		root_North.transform.parent = InPlayManager.Instance.deActive_North.transform;

        if(tex_Court != null) {
			InPlayManager.Instance.fieldMat.material.mainTexture = tex_Court;
			InPlayManager.Instance.fieldMat.material.color = courtColor;
			StartCoroutine(Co_SetPlayerShadowTex(tex_Court));
        }
		
		if(skyboxMat != null) {
			RenderSettings.skybox = skyboxMat;
		}
	}

	IEnumerator Co_SetPlayerShadowTex(Texture tex) {
		// Waits three frames first, then does every shadow texture write in one step.
		for(int i = 0; i < 3; ++i) {
			yield return null;
		}

		{ // All Player Cour Ball Tex Changes.
			_PlayerInfo[] player = InPlayManager.Instance.player;
			for (int i = 0; i < player.Length; ++i) {
				if (!player[i].gameObject.activeInHierarchy) continue;
				SkinnedMeshRenderer ren = player[i].GetComponentInChildren<SkinnedMeshRenderer>();
                if (ren != null) {
                    ren.material.SetTexture("_ShadowTex", tex);
                }
            }
            MeshRenderer render = InPlayManager.Instance.ball.GetComponent<MeshRenderer>();
            if (render != null) {
                render.material.SetTexture("_ShadowTex", tex);
            }

			if(GameLogic_Shotderby.instance != null && !GameLogic_Shotderby.instance.IsMultiMode()) {
				SkinnedMeshRenderer ren = GameLogic_Shotderby.instance.playerMe.ren;
				if (ren != null) {
					ren.material.SetTexture("_ShadowTex", tex);
				}
			}
		}
	}
}
