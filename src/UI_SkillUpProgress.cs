/*
 * Runs one upgrade attempt for the ability chosen in UI_SkillUp. Init_Ability and characterIndex
 * must be set before activation. OnEnable then resets the result widgets and starts Co_Progress,
 * which fills a bar for three seconds and rolls against a chance that falls as the levels rise. It
 * then applies Success or Fail, charges the coin cost, saves, and redraws the parent's gauges. The
 * ability record is the same object UI_SkillUp holds, so a level raised here shows up there.
 */
using UnityEngine;
using System.Collections;

public class UI_SkillUpProgress : MonoBehaviour
{
	/// <summary>
	/// The field is static, so the count of consecutive failures is shared by every instance and
	/// survives closing the panel; Success resets it to zero.
	/// </summary>
	private static int continueFail = 0; //--- 연속으로 실패한 횟수
	
	public						GameObject[]		sprite_CharacterArray;
	
	public						UI_SkillUp			root_SkillUp;
	
	public						GameObject			button_Check;
	public						GameObject			sprite_Success;
	public						GameObject			sprite_Fail;
	
	public						UISprite			sprite_Progress;
	public						UISprite			sprite_ProgressBlack;
	
	public UI_Account ui_Account;
	
	public int characterIndex;
	public int abilityIndex;
	public int uiLevel;
	public int curLevel;
	public PlayerAbilityInfo ability;
	
	public UI_SkillUpProgress()
	{
	}
	
	private void OnEnable()
	{
		this.sprite_CharacterArray[this.characterIndex].SetActive(true);
		
		this.button_Check.SetActive(false);
		this.sprite_Success.SetActive(false);
		this.sprite_Fail.SetActive(false);
		
		this.sprite_Progress.gameObject.SetActive(false);
		this.sprite_ProgressBlack.gameObject.SetActive(true);
		
		StartCoroutine(Co_Progress(3f));
	}
	
	public void Init_Ability(int abilityIndex, int uiLevel, int curLevel, PlayerAbilityInfo ability)
	{
		this.abilityIndex = abilityIndex;
		this.uiLevel = uiLevel;
		this.curLevel = curLevel;
		this.ability = ability;
	}
	
	private void OnDisable()
	{
		this.sprite_CharacterArray[characterIndex].SetActive(false);	
		
		// Because the coroutine stops here, a panel closed before the bar fills makes no roll and
		// charges no coins.
		this.StopAllCoroutines();
		
		this.characterIndex = -1;
		this.abilityIndex = -1;
		this.uiLevel = -1;
		this.curLevel = -1;
		this.ability = null;
	}
	
	public void ButtonDelegate_Close()
	{
		this.gameObject.SetActive(false);
	}
	
	private IEnumerator Co_Progress(float time)
	{
		float curTime = 0f;
		float rate = 0f;
		
		this.sprite_Progress.gameObject.SetActive(true);
		
		Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_LevelUpTry);
				
		while(true)
		{	
			curTime += Time.deltaTime;
			// rate is clamped to 1, so the last frame draws the full 520. For example, 1.5 s into
			// a 3 s run gives rate 0.5 and a width of 260.
			rate = Mathf.Clamp(curTime / time,0f,1f);
			
			// 520개 어빌리티 하나의 가로 크기
			this.sprite_Progress.width = (int)(520 * rate);
			
			if(curTime >= time) break;
			
			yield return null;
		}
		
				
		this.sprite_Progress.gameObject.SetActive(false);
		this.sprite_ProgressBlack.gameObject.SetActive(false);
				
		this.button_Check.SetActive(true);
		
		float[] probabilityArray = {0.9f,0.7f,0.52f,0.36f,0.22f,0.1f,0.07f,0.02f};
		// The chance falls as the two levels add up. uiLevel 1 and curLevel 1 give index 0 and a
		// 0.9 chance, while uiLevel 2 and curLevel 3 give index 3 and 0.36. curLevel is the value
		// copied by Init_Ability.
		int probabilityIndex = uiLevel + curLevel - 2;
		
		float randomValue = Random.value;
		float probability = probabilityArray[probabilityIndex];
		
		// Random.value lies in [0, 1], so the attempt succeeds when the roll is at or below the
		// chance.
		if(randomValue <= probability)
		{
			this.Success();
		}
		else
		{
			this.Fail();
		}
		
		//--- 연습비 지불
		Account_Manager.instance.gameData.coin -= 10000;
		// The cost is taken on both success and failure, and it is saved immediately.
		Account_Manager.instance.SaveGameData(null);

		//--- UI 코인 갱신
		this.ui_Account.Update_CoinLabel();
		
		//--- Back버튼 클릭했을 시 반영되도록 능력치 업데이트
		this.root_SkillUp.Init_GageSprite();
	}
	
	
	
	private void Success()
	{
		this.sprite_Success.SetActive(true);
		
		string achievementId = string.Empty;
		int abilityLevel = 0;
		
		// abilityIndex uses the 1 to 6 numbering of UI_SkillUp's Try buttons. Any other value
		// raises no level, plays no sound and unlocks nothing, but the failure count is still
		// reset.
		if(this.abilityIndex == 1)
		{
			this.ability.speedLevel++;
			
			abilityLevel = this.ability.speedLevel;
			
			achievementId = "Speed";
		}
		else if(this.abilityIndex == 2)
		{
			this.ability.blockLevel++;
			
			abilityLevel = this.ability.blockLevel;
			
			achievementId = "Block";
		}
		else if(this.abilityIndex == 3)
		{
			this.ability.stealLevel++;
			
			abilityLevel = this.ability.stealLevel;
			
			achievementId = "Steal";
		}
		else if(this.abilityIndex == 4)
		{			
			this.ability.shootLevel++;
			
			abilityLevel = this.ability.shootLevel;
			
			achievementId = "Shoot";
		}
		else if(this.abilityIndex == 5)
		{
			this.ability.reboundLevel++;
			
			abilityLevel = this.ability.reboundLevel;
			
			achievementId = "Rebound";
		}
		else if(this.abilityIndex == 6)
		{
			this.ability.agilityLevel++;
			
			abilityLevel = this.ability.agilityLevel;
			
			achievementId = "Agility";
		}
		else
		{			
		}
		

		// The ability name is only tested for being non-empty; the same achievement id is unlocked
		// no matter which ability rose.
		if(!string.IsNullOrEmpty(achievementId))
		{
			Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_LevelUpSuccess);
			
			Account_Manager.instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_IMPROVE",1f,null);			
		}
		
		//--- 실패 후 성공했을 때 인식
		continueFail = 0;
	}
	
	private void Fail()
	{
		Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_LevelUpFail);
		
		this.sprite_Fail.SetActive(true);

		continueFail += 1;

		// Because these are equality checks, each achievement is requested once per run of
		// failures, when the count reaches exactly 3, 5 or 10. Failures past 10 request nothing
		// more.
		if(continueFail == 3)
		{
			Account_Manager.instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_3_TIMES_IMPROVE_FAILED",1f,null);
		}
		else if(continueFail == 5)
		{
			Account_Manager.instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_5_TIMES_IMPROVE_FAILED",1f,null);
		}
		else if(continueFail == 10)
		{
			Account_Manager.instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_10_TIMES_IMPROVE_FAILED",1f,null);
		}
	}
}
