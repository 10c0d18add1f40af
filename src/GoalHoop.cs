/*
 * Scores a ball that falls through this hoop and plays the net, ring and effect animations. In a
 * regular match, the trigger adds the shot's points to the hoop's running score, reports the total
 * and hands the throw-in to this hoop's team. It does nothing while a GameLogic_Shotderby instance
 * exists; the separate shotderby methods play only effects and ring animations. The dunk
 * coroutines hang the player's animation object on the ring bone for 1.7 seconds and set
 * isPlayingStandAni for that time.
 */
using UnityEngine;
using System.Collections;

public class GoalHoop : MonoBehaviour
{
	public InPlayManager inPlay;
	public BasketBall ball;
	public StateDictionary.TeamID team;
	/// <summary>
	/// Running total for this hoop; each goal adds to it and the whole sum is sent to Update_Score.
	/// </summary>
	public int score;
	public GameObject effect_Goal;
	public GameObject effect_ComboGoal;
	public GameObject effect_ComboRing;
	public Animation standAni;
	
	//net
	public GameObject pNet;
	public GameObject rNet;	
	public Animation aNet;
	
	public Transform playerBone;
	
	//ring
	public bool isPlayingStandAni = false;
	
	//==================
	//  Ball Over Goal
	//==================
	void OnTriggerEnter(Collider other)
	{
		if(GameLogic_Shotderby.instance != null) return;
		if(other.gameObject == ball.gameObject)
		{
			// Only a falling ball scores, so a ball rising up through the trigger does not count.
			if(ball.GetComponent<Rigidbody>().velocity.y < 0)
			{
				if(this.team == StateDictionary.TeamID.NORTH_TEAM || this.team == StateDictionary.TeamID.SOUTH_TEAM)
				{	
					// A special shot keeps the goal effect for 2 seconds and a normal shot for 1.
					if(ball.isSpecialShoot)
					{
						GameObject goalEffect = Instantiate(effect_Goal, transform.position, Quaternion.identity);
						goalEffect.transform.parent = this.transform;
						Destroy(goalEffect, 2f);
					}
					else
					{
						GameObject goalEffect = Instantiate(effect_Goal, transform.position, Quaternion.identity);
						goalEffect.transform.parent = this.transform;
						Destroy(goalEffect, 1f);
					}
					
					aNet.Play();
					score += ball.Get_ShootScore();
					
					ball.Proccess_ShootSuccess();
					
					inPlay.Update_Score (team, score);
					// This hoop's team is the one that defends it, so it takes the throw-in and
					// the attack clock is cleared.
					inPlay.gameRule.Change_OffenseDeffense(team);

					inPlay.gameRule.GameRule_OffenseSecondClear();
				}
			}
		}
	}
	
	void SendMessage_ShotderbyComboGoalSuccess()
	{
		GameObject goalEffect = Instantiate(effect_ComboGoal, transform.position, Quaternion.identity);
		goalEffect.transform.parent = this.transform;
		// The combo effect is moved to the hoop's own origin after parenting.
		goalEffect.transform.localPosition = Vector3.zero;
		Destroy(goalEffect, 2f);
		aNet.Play();
		Play_RingHardAni();
	}

	void SendMessage_ShotderbyGoalSuccess()
	{
		GameObject goalEffect = Instantiate(effect_Goal, transform.position, Quaternion.identity);
		goalEffect.transform.parent = this.transform;
		Destroy(goalEffect, 2f);
		aNet.Play();
		Play_RingSoftAni();
	}

	public void ShotderbyCollisionRing()
	{
		Play_RingSoftAni();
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
		standAni.Play ("Ring_OneHand");
	}
	
	public void Play_RingHardAni()
	{
		standAni.Play ("Ring_Hard");
	}
	
	public void Play_RingSoftAni()
	{
		standAni.Play ("Ring_Soft");
	}
	
	IEnumerator Co_PlayStandAni(_PlayerInfo player)
	{
		standAni.Play ("Ring_Dunk");
		isPlayingStandAni = true;
		
		// The player's animation object follows the ring bone until Detach_Ring runs after 1.7
		// seconds.
		player.animationControl.transform.parent = playerBone;
		player.animationControl.isAttchedRing = true;
		yield return new WaitForSeconds(1.7f);
		
		player.animationControl.Detach_Ring();
		isPlayingStandAni = false;
	}

	IEnumerator Co_PlayStandAni_Tutorial(_PlayerInfo_Tutorial player)
	{
		standAni.Play ("Ring_Dunk");
		isPlayingStandAni = true;
		
		player.animationControl_Tutorial.transform.parent = playerBone;
		player.animationControl_Tutorial.isAttchedRing = true;
		yield return new WaitForSeconds(1.7f);
		
		player.animationControl_Tutorial.Detach_Ring();
		isPlayingStandAni = false;
	}
}
