/*
 * Decides whether a shot flies straight or gets a random miss offset. The shooter's distance and
 * angle from the goal pick a zone index, which selects entries in a per-position ShootDataTable.
 * Release timing, random spread and nearby enemies then shift the release time, and only a result
 * inside the zone's window returns a zero offset. Awake stores the instance that the static
 * methods read.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ShootDataTable
{
	/// <summary>
	/// Indexed by zone index minus one, like both uncertaintyScope arrays; sucessAddTime is indexed
	/// by release-time step and uncertaintyTime_Distance by enemy-distance band 0 to 3.
	/// </summary>
	public float[] successTimeForScope;
	public float[] sucessAddTime;
	
	public int[] uncertaintyScope_Min;
	public int[] uncertaintyScope_Max;
	
	public float[] uncertaintyTime_Distance;
}

public class ShootScope : MonoBehaviour {
	
	public InPlayManager inManager;
	
	public bool enableLineRender;
	public LineRenderer south_LR;
	public LineRenderer north_LR;
	
	public ShootDataTable table_Center;
	public ShootDataTable table_Forward;
	public ShootDataTable table_Guard;
	
	static ShootScope Instance;
	
	List<Vector3> list_LinePoint = new List<Vector3>();

	void Awake()
	{
		Instance = this;
	}
	
	void Start () {
		if(enableLineRender)
		{
			AddPoint_LineRenderer();	
		}
		
		south_LR.enabled = false;
		north_LR.enabled = false;
		
	}
	
	void AddPoint_LineRenderer()
	{
		AddPoint_Scope(inManager.southGoal.transform.position, 1, south_LR);
		AddPoint_Scope(inManager.northGoal.transform.position, -1, north_LR);
	}
	
	void AddPoint_Scope(Vector3 startPos, float dir, LineRenderer lr)
	{
		list_LinePoint.Clear();
		
		startPos.y = 0;
		
		// The five radii match the distance thresholds in Get_ShootScopeIndex, and the two lines
		// drawn next mark its 60 and 120 degree direction bands.
		AddPoint_Circle(startPos, 7.3f, dir, lr);
		AddPoint_Circle(startPos, 6.75f, dir, lr);
		AddPoint_Circle(startPos, 5.3f, dir, lr);
		AddPoint_Circle(startPos, 3f, dir, lr);
		AddPoint_Circle(startPos, 1.25f, dir, lr);
		
		AddPoint_ScopeLine(startPos, 7.3f, dir, lr);
		
		lr.SetVertexCount(list_LinePoint.Count);
		
		for(int i = 0; i < list_LinePoint.Count; i++)
		{
			lr.SetPosition(i, list_LinePoint[i]);
		}
		
	}
	
	void AddPoint_Circle(Vector3 startPos, float dis, float dir, LineRenderer lr)
	{
		float addAngle 	= 3;
		float divide 	= dis;
		
		// Each half circle starts and ends at the goal centre with 61 arc points in 3 degree
		// steps, so one renderer draws all shapes as a single connected strip.
		list_LinePoint.Add(startPos);
		
		for(float angle = 0; angle <= 180; angle += addAngle)
		{
			float lx = Mathf.Cos(angle * Mathf.Deg2Rad);
			float lz = Mathf.Sin(angle * Mathf.Deg2Rad);
			
			Vector3 nextPos = new Vector3(divide * lx * dir, 0, divide * lz * dir);
			
			list_LinePoint.Add(startPos + nextPos);
		}
		list_LinePoint.Add(startPos);
	}
	
	void AddPoint_ScopeLine(Vector3 startPos, float dis, float dir, LineRenderer lr)
	{
		float lx = Mathf.Cos(60 * Mathf.Deg2Rad);
		float lz = Mathf.Sin(60 * Mathf.Deg2Rad);

		Vector3 nextPos = new Vector3(dis * lx * dir, 0, dis * lz * dir);

		list_LinePoint.Add(startPos);
		list_LinePoint.Add(startPos + nextPos);
		
		float lx2 = Mathf.Cos(120 * Mathf.Deg2Rad);
		float lz2 = Mathf.Sin(120 * Mathf.Deg2Rad);

		Vector3 nextPos2 = new Vector3(dis * lx2 * dir, 0, dis * lz2 * dir);

		list_LinePoint.Add(startPos);
		list_LinePoint.Add(startPos + nextPos2);
	}
	
	public static bool Get_EnableShootPos(Vector3 shooterPos, Vector3 goalPos)
	{
		// Shooting is allowed only when the shooter is closer to the z = 0 line than the goal is.
		return Mathf.Abs(shooterPos.z) < Mathf.Abs(goalPos.z);
	}
	
	public static int Get_ShootScopeIndex(StateDictionary.TeamID shooterTeam, Vector3 shooterPos, Vector3 goalPos)
	{
		if( Get_EnableShootPos(shooterPos, goalPos) == false )
		{
			return 1;
		}
		
		int scopeIndex = -1;
		
		int uncertaintyScopeIndex = -1;
		
		float cos_60 = Mathf.Cos(60 * Mathf.Deg2Rad);
		float cos_120 = Mathf.Cos(120 * Mathf.Deg2Rad);
		
		shooterPos.y = 0;
		goalPos.y = 0;
		
		Vector3 shooterToVector = shooterPos - goalPos;
		
		float distance = (shooterPos - goalPos).magnitude;
		
		if( distance <= 1.25f)
		{
			scopeIndex = 0;
		}
		else if( distance <= 3f)
		{
			scopeIndex = 1;
		}
		else if( distance <= 5.3f)
		{
			scopeIndex = 2;
		}
		else if( distance <= 6.75f)
		{
			scopeIndex = 3;
		}
		else if( distance <= 7.3f)
		{
			scopeIndex = 4;
		}
		else
		{
			// Beyond 7.3 units the index is 7, which Get_ShootUncertaintyVector treats as out of
			// range and adds extra random time.
			return 7;
		}
		
		// dirValue is the cosine of the angle between the shooter offset and world +x: 0.5 or more
		// adds 13, from -0.5 to 0.5 adds 2, and below that adds 8. For example, 4 units straight
		// along z gives zone 2 and a dot of 0, so index 4.
		float dirValue = Vector3.Dot(shooterToVector.normalized, Vector3.right);
		
		if( dirValue >= cos_60)
		{
			uncertaintyScopeIndex = 13;
		}
		else if( dirValue >= cos_120)
		{
			uncertaintyScopeIndex = 2;
		}
		else
		{
			uncertaintyScopeIndex = 8;
		}
		
		uncertaintyScopeIndex += scopeIndex;
		
		return uncertaintyScopeIndex;
	}
	
	public static Vector3 Get_Uncertainty()
	{
		float dis = 0;
		
		Vector3 retValue = Vector3.zero;
		
		dis = Random.Range(0.3f, 0.4f);
		retValue.x = Random.Range(-1f, 1f);
		retValue.z = Random.Range(-1f, 1f);
		
		retValue.Normalize();
		
		// The result is a random horizontal offset with a length from 0.3 to 0.4.
		return retValue * dis;
	}
	
	public static Vector3 Get_ShootUncertaintyVector(float releseTime, _PlayerInfo player)
	{
		StateDictionary.TeamID teamId = player.teamID;
		
		Vector3 shootPos = player.transform.position;
		
		Vector3 goalPos = player.team.enemyGoal.transform.position;
		
		StateDictionary.PlayerPosition playerType = player.playerPosition;
		
		ShootDataTable useTable = null;
		
		if( playerType == StateDictionary.PlayerPosition.CENTER )
		{
			useTable = Instance.table_Center;	
		}
		else if( playerType == StateDictionary.PlayerPosition.FORWARD )
		{
			useTable = Instance.table_Forward;	
		}
		else if( playerType == StateDictionary.PlayerPosition.GUARD )
		{
			useTable = Instance.table_Guard;	
		}
		else
		{
			return Vector3.zero;
		}
		
		// 던질위치에 따른 길흉화복 점수
		// 던질 위치에 따른 성공 시간
		int scopeIndex 		= Get_ShootScopeIndex(teamId, shootPos, goalPos);
		// The success window is centred on a release time of 1; an entry of 0.2 gives a window
		// from 0.8 to 1.2.
		float minTime 		= 1 - useTable.successTimeForScope[scopeIndex - 1];
		float maxTime 		= 1 + useTable.successTimeForScope[scopeIndex - 1];
		
		// 클릭 순간 시간
		releseTime			= Mathf.Clamp(releseTime, 0, 2);
		
		// 득실 점수에 따른 성공 시간
		int uncertaintyPoint = Mathf.Clamp((int)(releseTime / 0.25f) - 1, 0, useTable.sucessAddTime.Length - 1);

		// 득실 점수에 따른 오차 범위
		float uncertaintyScope	= Random.Range(useTable.uncertaintyScope_Min[scopeIndex - 1], 
		                       				useTable.uncertaintyScope_Max[scopeIndex - 1] + 1);
		
		// Quarter-second steps of the release time pick the sucessAddTime entry, so 1.0 gives step
		// 3, clamped to the table. Integer Random.Range excludes its maximum, hence the +1. The
		// spread then maps linearly, so 0 gives minus the entry and 11 gives plus it.
		float uncertaintyTime 	= -useTable.sucessAddTime[uncertaintyPoint] + useTable.sucessAddTime[uncertaintyPoint] * 2 / 11f * uncertaintyScope;
		
		releseTime += uncertaintyTime;
		
		// 사거리 밖에서 조준 중일땐 더 어려워진다
		if(scopeIndex == 7)
		{
			releseTime += Random.Range(-1f, 1f);
		}
		
		// 적과의 거리에 따른 가감치
		if( player.nearestEnemy != null )
		{
			int disPoint 		= -1;
			
			float distance = (shootPos - player.nearestEnemy.transform.position).magnitude;
			
			if( distance <= 0.7f)
			{
				disPoint 	= 0;
			}
			else if( distance <= 1f)
			{
				disPoint 	= 1;
			}
			else if( distance <= 1.3f)
			{
				disPoint 	= 2;
			}
			else if( distance <= 1.6f)
			{
				disPoint 	= 3;
			}
			
			if( disPoint != -1 )
			{
				// Values 51 to 99 raise the release time and 0 to 50 lower it, so lowering is
				// slightly more likely.
				if( Random.Range(0, 100) > 50)
				{
					releseTime += useTable.uncertaintyTime_Distance[disPoint];
				}
				else
				{
					releseTime -= useTable.uncertaintyTime_Distance[disPoint];
				}
			}
		}
		
		InPlayManager inManager = InPlayManager.Instance;
		
		if(minTime <= releseTime && releseTime <= maxTime)
		{
			if(player.team.isUserTeam)
			{
				inManager.root_InGameUI.PlayerText_SetShootTiming("Good");
			}
			return Vector3.zero;
		}
		else
		{
			// A release time above the window shows "Too Fast" to the user's team; one below it
			// gets the miss offset with no label.
			if( releseTime > maxTime && player.team.isUserTeam)
			{
				inManager.root_InGameUI.PlayerText_SetShootTiming("Too Fast");
			}
				
			return ShootScope.Get_Uncertainty();
		}
	}
}
