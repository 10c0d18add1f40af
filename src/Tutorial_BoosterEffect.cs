/*
 * Leaves a trail of frozen afterimages behind a tutorial player. A coroutine clones the whole
 * object every 0.07 seconds while this component is enabled. Each clone's Animator is frozen at
 * the midpoint of the original's current animation state. The clone loses the hand, ball,
 * player-control and booster components that would make it act as a second player, is recoloured,
 * and is destroyed after 0.3 seconds, so about four or five afterimages overlap.
 */
using UnityEngine;
using System.Collections;

public class Tutorial_BoosterEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine(Co_BoosterEffect());
	}

    IEnumerator Co_BoosterEffect()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.07f);

            // Disabling the component does not stop the coroutine; it keeps ticking and only skips
            // spawning until re-enabled.
            if (!this.enabled)
                continue;
            // The dummy flags are raised before Instantiate so the clone's components start up
            // with them set; Tutorial_Hand then skips registering itself as the player's hand.
            gameObject.GetComponentInChildren<PlayerAnimationControl_Tutorial>().isBoosterEffectDummyAnim = true;
            Tutorial_Hand[] hands2 = gameObject.GetComponentsInChildren<Tutorial_Hand>();
            for (int i = 0; i < hands2.Length; i++)
            {
                hands2[i].isBoosterEffectDummy = true;
            }
            //Instantiate boosterEffectDummy
            Animator anim = Instantiate(gameObject, transform.position, transform.rotation).GetComponent<Animator>();
            PlayerAnimationControl_Tutorial p_ctrl = gameObject.GetComponentInChildren<PlayerAnimationControl_Tutorial>();
            //Play Animation
            StateDictionary.PlayerAnimationState _curState = p_ctrl.GetCurState();
            if (_curState != StateDictionary.PlayerAnimationState.None)
            {
                // Plays on layer 0 from normalized time 0.5, then speed 0 holds that pose.
                anim.Play(p_ctrl.OpenGetStateHash(_curState), 0, 0.5f);
                anim.speed = 0f;
            }

            for (int i = 0; i < hands2.Length; i++)
            {
                hands2[i].isBoosterEffectDummy = false;
            }

            //Delete unused
            anim.enabled = false;
            gameObject.GetComponentInChildren<PlayerAnimationControl_Tutorial>().isBoosterEffectDummyAnim = false;
            PlayerAnimationControl_Tutorial pa = anim.GetComponent<PlayerAnimationControl_Tutorial>();
            if (pa != null && pa.Obj_shadow != null)
            {
                pa.Obj_shadow.SetActive(false);

            }

            if (pa != null)
                Destroy(pa);

            Tutorial_Hand[] hands = anim.GetComponentsInChildren<Tutorial_Hand>();
            for (int i = 0; i < hands.Length; i++)
            {
                Destroy(hands[i]);
            }

            BasketBall_Tutorial ball = anim.GetComponentInChildren<BasketBall_Tutorial>();
            if(ball != null)
            {
                Destroy(ball.gameObject);
            }

            Tutorial_BoosterEffect be = anim.GetComponent<Tutorial_BoosterEffect>();
            if(be != null)
            {
                Destroy(be);
            }
            // Destroy is deferred to the end of the frame, so the clone's
            // PlayerAnimationControl_Tutorial removed above is still present for this call.
            anim.gameObject.GetComponentInChildren<PlayerAnimationControl_Tutorial>().BoosterEffect_ColorChange();
            Destroy(anim.gameObject, 0.3f);
        }
    }
}
