/*
 * Looks up player model prefabs and assigns them to each team's guard, forward and center slots. A
 * scene object registers itself as the static instance in Awake, and until then every static entry
 * point does nothing or returns null. Legacy models are chosen from an Inspector list by
 * PlayerModelType. Newer models are chosen by country and position, loaded through Resources, and
 * have pose names copied onto the prefab. The LoadCharacter_* methods pick a colour or league set
 * from the user's team or the career round, set each non-null slot, and write display team names
 * back through ref parameters.
 */
using UnityEngine;
using System.Collections.Generic;

using static StateDictionary;

public class Player_ModelResources : MonoBehaviour {
    /// <summary>
    /// Inspector-filled table that _Get_PlayerModel searches; when several entries share a
    /// modelType, the first one in list order wins.
    /// </summary>
    public List<PlayerModelInfo> list_PlayerModel = new List<PlayerModelInfo>();

    /// <summary>
    /// Entries keyed by the pair of country and position, read by _Get_PlayerModel_New; as with the
    /// legacy list, the first matching entry wins.
    /// </summary>
    public List<PlayerModelInfo_New> list_Player_New_Model = new List<PlayerModelInfo_New>();
    
    /// <summary>
    /// Set in Awake, so the last object to wake replaces any earlier one; the static methods treat
    /// null as nothing to do.
    /// </summary>
    public static Player_ModelResources instance = null;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Returns null both before any instance has woken and when no list entry matches modelType.
    /// </summary>
    public static GameObject Get_PlayerModel( PlayerModelType modelType )
    {
        if( instance == null )
            return null;

        return instance._Get_PlayerModel( modelType );
    }

    public static GameObject Get_PlayerModel_New(Player_Country country_id, PlayerPosition player_role)
    {
        if (instance == null)
            return null;

        return instance._Get_PlayerModel_New(country_id, player_role);
    }

    public GameObject _Get_PlayerModel( PlayerModelType modelType )
    {
        PlayerModelInfo playerModelInfo = list_PlayerModel.Find( x => x.modelType == modelType );
        if( playerModelInfo == null )
            return null;

        return playerModelInfo.modelPrefab;
    }

    /// <summary>
    /// Finds the first entry that matches both country and position, then loads its prefab by the
    /// Resources path stored in Str_Model_Prefab. Each pose name that is not null is copied onto
    /// the prefab's PlayerAnimationControl; a null pose name leaves the prefab's own value.
    /// </summary>
    public GameObject _Get_PlayerModel_New(Player_Country country_id, PlayerPosition player_role)
    {
        PlayerModelInfo_New playerModelInfo = list_Player_New_Model.Find(x => (x.country_id == country_id && x.player_role == player_role));
        if (playerModelInfo == null)
            return null;

        // The pose names are written onto the loaded prefab object itself, so instances made from
        // it afterwards start with these values.
        GameObject temp_PlayerModel_New = Resources.Load(playerModelInfo.Str_Model_Prefab) as GameObject;
        if (playerModelInfo.Str_Idle_Pose != null)
            temp_PlayerModel_New.GetComponent<PlayerAnimationControl>().Str_Idle_Pose = playerModelInfo.Str_Idle_Pose;
        if (playerModelInfo.Str_Win_Pose != null)
            temp_PlayerModel_New.GetComponent<PlayerAnimationControl>().Str_Win_Pose = playerModelInfo.Str_Win_Pose;
        if (playerModelInfo.Str_Lose_Pose != null)
            temp_PlayerModel_New.GetComponent<PlayerAnimationControl>().Str_Lose_Pose = playerModelInfo.Str_Lose_Pose;

        return temp_PlayerModel_New;
    }

    /// <summary>
    /// Depth-first search for a bone by name under root. Root's direct children are checked first
    /// through FindChild, then each child's subtree in child-index order, and the first hit is
    /// returned; root itself is never compared. Example: for root/Hips/Spine/Head, a search for
    /// Head misses root's children, recurses into Hips, misses again, and finds Head as Spine's
    /// direct child. Returns null when no descendant has that name.
    /// </summary>
    public static Transform FindChild_Recur(string boneName, Transform root) {
        Transform result = root.FindChild(boneName);
        if (result == null) {
            for (int i = 0; i < root.childCount; ++i) {
                result = FindChild_Recur(boneName, root.GetChild(i));
                if (result != null)
                    return result;
            }
            return null;
        }
        else {
            return result;
        }
    }

    #region Character Loading
    /// <summary>
    /// The user's side always gets the red models and the name RED; the other side gets blue and
    /// BLUE. When the user is NORTH_TEAM, the north team is dressed red, and both userTeamID and
    /// curUserTeamGoal are rewritten to SOUTH_TEAM through ref, so callers see the user as SOUTH
    /// afterwards.
    /// </summary>
    public static void LoadCharacter_Single( Team south, Team north, ref string teamName_Me, ref string teamName_Enemy, 
                                        ref StateDictionary.TeamID userTeamID, ref StateDictionary.TeamID curUserTeamGoal )
    {
        if( instance == null )
            return;

        if( userTeamID == TeamID.SOUTH_TEAM )
        {
            // Each role slot is optional; a null slot is skipped rather than given a model.
            if (south.guard != null) south.guard.Set_PlayerModel(PlayerModelType.PlayerModel_RedGuard);
            if (south.forward != null) south.forward.Set_PlayerModel(PlayerModelType.PlayerModel_RedForward);
            if (south.center != null) south.center.Set_PlayerModel(PlayerModelType.PlayerModel_RedCenter);
            
            if (north.guard != null) north.guard.Set_PlayerModel(PlayerModelType.PlayerModel_BlueGuard);
            if (north.forward != null) north.forward.Set_PlayerModel(PlayerModelType.PlayerModel_BlueForward);
            if (north.center != null) north.center.Set_PlayerModel(PlayerModelType.PlayerModel_BlueCenter);

            teamName_Me = "RED";
            teamName_Enemy = "BLUE";
        }
        else    // NORTH_TEAM
        {
            if (north.guard != null) north.guard.Set_PlayerModel(PlayerModelType.PlayerModel_RedGuard);
            if (north.forward != null) north.forward.Set_PlayerModel(PlayerModelType.PlayerModel_RedForward);
            if (north.center != null) north.center.Set_PlayerModel(PlayerModelType.PlayerModel_RedCenter);

            if (south.guard != null) south.guard.Set_PlayerModel(PlayerModelType.PlayerModel_BlueGuard);
            if (south.forward != null) south.forward.Set_PlayerModel(PlayerModelType.PlayerModel_BlueForward);
            if (south.center != null) south.center.Set_PlayerModel(PlayerModelType.PlayerModel_BlueCenter);

            teamName_Me = "RED";
            teamName_Enemy = "BLUE";

            userTeamID = TeamID.SOUTH_TEAM;
            curUserTeamGoal = TeamID.SOUTH_TEAM;
        }
    }

    /// <summary>
    /// Dresses only the south team in the colour of the saved myTeamID: SOUTH gives red and RED,
    /// NORTH gives blue and BLUE. Any other value leaves both models and name untouched.
    /// </summary>
    public static void LoadCharacter_CarrerUser( Team south, ref string teamName_Me ) 
    {
        if( instance == null )
            return;

        if (Account_Manager.instance.gameData.myTeamID == TeamID.SOUTH_TEAM) 
        {
            if (south.guard != null) south.guard.Set_PlayerModel(PlayerModelType.PlayerModel_RedGuard);
            if (south.forward != null) south.forward.Set_PlayerModel(PlayerModelType.PlayerModel_RedForward);
            if (south.center != null) south.center.Set_PlayerModel(PlayerModelType.PlayerModel_RedCenter);

            teamName_Me = "RED";
        }
        else if( Account_Manager.instance.gameData.myTeamID == TeamID.NORTH_TEAM ) // NORTH_TEAM
        {
            if (south.guard != null) south.guard.Set_PlayerModel(PlayerModelType.PlayerModel_BlueGuard);
            if (south.forward != null) south.forward.Set_PlayerModel(PlayerModelType.PlayerModel_BlueForward);
            if (south.center != null) south.center.Set_PlayerModel(PlayerModelType.PlayerModel_BlueCenter);

            teamName_Me = "BLUE";
        }
    }

    /// <summary>
    /// The Village league uses curPlayRound as given. Round 1 gives the enemy the colour opposite
    /// the user's saved team; rounds 2 to 5 give fixed colours (green, orange, purple, black). Any
    /// other round changes nothing.
    /// </summary>
    public static void LoadCharacter_CarrerVillage( Team north, int curPlayRound, ref string teamName_Enemy ) 
    {
        if( instance == null )
            return;

        if (curPlayRound == 1) 
        {
            if (Account_Manager.instance.gameData.myTeamID == TeamID.SOUTH_TEAM) 
            {
                if (north.guard != null) north.guard.Set_PlayerModel(PlayerModelType.PlayerModel_BlueGuard);
                if (north.forward != null) north.forward.Set_PlayerModel(PlayerModelType.PlayerModel_BlueForward);
                if (north.center != null) north.center.Set_PlayerModel(PlayerModelType.PlayerModel_BlueCenter);

                teamName_Enemy = "BLUE";
            }
            else if( Account_Manager.instance.gameData.myTeamID == TeamID.NORTH_TEAM ) // NORTH_TEAM
            {
                if (north.guard != null) north.guard.Set_PlayerModel(PlayerModelType.PlayerModel_RedGuard);
                if (north.forward != null) north.forward.Set_PlayerModel(PlayerModelType.PlayerModel_RedForward);
                if (north.center != null) north.center.Set_PlayerModel(PlayerModelType.PlayerModel_RedCenter);

                teamName_Enemy = "RED";
            }
        }
        else if (curPlayRound == 2) {
            if (north.guard != null) north.guard.Set_PlayerModel(PlayerModelType.PlayerModel_GreenGuard);
            if (north.forward != null) north.forward.Set_PlayerModel(PlayerModelType.PlayerModel_GreenForward);
            if (north.center != null) north.center.Set_PlayerModel(PlayerModelType.PlayerModel_GreenCenter);
            teamName_Enemy = "GREEN";
        }
        else if (curPlayRound == 3) {
            if (north.guard != null) north.guard.Set_PlayerModel(PlayerModelType.PlayerModel_OrangeGuard);
            if (north.forward != null) north.forward.Set_PlayerModel(PlayerModelType.PlayerModel_OrangeForward);
            if (north.center != null) north.center.Set_PlayerModel(PlayerModelType.PlayerModel_OrangeCenter);
            teamName_Enemy = "ORANGE";
        }
        else if (curPlayRound == 4) {
            if (north.guard != null) north.guard.Set_PlayerModel(PlayerModelType.PlayerModel_PurpleGuard);
            if (north.forward != null) north.forward.Set_PlayerModel(PlayerModelType.PlayerModel_PurpleForward);
            if (north.center != null) north.center.Set_PlayerModel(PlayerModelType.PlayerModel_PurpleCenter);
            teamName_Enemy = "PURPLE";
        }
        else if (curPlayRound == 5) {
            if (north.guard != null) north.guard.Set_PlayerModel(PlayerModelType.PlayerModel_BlackGuard);
            if (north.forward != null) north.forward.Set_PlayerModel(PlayerModelType.PlayerModel_BlackForward);
            if (north.center != null) north.center.Set_PlayerModel(PlayerModelType.PlayerModel_BlackCenter);
            teamName_Enemy = "BLACK";
        }
    }

    /// <summary>
    /// Downtown rounds are numbered after the five Village rounds. LoadCharacter_Carrer subtracts 5
    /// and loads models named per round, and the reduced value then picks the enemy name. Example:
    /// round 7 becomes 2, loads Downtown/2_team_guard and its siblings, and names the enemy GREEN.
    /// </summary>
    public static void LoadCharacter_CarrerDowntown( Team north, int curPlayRound, ref string teamName_Enemy ) 
    {
        if( instance == null )
            return;

        // curPlayRound is passed by ref so the checks below see the reduced round; the caller's
        // own variable is unaffected, because this method received it by value.
        LoadCharacter_Carrer( north, ref curPlayRound, 5, "Downtown/" );

        if (curPlayRound == 1) {
            teamName_Enemy = "PINK";
        }
        else if (curPlayRound == 2) {
            teamName_Enemy = "GREEN";
        }
        else if (curPlayRound == 3) {
            teamName_Enemy = "ORANGE";
        }
        else if (curPlayRound == 4) {
            teamName_Enemy = "PURPLE";
        }
        else if (curPlayRound == 5) {
            teamName_Enemy = "BLACK";
        }
    }

    /// <summary>
    /// Champion rounds follow the first ten, so 10 is subtracted. Example: round 13 becomes 3,
    /// loads the Champion/3_team_* models and names the enemy BROWN. Reduced rounds outside 1 to 5
    /// leave teamName_Enemy unchanged.
    /// </summary>
    public static void LoadCharacter_CarrerChampion( Team north, int curPlayRound, ref string teamName_Enemy )
    {
        if( instance == null )
            return;

        LoadCharacter_Carrer( north, ref curPlayRound, 10, "Champion/" );

        if (curPlayRound == 1) {
            teamName_Enemy = "GREEN";
        }
        else if (curPlayRound == 2) {
            teamName_Enemy = "ORANGE";
        }
        else if (curPlayRound == 3) {
            teamName_Enemy = "BROWN";
        }
        else if (curPlayRound == 4) {
            teamName_Enemy = "PURPLE";
        }
        else if (curPlayRound == 5) {
            teamName_Enemy = "BLACK";
        }
    }

    /// <summary>
    /// Turns an absolute career round into a league-relative one by subtracting offset and writes
    /// it back through ref. It then builds one model name per role as league + round + _team_ +
    /// role and passes each to the string overload of Set_PlayerModel for every slot that is not
    /// null.
    /// </summary>
    static void LoadCharacter_Carrer( Team north, ref int curPlayRound, int offset, string league )
    {
        curPlayRound = curPlayRound - offset;
        string teamCenter = league + curPlayRound.ToString() + "_team_center";
        string teamForward = league + curPlayRound.ToString() + "_team_forward";
        string teamGuard = league + curPlayRound.ToString() + "_team_guard";

        if (north.guard != null) 
        {
            north.guard.Set_PlayerModel( teamGuard );
        }

        if (north.forward != null) 
        {
            north.forward.Set_PlayerModel( teamForward );
        }

        if (north.center != null) 
        {
            north.center.Set_PlayerModel( teamCenter );
        }
    }
    #endregion
}
