using UnityEngine;

/// <summary>
/// One daily mission: its text, its progress and its reward.
/// </summary>
public class Account_Mission {

	public string displayeStr;
	public int curCount;
	public int rewardCount;
	public int rewardCoin;
	public bool isReward;
}
