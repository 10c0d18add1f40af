/*
 * Shows a player card's six ability gauges and starts upgrade attempts on them. Set_InitInfo must
 * run before the object is activated, because OnEnable immediately uses the card index and ability
 * to light the card sprite and size the gauges. Each Try button opens a cost popup and passes an
 * ability number and its levels to UI_SkillUpProgress. Confirming the popup either shows a coin
 * shortage popup or activates the progress panel, which runs the attempt.
 */
using UnityEngine;

public class UI_SkillUp : MonoBehaviour
{
    public						GameObject			root_Myteam;

	public						UISprite[]			sprite_CardArray;
	
	
	public						UISprite			sprite_Speed;
	public						UISprite			sprite_Block;
	public						UISprite			sprite_Steal;
	public						UISprite			sprite_Shoot;
	public						UISprite			sprite_Rebound;
	public						UISprite			sprite_Agility;
	
	
	public						UISprite			sprite_Speed2;
	public						UISprite			sprite_Block2;
	public						UISprite			sprite_Steal2;
	public						UISprite			sprite_Shoot2;
	public						UISprite			sprite_Rebound2;
	public						UISprite			sprite_Agility2;
	
		
	public						GameObject			root_PopupCoinWill;
	public						GameObject			root_PopupCoinScarce;
	
	public						UI_SkillUpProgress	skillUpProgress;
	
	
	/// <summary>
	/// Cached when the panel is enabled and only read here for the coin check; the coins are taken
	/// in UI_SkillUpProgress.
	/// </summary>
	private Account_GameData data;
	private PlayerAbilityInfo ability;
	/// <summary>
	/// -1 means no card is chosen. OnEnable and OnDisable both index sprite_CardArray with it, so
	/// it must hold a valid index while the panel is shown.
	/// </summary>
	private int cardIndex = -1;
	
	public UI_SkillUp()
	{
	}
	
	private void OnEnable()
	{
		this.data = Account_Manager.instance.gameData;
		this.Init_GageSprite();
	}
	
	public void Set_InitInfo(int cardIndex,PlayerAbilityInfo ability)
	{
		this.cardIndex = cardIndex;
		this.ability = ability;
	}
	
	/// <summary>
	/// Clears the card and ability, so Set_InitInfo has to run again before the panel is next
	/// shown.
	/// </summary>
	private void OnDisable()
	{
		this.data = null;
		this.ability = null;
		
		this.sprite_CardArray[cardIndex].enabled = false;
	
		this.cardIndex = -1;
	}
	
	
	/// <summary>
	/// SetActive(false) runs OnDisable, which hides this card's sprite before the team screen
	/// returns.
	/// </summary>
	public void ButtonDelegate_Back()
	{
		this.gameObject.SetActive(false);
		this.root_Myteam.SetActive(true);
	}
	
	/// <summary>
	/// Each gauge is 33 pixels per level. The first set draws only the ui level, and the second set
	/// draws the ui level plus the gained level. For example, speedUiLevel 2 and speedLevel 3 give
	/// widths 66 and 165. UI_SkillUpProgress also calls this after an attempt, so the gauges show
	/// the new level.
	/// </summary>
	public void Init_GageSprite()
	{
		this.sprite_CardArray[cardIndex].enabled = true;
		
		this.sprite_Speed.width = 33 * ability.speedUiLevel;
		this.sprite_Block.width = 33 * ability.blockUiLevel;
		this.sprite_Steal.width = 33 * ability.stealUiLevel;
		this.sprite_Shoot.width = 33 * ability.shootUiLevel;
		this.sprite_Rebound.width = 33 * ability.reboundUiLevel;		
		this.sprite_Agility.width = 33 * ability.agilityUiLevel;
	
		this.sprite_Speed2.width = 33 * (ability.speedLevel + ability.speedUiLevel);
		this.sprite_Block2.width = 33 * (ability.blockLevel + ability.blockUiLevel);
		this.sprite_Steal2.width = 33 * (ability.stealLevel + ability.stealUiLevel);
		this.sprite_Shoot2.width = 33 * (ability.shootLevel + ability.shootUiLevel);
		this.sprite_Rebound2.width = 33 * (ability.reboundLevel + ability.reboundUiLevel);		
		this.sprite_Agility2.width = 33 * (ability.agilityLevel + ability.agilityUiLevel);
	}
	
	/// <summary>
	/// The number passed to Init_Ability (1 for speed up to 6 for agility) is the abilityIndex that
	/// UI_SkillUpProgress.Success switches on, and the five other Try handlers follow this pattern.
	/// Nothing happens once the level reaches its max.
	/// </summary>
	public void ButtonDelegate_SpeedTry()
	{
		if(this.ability.speedLevel >= this.ability.speedMaxLevel) return;
		
		this.root_PopupCoinWill.SetActive(true);
		this.skillUpProgress.Init_Ability(1,this.ability.speedUiLevel,this.ability.speedLevel,this.ability);
	}
	
	public void ButtonDelegate_BlockTry()
	{
		if(this.ability.blockLevel >= this.ability.blockMaxLevel) return;
		
		this.root_PopupCoinWill.SetActive(true);
		this.skillUpProgress.Init_Ability(2,this.ability.blockUiLevel,this.ability.blockLevel,this.ability);
	}
	
	public void ButtonDelegate_StealTry()
	{
		if(this.ability.stealLevel >= this.ability.stealMaxLevel) return;
		
		this.root_PopupCoinWill.SetActive(true);
		this.skillUpProgress.Init_Ability(3,this.ability.stealUiLevel,this.ability.stealLevel,this.ability);
	}
	
	public void ButtonDelegate_ShootTry()
	{
		if(this.ability.shootLevel >= this.ability.shootMaxLevel) return;

		this.root_PopupCoinWill.SetActive(true);
		this.skillUpProgress.Init_Ability(4,this.ability.shootUiLevel,this.ability.shootLevel,this.ability);
	}
	
	public void ButtonDelegate_ReboundTry()
	{
		if(this.ability.reboundLevel >= this.ability.reboundMaxLevel) return;
				
		this.root_PopupCoinWill.SetActive(true);
		this.skillUpProgress.Init_Ability(5,this.ability.reboundUiLevel,this.ability.reboundLevel,this.ability);
	}
	
	public void ButtonDelegate_AgilityTry()
	{
		if(this.ability.agilityLevel >= this.ability.agilityMaxLevel) return;
				
		this.root_PopupCoinWill.SetActive(true);
		this.skillUpProgress.Init_Ability(6,this.ability.agilityUiLevel,this.ability.agilityLevel,this.ability);
	}
	
	
	
	
	/// <summary>
	/// 10000 is the attempt cost. It is only checked here and is deducted later by
	/// UI_SkillUpProgress after the roll. characterIndex must be set before activation, because the
	/// panel's OnEnable indexes with it.
	/// </summary>
	public void ButtonDelegate_PopupTry()
	{
		if(this.data.coin < 10000)
		{
			this.root_PopupCoinWill.SetActive(false);
			this.root_PopupCoinScarce.SetActive(true);
			
		}
		else
		{
			this.root_PopupCoinWill.SetActive(false);
			this.skillUpProgress.characterIndex = this.cardIndex;
			this.skillUpProgress.gameObject.SetActive(true);
		}
	}
	
	public void ButtonDelegate_PopupBack()
	{
		this.root_PopupCoinWill.SetActive(false);
	}
	
	public void ButtonDelegate_PopupCheck()
	{
		this.root_PopupCoinScarce.SetActive(false);
	}
}
