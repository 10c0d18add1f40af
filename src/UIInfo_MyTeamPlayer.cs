/*
 * Holds one player card's sprites: red and blue team marks plus six ability bars whose widths
 * UI_MyTeam sets.
 */
using System;

[Serializable]
public class UIInfo_MyTeamPlayer {
    // 빨간공, 파란공 마크
    public UISprite sprite_Red;
    public UISprite sprite_Blue;
    public UISprite sprite_Speed;
    public UISprite sprite_Block;
    public UISprite sprite_Steal;
    public UISprite sprite_Shoot;
    public UISprite sprite_Rebound;
    public UISprite sprite_Agility;
}
