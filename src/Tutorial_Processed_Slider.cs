/*
 * Fills a progress bar while the tutorial ball owner is moving; once full, it advances the
 * COMMON_MOVE_GRAB_DRIBBLE step and hides itself.
 */
using UnityEngine;


public class Tutorial_Processed_Slider : MonoBehaviour {

    public UISprite bar_fill;
    public _PlayerInfo_Tutorial ballOwner_Tutorial;
    public TutorialManager Tutorial_Mgr;

	// Use this for initialization
	void Start () {
	
	}

    void OnEnable()
    {
        bar_fill.fillAmount = 0;
    }
   


    void LateUpdate()
	{
        if (ballOwner_Tutorial.speed > 0.1f)
        {
            // At 0.8 per second the bar fills after 1.25 seconds of movement above speed 0.1;
            // OnEnable resets it to 0.
            bar_fill.fillAmount = bar_fill.fillAmount + Time.deltaTime * 0.8f;
        }

        if(bar_fill.fillAmount >= 1)
        {
            bar_fill.fillAmount = 1;
            if (Tutorial_Mgr._Tutorial_Steps == StateDictionary.Tutorial_Steps.COMMON_MOVE_GRAB_DRIBBLE)
                Tutorial_Mgr.Event_Tutorial_Pass();
            this.gameObject.SetActive(false);
        }
	}
}
