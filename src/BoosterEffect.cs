using UnityEngine;
using System.Collections;

/// <summary>
/// The booster's afterimages of a player, on while enabled: every 0.07 s a frozen copy of the model
/// is left behind, stripped of its logic, tinted, and destroyed 0.3 s later.
/// </summary>
public class BoosterEffect : MonoBehaviour {

	void Start () {
		StartCoroutine(Co_BoosterEffect());
	}

	IEnumerator Co_BoosterEffect()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.07f);

			// While disabled the loop keeps ticking and only skips the spawn.
			if (!this.enabled)
				continue;

			PlayerAnimationControl p_ctrl = GetComponent<PlayerAnimationControl>();
			// The dummy flags are set before Instantiate so the copy's hands and animation control
			// do not take over this player's references.
			p_ctrl.isBoosterEffectDummyAnim = true;
			Hand[] hands2 = GetComponentsInChildren<Hand>();
			for (int i = 0; i < hands2.Length; i++)
			{
				hands2[i].isBoosterEffectDummy = true;
			}

			Animator anim = Instantiate(gameObject, transform.position, transform.rotation).GetComponent<Animator>();

			for (int i = 0; i < hands2.Length; i++)
			{
				hands2[i].isBoosterEffectDummy = false;
			}
			p_ctrl.isBoosterEffectDummyAnim = false;

			// Freezes the copy halfway through the state playing now.
			StateDictionary.PlayerAnimationState _curState = p_ctrl.GetCurState();
			if (_curState != StateDictionary.PlayerAnimationState.None)
			{
				anim.Play(p_ctrl.OpenGetStateHash(_curState), 0, 0.5f);
				anim.speed = 0f;
			}
			anim.enabled = false;

			PlayerAnimationControl pa = anim.GetComponent<PlayerAnimationControl>();
			if (pa.Obj_shadow != null)
			{
				pa.Obj_shadow.SetActive(false);
			}

			Hand[] hands = anim.GetComponentsInChildren<Hand>();
			for (int i = 0; i < hands.Length; i++)
			{
				Destroy(hands[i]);
			}

			BasketBall ball = anim.GetComponentInChildren<BasketBall>();
			if (ball != null)
			{
				Destroy(ball.gameObject);
			}

			// The copy's own BoosterEffect would start a spawning loop of its own.
			Destroy(anim.GetComponent<BoosterEffect>());

			pa.BoosterEffect_ColorChange();
			Destroy(pa);
			Destroy(anim.gameObject, 0.3f);
		}
	}
}
