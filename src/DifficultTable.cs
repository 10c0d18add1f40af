/*
 * Tunes players per round and per upgrade level. DifficultTable parses a CSV text asset at Start
 * into one DifficultTableInfo per data column. Set_Difficult takes the entry for a 1-based round
 * and applies it to each position of an enemy team and a user team, multiplying some player
 * values, overwriting others and widening enemy box colliders. PlayerAbilityInfoSet holds
 * per-position bases, per-level steps and caps, and Set_PlayerAbilitySet adds or writes base plus
 * step times level onto a team's players. Because many steps scale or add onto current values,
 * applying either one twice to the same players compounds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Parsed round entry; Load_CSVTable builds each one fresh and fills every field except the three
/// user fields, so in loaded rounds those stay at 1.
/// </summary>
[System.Serializable]
public class DifficultTableInfo {
	public float blockProbability = 1f;
	public float stealInterval = 1f;
	public float stealSuccess = 1f;
	public float speed = 1f;
	public float shootSuccess = 1f;

	public float shootIgnoreProbability;
	public float passIgnoreProbability;

	public float followIgnoreProbability;
	public float followIgnoreTimeMin;
	public float followIgnoreTimeMax;

	public float reboundIgnoreProbability;
	public float reboundIgnoreTimeMin;
	public float reboundIgnoreTimeMax;

	//---- User

	public float userStealSuccess = 1f;
	public float userStealAngle = 1f;
	public float userShootSuccess = 1f;

	//--

	public float blockRange = 1f;

	public float shootIgnoreTime = 2f;
	public float passIgnoreTime = 2f;
}

/// <summary>
/// Per-position ability inputs; Set_PlayerAbilityInfo turns each of six stats into base + Amount ×
/// Level.
/// </summary>
[System.Serializable]
public class PlayerAbilityInfo {
	public float speed = 0f;
	public float blockRange = 1f;
	public float stealSuccess = 0f;
	public float shootSuccess = 0f;
	public float reboundRange = 1f;
	public float agility = 1f;

	public int speedLevel = 0;
	public int blockLevel = 0;
	public int stealLevel = 0;
	public int shootLevel = 0;
	public int reboundLevel = 0;
	public int agilityLevel = 0;

	public int speedMaxLevel = 0;
	public int blockMaxLevel = 0;
	public int stealMaxLevel = 0;
	public int shootMaxLevel = 0;
	public int reboundMaxLevel = 0;
	public int agilityMaxLevel = 0;

	public float speedAmount = 0f;
	public float blockAmount = 0f;
	public float stealAmount = 0f;
	public float shootAmount = 0f;
	public float reboundAmount = 0f;
	public float agilityAmount = 0f;
	
	public int speedUiLevel = 0;
	public int blockUiLevel = 0;
	public int stealUiLevel = 0;
	public int shootUiLevel = 0;
	public int reboundUiLevel = 0;
	public int agilityUiLevel = 0;
}

[System.Serializable]
public class PlayerAbilityInfoSet {
	public PlayerAbilityInfo guard = new PlayerAbilityInfo();
	public PlayerAbilityInfo center = new PlayerAbilityInfo();
	public PlayerAbilityInfo forward = new PlayerAbilityInfo();

	/// <summary>
	/// Levels start at 0, so a fresh set applies only the bases. Bases and caps differ by position,
	/// yet at max level block reaches 17, rebound 10.6 and agility 1.3 for all three, while speed
	/// reaches about 2.0 for guard (0.33333 × 6), 3.0 for center and 2.5 for forward.
	/// </summary>
	public PlayerAbilityInfoSet() {
		guard.speedUiLevel = 4;
		guard.blockUiLevel = 2;
		guard.stealUiLevel = 4;
		guard.shootUiLevel = 4;
		guard.reboundUiLevel = 2;
		guard.agilityUiLevel = 3;

		guard.speed = 0f;
		guard.blockRange = 1f;
		// Steal bases are negative and each level adds 6, so guard −18 + 6×6, center −24 + 6×7 and
		// forward −30 + 6×8 all reach 18; shoot reaches 0.74 for guard and center and 1.08 for
		// forward.
		guard.stealSuccess = -18f;
		guard.shootSuccess = -0.04f;
		guard.reboundRange = 1f;
		guard.agility = 0.775f;

		guard.speedMaxLevel = 6;
		guard.blockMaxLevel = 8;
		guard.stealMaxLevel = 6;
		guard.shootMaxLevel = 6;
		guard.reboundMaxLevel = 8;
		guard.agilityMaxLevel = 7;

		guard.speedAmount = 0.33333f;
		guard.blockAmount = 2f;
		guard.stealAmount = 6f;
		guard.shootAmount = 0.13f;
		guard.reboundAmount = 1.2f;
		guard.agilityAmount = 0.075f;

		center.speedUiLevel = 2;
		center.blockUiLevel = 4;
		center.stealUiLevel = 3;
		center.shootUiLevel = 2;
		center.reboundUiLevel = 4;
		center.agilityUiLevel = 2;

		center.speed = 0f;
		center.blockRange = 5f;
		center.stealSuccess = -24f;
		center.shootSuccess = -0.3f;
		center.reboundRange = 3.4f;
		center.agility = 0.7f;

		center.speedMaxLevel = 8;
		center.blockMaxLevel = 6;
		center.stealMaxLevel = 7;
		center.shootMaxLevel = 8;
		center.reboundMaxLevel = 6;
		center.agilityMaxLevel = 8;

		center.speedAmount = 0.375f;
		center.blockAmount = 2f;
		center.stealAmount = 6f;
		center.shootAmount = 0.13f;
		center.reboundAmount = 1.2f;
		center.agilityAmount = 0.075f;

		forward.speedUiLevel = 3;
		forward.blockUiLevel = 3;
		forward.stealUiLevel = 2;
		forward.shootUiLevel = 3;
		forward.reboundUiLevel = 3;
		forward.agilityUiLevel = 4;

		forward.speed = 0f;
		forward.blockRange = 3f;
		forward.stealSuccess = -30f;
		forward.shootSuccess = 0.17f;
		forward.reboundRange = 2.2f;
		forward.agility = 0.85f;

		forward.speedMaxLevel = 7;
		forward.blockMaxLevel = 7;
		forward.stealMaxLevel = 8;
		forward.shootMaxLevel = 7;
		forward.reboundMaxLevel = 7;
		forward.agilityMaxLevel = 6;

		forward.speedAmount = 0.357142870f;
		forward.blockAmount = 2f;
		forward.stealAmount = 6f;
		forward.shootAmount = 0.13f;
		forward.reboundAmount = 1.2f;
		forward.agilityAmount = 0.075f;
	}

	/// <summary>
	/// Rewrites forward.shootSuccess to the constructor's 0.17 for a set whose stored value
	/// differs.
	/// </summary>
	public void Set_UpdateData() { // Added New Item only.
		forward.shootSuccess = 0.17f;
	}
}

public class DifficultTable : MonoBehaviour {
	public DifficultTableInfo[] roundArray;
	public TextAsset csvTable;

	void Start() {
		Load_CSVTable();
	}

	/// <summary>
	/// Expected layout: row 0 is a header whose cell count minus 3 gives the number of rounds, and
	/// rows 1–16 each carry one field in the fixed order below. The first three cells of every row
	/// are skipped, so a 13-cell header yields 10 rounds read from cells 3–12. Fewer than 17 rows,
	/// or a row shorter than the header, throws, and float.Parse reads each cell with the current
	/// culture.
	/// </summary>
	void Load_CSVTable() {
		char[] keyArray1 = new char[1];
		keyArray1[0] = '\n';
		string[] tableArray1 = csvTable.text.Split(keyArray1);

		char[] keyArray2 = new char[1];
		keyArray2[0] = ',';
		roundArray = new DifficultTableInfo[tableArray1[0].Split(keyArray2).Length - 3];

		string[] blockProbabilityArray			= tableArray1[1].Split(keyArray2);
		string[] stealIntervalArray				= tableArray1[2].Split(keyArray2);
		string[] stealSuccessArray				= tableArray1[3].Split(keyArray2);
		string[] speedArray						= tableArray1[4].Split(keyArray2);
		string[] shootSuccessArray				= tableArray1[5].Split(keyArray2);
		string[] blockRangeArray				= tableArray1[6].Split(keyArray2);
		string[] shootIgnoreProbabilityArray	= tableArray1[7].Split(keyArray2);
		string[] shootIgnoreTimeArray			= tableArray1[8].Split(keyArray2);
		string[] passIgnoreProbabilityArray		= tableArray1[9].Split(keyArray2);
		string[] passIgnoreTimeArray			= tableArray1[10].Split(keyArray2);
		string[] followIgnoreProbabilityArray	= tableArray1[11].Split(keyArray2);
		string[] followIgnoreTimeMinArray		= tableArray1[12].Split(keyArray2);
		string[] followIgnoreTimeMaxArray		= tableArray1[13].Split(keyArray2);
		string[] reboundIgnoreProbabilityArray	= tableArray1[14].Split(keyArray2);
		string[] reboundIgnoreTimeMinArray		= tableArray1[15].Split(keyArray2);
		string[] reboundIgnoreTimeMaxArray		= tableArray1[16].Split(keyArray2);

		for(int i = 0; i < roundArray.Length; ++i) {
			int offset = i + 3; // First 3 index are Key and dummy.

			DifficultTableInfo info = roundArray[i] = new DifficultTableInfo();
			info.blockProbability = float.Parse(blockProbabilityArray[offset]);
			info.blockRange = float.Parse(blockRangeArray[offset]);

			info.stealInterval = float.Parse(stealIntervalArray[offset]);
			info.stealSuccess = float.Parse(stealSuccessArray[offset]);

			info.speed = float.Parse(speedArray[offset]);
			info.shootSuccess = float.Parse(shootSuccessArray[offset]);

			info.shootIgnoreProbability = float.Parse(shootIgnoreProbabilityArray[offset]);
			info.shootIgnoreTime = float.Parse(shootIgnoreTimeArray[offset]);

			info.passIgnoreProbability = float.Parse(passIgnoreProbabilityArray[offset]);
			info.passIgnoreTime = float.Parse(passIgnoreTimeArray[offset]);

			info.followIgnoreProbability = float.Parse(followIgnoreProbabilityArray[offset]);
			info.followIgnoreTimeMin = float.Parse(followIgnoreTimeMinArray[offset]);
			info.followIgnoreTimeMax = float.Parse(followIgnoreTimeMaxArray[offset]);

			info.reboundIgnoreProbability = float.Parse(reboundIgnoreProbabilityArray[offset]);
			info.reboundIgnoreTimeMin = float.Parse(reboundIgnoreTimeMinArray[offset]);
			info.reboundIgnoreTimeMax = float.Parse(reboundIgnoreTimeMaxArray[offset]);
		}
	}

	public void Set_Difficult(Team enemyTeam, Team userTeam, int round) { // 인게임 처음 시작시
		// round is 1-based: round 1 reads roundArray[0], and round 0 or a round past the table
		// leaves every player untouched.
		if(round - 1 < 0 || round - 1 >= roundArray.Length) {
			return;
		}

		DifficultTableInfo info = roundArray[round - 1];
		if(info != null) {
			Set_TableInfo(info, enemyTeam.guard, userTeam.guard);
			Set_TableInfo(info, enemyTeam.forward, userTeam.forward);
			Set_TableInfo(info, enemyTeam.center, userTeam.center);
		}
	}

	/// <summary>
	/// Enemy values are mostly multiplied onto what the player already has, so repeated calls
	/// stack; blockRange and the AI ignore settings are overwritten instead.
	/// </summary>
	void Set_TableInfo(DifficultTableInfo info, _PlayerInfo enemyPlayer, _PlayerInfo userPlayer) {
		if(enemyPlayer != null) {
			enemyPlayer.blockProbability *= info.blockProbability;
			enemyPlayer.blockRange = info.blockRange;
			// The factor is 2 − stealInterval: 0.8 multiplies stealTryIntervalTime by 1.2, 1.2
			// multiplies it by 0.8 and 1 leaves it as is, while 2 or more gives zero or a negative
			// interval.
			enemyPlayer.stealTryIntervalTime *= 1f + (1f - info.stealInterval);
			enemyPlayer.stealSuccessProbability *= info.stealSuccess;

			enemyPlayer.movingControl.forwardSpeed *= info.speed;
			enemyPlayer.movingControl.dribbleSpeed *= info.speed;

			enemyPlayer.shootProbability *= info.shootSuccess;

			enemyPlayer.aiDifficultData.shootIgnoreProbability = info.shootIgnoreProbability;
			enemyPlayer.aiDifficultData.shootIgnoreTime = info.shootIgnoreTime;

			enemyPlayer.aiDifficultData.passIgnoreProbability = info.passIgnoreProbability;
			enemyPlayer.aiDifficultData.passIgnoreTime = info.passIgnoreTime;

			enemyPlayer.aiDifficultData.followIgnoreProbability = info.followIgnoreProbability;
			enemyPlayer.aiDifficultData.followIgnoreTimeMin = info.followIgnoreTimeMin;
			enemyPlayer.aiDifficultData.followIgnoreTimeMax = info.followIgnoreTimeMax;

			enemyPlayer.aiDifficultData.reboundIgnoreProbability = info.reboundIgnoreProbability;
			enemyPlayer.aiDifficultData.reboundIgnoreTimeMin = info.reboundIgnoreTimeMin;
			enemyPlayer.aiDifficultData.reboundIgnoreTimeMax = info.reboundIgnoreTimeMax;
		}

		if(userPlayer != null) {
			userPlayer.stealUserSuccessProbability *= info.userStealSuccess;
			// With loaded rounds this multiplies by 1 and writes 1.
			userPlayer.shootUserProbability = info.userShootSuccess;
		}

		// Set Block Range
		if(enemyPlayer != null) {
			// Only X and Z are scaled, on each BoxCollider found under the enemy, and the size is
			// multiplied onto the current one, so blockRange 1.5 applied twice gives 2.25 times
			// the width.
			BoxCollider[] blockCol = enemyPlayer.gameObject.GetComponentsInChildren<BoxCollider>();
			if(blockCol == null) {
				return;
			}

			for(int i = 0; i < blockCol.Length; ++i) {
				Vector3 orgSize = blockCol[i].size;
				orgSize.x *= info.blockRange;
				orgSize.z *= info.blockRange;

				blockCol[i].size = orgSize;
			}
		}
	}
	
	public void Set_PlayerAbilitySet(Team team, PlayerAbilityInfoSet set) {
		StartCoroutine(Co_SetAbility(team, set));
	}

	/// <summary>
	/// StartCoroutine runs this body up to its first yield at once, so all three positions are set
	/// before Set_PlayerAbilitySet returns.
	/// </summary>
	IEnumerator Co_SetAbility(Team team, PlayerAbilityInfoSet set) {
		Set_PlayerAbilityInfo(team.guard, set.guard);
		Set_PlayerAbilityInfo(team.center, set.center);
		Set_PlayerAbilityInfo(team.forward, set.forward);

		yield break;
	}

	void Set_PlayerAbilityInfo(_PlayerInfo player, PlayerAbilityInfo info) {
		if(player == null) {
			return;
		}

		// Each stat is base + Amount × Level; a guard at speedLevel 3 gets 0.33333 × 3 ≈ 1.0 added
		// to both forward and dribble speed.
		float speed = info.speed + info.speedAmount * info.speedLevel;
		float stealSuccess = info.stealSuccess + info.stealAmount * info.stealLevel;
		float shootSuccess = info.shootSuccess + info.shootAmount * info.shootLevel;
		float reboundRange = info.reboundRange + info.reboundAmount * info.reboundLevel;
		float blockRange = info.blockRange + info.blockAmount * info.blockLevel;
		float agility = info.agility + info.agilityAmount * info.agilityLevel;
		
		player.movingControl.forwardSpeed += speed;
		player.movingControl.dribbleSpeed += speed;
		player.stealUserSuccessProbability += stealSuccess;
		// Shoot, rebound and block values replace the player's, while speed and steal are added
		// on; agility then scales stealUserSuccessAngle, clamped to 0–179, so an angle of 150 ×
		// 1.3 ends at 179.
		player.shootUserAbility = shootSuccess;
		player.reboundUserRange = reboundRange;
		player.blockRange = blockRange;

		// Agility
		player.stealUserSuccessAngle = Mathf.Clamp(player.stealUserSuccessAngle * agility, 0f, 179f);
	}
} // Class : DefficultTable
