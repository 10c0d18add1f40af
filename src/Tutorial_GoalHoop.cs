/*
 * Counts tutorial goals and drives the hoop's ring animations. OnTriggerEnter scores when the
 * tutorial ball falls through this trigger: it spawns a goal effect, plays the net animation and
 * reports the running score to TutorialManager. The stand-animation coroutines reparent a dunking
 * player's animation control under playerBone so it follows the Ring_Dunk animation. After 1.7
 * seconds they detach it, and isPlayingStandAni marks that window.
 */
#region

    using System.Collections;
using UnityEngine;


#endregion

public class Tutorial_GoalHoop : MonoBehaviour
{
    public InPlayManager inPlay;
    public TutorialManager tutorial_Mgr;
    public BasketBall_Tutorial ball;
    public StateDictionary.TeamID team;
    public int score;
    public GameObject effect_Goal;
    public GameObject effect_ComboGoal;
    public GameObject effect_ComboRing;
    public Animation standAni;
    public GameObject pNet;
    public GameObject rNet;
    public Animation aNet;
    public Transform playerBone;
    public bool isPlayingStandAni = false;

    #region MonoBehaviour stuff

    

    
    void OnTriggerEnter(Collider other)
    {
        // Goal handling here is skipped entirely while a shot-derby game logic instance exists.
        if (GameLogic_Shotderby.instance != null)
            return;

        if (other.gameObject == ball.gameObject)
        {
            // Only a falling ball counts, so a ball rising up through the trigger from below
            // scores nothing.
            if (ball.GetComponent<Rigidbody>().velocity.y < 0f)
            {
                if(team == StateDictionary.TeamID.SOUTH_TEAM || team == StateDictionary.TeamID.NORTH_TEAM)
                {
                    // The goal effect follows the hoop as a child and is destroyed after one
                    // second.
                    GameObject effect = Instantiate(effect_Goal, transform.position, Quaternion.identity);
                    effect.transform.parent = transform;
                    Destroy(effect, 1f);
                    aNet.Play();
                    // The score accumulates on this hoop and is always reported under NORTH_TEAM,
                    // whatever team this hoop is set to.
                    score += ball.Get_ShootScore();
                    ball.Proccess_ShootSuccess();
                    tutorial_Mgr.Update_Score(StateDictionary.TeamID.NORTH_TEAM, score);
                }
                
            }
        }
    }
    #endregion

    private void SendMessage_ShotderbyComboGoalSuccess()
    {
    }

    private void SendMessage_ShotderbyGoalSuccess()
    {
    }

    public void ShotderbyCollisionRing()
    {
    }

    public void Play_StandAni(_PlayerInfo player)
    {
        StartCoroutine(Co_PlayStandAni(player));
    }

    public void Play_StandAni_Tutorial(_PlayerInfo_Tutorial player)
    {
        StartCoroutine(Co_PlayStandAni_Tutorial(player));
    }

    public void Play_StandOneHandAni()
    {
        standAni.Play("Ring_OneHand");
    }

    public void Play_RingHardAni()
    {
        standAni.Play("Ring_Hard");
    }

    public void Play_RingSoftAni()
    {
        standAni.Play("Ring_Soft");
    }

    IEnumerator Co_PlayStandAni(_PlayerInfo player)
    {
        standAni.Play("Ring_Dunk");
        isPlayingStandAni = true;
        // Parenting to playerBone makes the player move with the ring animation until Detach_Ring
        // releases it.
        player.animationControl.transform.parent = playerBone;
        player.animationControl.isAttchedRing = true;
        
        yield return new WaitForSeconds(1.7f);
        player.animationControl.Detach_Ring();
        isPlayingStandAni = false;
        
    }

    IEnumerator Co_PlayStandAni_Tutorial(_PlayerInfo_Tutorial player)
    {
        standAni.Play("Ring_Dunk");
        isPlayingStandAni = true;
        player.animationControl_Tutorial.transform.parent = playerBone;
        player.animationControl_Tutorial.isAttchedRing = true;

        yield return new WaitForSeconds(1.7f);
        player.animationControl_Tutorial.Detach_Ring();
        isPlayingStandAni = false;

    }
}
