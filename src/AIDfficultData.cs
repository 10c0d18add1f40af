using UnityEngine;
/// <summary>
/// Serializable so each difficulty's values can be shown and set in the Unity Inspector.
/// </summary>
[System.Serializable]
public class AIDfficultData
{
	public float shootIgnoreProbability; //슛 무시 확률
	public float passIgnoreProbability; //패스 무시 확률
	public float followIgnoreProbability; // 팔로우 확률
	public float reboundIgnoreProbability; // 리바운드 무시 확률
	public float shootIgnoreTime = 2.0f; //무시하는 시간
	public float passIgnoreTime = 2.0f; //무시하는 시간
	public float followIgnoreTimeMin; // 팔로우 최소 시간.
	public float followIgnoreTimeMax; // 팔로우 최대 시간.
	public float reboundIgnoreTimeMin; // 리바운드 최소 시간.
	public float reboundIgnoreTimeMax; // 리바운드 최대 시간.
	
}
