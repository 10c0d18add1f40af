/*
 * Two serializable data holders: one pairs a model type with a prefab object, and the other pairs
 * a country and a position (default NONE) with the string names of a model prefab and its idle,
 * win and lose poses.
 */
using UnityEngine;


/// <summary>
/// 선수 모델 관련 정보 
/// </summary>
[System.Serializable]
public class PlayerModelInfo
{
	public StateDictionary.PlayerModelType modelType;
	
	public GameObject modelPrefab;
}

[System.Serializable]
public class PlayerModelInfo_New
{
    public StateDictionary.Player_Country country_id;
    public StateDictionary.PlayerPosition player_role = StateDictionary.PlayerPosition.NONE;
    public string Str_Model_Prefab;


    public string Str_Idle_Pose;
    public string Str_Win_Pose;
    public string Str_Lose_Pose;
}
