using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs its own coroutine loop every loopPeriod seconds instead of per frame, so every time-based
/// value here comes from time measured between passes.
/// </summary>
[RequireComponent(typeof(NavMeshAgent))]
public class PlayerMovingControl : MonoBehaviour
{
	/// <summary>
	/// 선수 이동 처리
	/// 
	/// 연산 주기 (초)
	/// 0.05초에 한 번씩 loop를 돌며 계산
	/// </summary>
	public const float loopPeriod =0.05f;
	
	/// <summary>
	/// NavMeshAgent에 PlayerInfo component
	/// </summary>
	public _PlayerInfo player;
	public NavMeshAgent navMeshAgent;
	public float backwardSpeed =1.5f;
	public float forwardSpeed =3.0f;
	/// <summary>
	/// 공 소지 시 속도 - 원래 2.8이나 네브메쉬와 충돌로 2.5로 떨어짐
	/// </summary>
	public float dribbleSpeed =2.5f;
	/// <summary>
	/// 측면 이동 속도(스틸 상황에서만 사용됨)
	/// </summary>
	public float sideMovingSpeed =2.0f;
	/// <summary>
	/// 가속도 (원래 6이나 20으로 수정해서 실제 가속도를 조정함)
	/// </summary>
	public float acceleration =20.0f;
	/// <summary>
	///  각속도
	/// </summary>
	public float angularSpeed =1200.0f;
	private float rotationSpeed =10.0f;
	
	private const float boosterSpeed =1.3f;
	
	public bool showDestination;
	public Vector3 groundDestination;
	private Vector3 destination;
	private Vector3 groundLookDestination;
	private Transform chaseTarget;
	public bool haveDestination;
	private bool haveLookTarget;
	
	public Transform lookTarget;
	private float distanceToDestination;
	private Vector3 lookDirection;
	public float distanceFromDestination;
	
	/// <summary>
	/// 해당 선수가 이동가능한지 여부
	/// </summary>
	private bool isMoveable;
	
	void Awake()
	{
		this.navMeshAgent = this.GetComponent<NavMeshAgent>();
		this.isMoveable = true;
		
		//각 값 초기화
		
		//일반 스프린트 속도(이동속도)
		this.navMeshAgent.speed = this.forwardSpeed;
		//마우스 반대 클릭 시 유턴 각속도
		this.navMeshAgent.angularSpeed = this.angularSpeed;
		//가속도
		this.navMeshAgent.acceleration = this.acceleration;
	}
	
	void Start() 
	{
		player.maxSpeed = forwardSpeed;
		previousPosition = this.transform.position;
		previousTime = Time.time;
		
		//연산 시작
		StartCoroutine(this.UpdateMoving());
	}
	
	private Vector3 previousPosition;
	private float previousTime;
	/// <summary>
	/// deltaTime is the real time since the previous pass, not loopPeriod. Each branch must end in
	/// a yield, or the loop would spin within a single frame.
	/// </summary>
	IEnumerator UpdateMoving()
	{
		while (this.enabled)
		{
			//누적 연산 시간 체크
			float	deltaTime = Time.time - previousTime;
					previousTime = Time.time;

			//공을 잡는 상황 시 동작 정지
			if (player.ball.state == StateDictionary.BallState.JUMP_BALL)
			{
				// During a jump ball the player is held in place every pass, and velocity and
				// animation are not updated.
				Stop();
				yield return new WaitForSeconds(loopPeriod);
			}
			else
			{
				//이동 목표 destination 정의
				if (chaseTarget)
				{
					// The destination is re-read every pass, so a moving chase target keeps being
					// followed.
					destination = chaseTarget.transform.position;
					SetGroundDestination(destination);
				}
				
				//이동 시
				if (haveDestination)
				{
					 
					if(player.havingBall == true)
					{
						//볼 소유 시 이동
						if(player.team.isBooster && player.curUserInput)
						{
							//부스터 적용
							this.navMeshAgent.speed = this.dribbleSpeed * boosterSpeed;
						}
						else
						{
							this.navMeshAgent.speed = this.dribbleSpeed;						
						}
					}
					else
					{

						//소유X 이동
						if(player.team.isBooster && player.curUserInput)
						{
							//부스터 적용
							this.navMeshAgent.speed = this.forwardSpeed * boosterSpeed;
						}
						else
						{
							this.navMeshAgent.speed = this.forwardSpeed;
						}
					}
					
					// Both the avoidance push and the court clamp apply to the agent's target. The
					// 0.3 stop radius below is measured to the raw destination, including any
					// height difference.
					Vector3			trimedDestination = this.TrimDestination(this.groundDestination);
					Vector3		pathDelta = destination - this.transform.position;
					this.distanceToDestination = pathDelta.magnitude;
					
					//이동 연산
					if (this.distanceToDestination > 0.3f)
					{

						if (this.lookTarget != null)
						{
							// Steal side-step: the agent is warped rather than pathed. At 2.0
							// speed and a 0.05 s pass, it moves 0.1 units per pass while turning
							// toward the look target.
							if (this.distanceToDestination < 1.0f && this.player.havingBall == false)
							{
								//스틸 시도 중에는 측면 이동
								pathDelta.Normalize();

							// pathDelta may carry height, but TrimDestination flattens the result
							// to y = 0.
							trimedDestination = this.TrimDestination(this.transform.position + pathDelta*this.sideMovingSpeed*deltaTime);
								this.navMeshAgent.Resume();
								this.navMeshAgent.Warp(trimedDestination);
								
								this.groundLookDestination = this.lookTarget.transform.position;
								this.groundLookDestination.y = 0.0f;
								
								this.lookDirection = this.groundLookDestination - this.transform.position;
								this.lookDirection.y = 0.0f;
								this.lookDirection.Normalize();
								
								// At a 0.05 s pass and rotationSpeed 10, t = 0.5, so it covers
								// half the remaining turn each pass. Quaternion.Lerp clamps t, so
								// a pass of 0.1 s or longer snaps fully.
								this.transform.rotation = Quaternion.Lerp(this.transform.rotation, Quaternion.LookRotation(this.lookDirection), deltaTime*rotationSpeed);
							}
							else
							{
								// Guards SetDestination, which the agent rejects while disabled.
								if (this.navMeshAgent.enabled)
								{
									this.navMeshAgent.Resume();
									this.navMeshAgent.SetDestination(trimedDestination);
								}
							}
							
						}
						else
						{
							if (this.navMeshAgent.enabled)
							{
								this.navMeshAgent.Resume();
								this.navMeshAgent.SetDestination(trimedDestination);
							}
						}
						
						//패스 길이 체크
						this.distanceFromDestination = Vector3.Distance(this.navMeshAgent.destination, this.transform.position);
					}
				}
				else if (this.lookTarget != null)
				{
					this.groundLookDestination = this.lookTarget.transform.position;
					this.groundLookDestination.y = 0.0f;
					
					this.lookDirection = this.groundLookDestination - this.transform.position;
					this.lookDirection.y = 0.0f;
					this.lookDirection.Normalize();
					
					// The standing turn uses a fixed rate of 6, so t = 0.3 per 0.05 s pass, slower
					// than the side-step turn.
					this.transform.rotation = Quaternion.Lerp(this.transform.rotation, Quaternion.LookRotation(this.lookDirection), deltaTime*6);
				}
				
				// Velocity comes from the actual displacement, so warps count too. For example,
				// 0.1 units over 0.05 s gives 2.0 per second. The first pass, in Start's frame, has
				// no elapsed time and counts as standing still.
				Vector3 deltaPosition = this.transform.position - previousPosition;				
				previousPosition = this.transform.position;
				
				//속도, 각 처리
				player.velocity = deltaTime > 0f ? deltaPosition/deltaTime : Vector3.zero;
				player.speed = player.velocity.magnitude;	
				// +1 means moving toward the player's right, -1 toward the left, and 0 straight
				// ahead or back. A zero velocity normalizes to zero, so the result is 0.
				player.angle = Vector3.Dot(this.transform.right, player.velocity.normalized);
				
				//상태에 따라 애니메이션 처리
				if(player.aiSystem.gameObject.activeSelf)
				{
					// Below 0.001 units per second counts as standing still.
					if(player.speed <= 0.001f)
					{
						player.aiSystem.currentState.Callback_PlayIdleAnimation();
					}
					else
					{
						player.aiSystem.currentState.Callback_PlayRunAnimation();
					}
				}
				
				//주기
				yield return new WaitForSeconds(loopPeriod);
			}
		}
	}
	
	/// <summary>
	/// NavMeshAgent.Stop()으로 NavMeshAgent.Resume() 되지 않는 경우 발생
	/// </summary>
	public void TurnOffNav()
	{
		// Stop runs first so any pending destination is dropped. While locked, MoveTo and chase
		// updates are ignored.
		this.Stop();
		this.isMoveable = false;
	}
	
	public void TurnOnNav()
	{
		// No destination is restored, so a new MoveTo or chase is needed to move again.
		this.isMoveable = true;
	}
	
	public void AllClear()
	{
		this.ClearLookTarget();
		this.Stop();
		this.ClearChase();
	}
	
	public void Stop()
	{
		// The destination is set to the current position so that no leftover path distance
		// remains.
		this.destination = this.transform.position;
		this.groundDestination = this.transform.position;
		this.groundDestination.y = 0.0f;
		this.haveDestination = false;
		navMeshAgent.Stop();
	}
	
	public void MoveTo(Vector3 destination)
	{	
		if (this.isMoveable)
		{
			// The chase target is cleared so the loop does not overwrite this point on the next
			// pass.
			this.chaseTarget = null;
			this.destination = destination;
			this.SetGroundDestination(destination);
		}
	}
	
	public void MoveTo(Transform target)
	{
		if (this.isMoveable)
		{			
			this.chaseTarget = target;
		}
	}
	
	public void LookAt(Transform target)
	{	
		this.lookTarget = target;
	}
	
	public void ClearChase()
	{
		this.chaseTarget = null;
	}
	
	public void ClearLookTarget()
	{
		this.lookTarget = null;
	}
	
	/// <summary>
	/// Clamps to the rectangle spanned by leftTop (min x, max z) and rightBottom (max x, min z).
	/// </summary>
	private Vector3 TrimDestination_Court(Vector3 destination)
	{
		//게임 외부로 나갈 수 없음
		if(player.ball.state == StateDictionary.BallState.OUT_OF_PLAY || 
		   player.ball.state == StateDictionary.BallState.THROW_IN_NORTH ||
		   player.ball.state == StateDictionary.BallState.THROW_IN_SOUTH)
		{
			// During out of play and throw-ins, players may move past the court lines.
			return destination; //드로우인&아웃 오브 플레이 시 무시
		}


		//x축
		if (destination.x < player.zoneSystem.leftTop.position.x)
		{
			destination.x = player.zoneSystem.leftTop.position.x;
			destination.y = 0.0f;
		}
		else if (player.zoneSystem.rightBottom.position.x < destination.x)
		{
			destination.x = player.zoneSystem.rightBottom.position.x;
			destination.y = 0.0f;
		}
		
		//z축
		if (destination.z < player.zoneSystem.rightBottom.position.z)
		{
			destination.z = player.zoneSystem.rightBottom.position.z;
			destination.y = 0.0f;
		}
		else if (player.zoneSystem.leftTop.position.z < destination.z)
		{
			destination.z = player.zoneSystem.leftTop.position.z;
			destination.y = 0.0f;
		}
		
		return destination;
	}
	
	/// <summary>
	/// Each other active player pushes the destination out to the sum of both radii plus 0.2. For
	/// radii of 0.5 and 0.5 the limit is 1.2, so a point 0.8 away is pushed 0.4 further. Pushes run
	/// one player at a time in array order. A point exactly on another player gets no push, because
	/// a zero vector normalizes to zero.
	/// </summary>
	private Vector3 TrimDestination(Vector3 destination)
	{

		destination.y = 0.0f;
		
		//선수들간 충돌 방지
		int playerLength = this.player.inPlay.player.Length;
		for(int i =0; i <playerLength; i ++)
		{
			_PlayerInfo compPlayer = this.player.inPlay.player[i];
			
			if(compPlayer == this.player)
				continue;

			if(compPlayer.gameObject.activeInHierarchy == false)
				continue;

			//특정 선수에게 접근한 경우
			Vector3 posDistanceOffset = destination - compPlayer.transform.position;
			float crashDistance = posDistanceOffset.magnitude;

			//컴포넌트(floatng item)간의 필요 거리 구하기
			float necessityCrash = compPlayer.movingControl.navMeshAgent.radius +
				 					this.navMeshAgent.radius + 0.2f;
			
			//min크기보다 작으면
			if(crashDistance < necessityCrash)
			{
				//해당 벡터 계산으로 destination으로 필요한 추가 길이
				float plusDistance = necessityCrash - crashDistance;
				
				//해당 목적지로부터 +하는 값을 계산
				destination = destination + posDistanceOffset.normalized*plusDistance;
			}
		}
		
		// The court clamp runs last, so it wins over any avoidance push.
		return this.TrimDestination_Court(destination);
	}
	
	/// <summary>
	/// Ignored while the player is not moveable, so haveDestination is never raised then.
	/// </summary>
	private void SetGroundDestination(Vector3 position)
	{
		if (this.isMoveable)
		{
			this.groundDestination = position;
			this.groundDestination.y = 0.0f;
			
			this.haveDestination = true;
		}
	}
	
	/// <summary>
	/// 지정 위치로 선수를 즉시 배치
	/// </summary>
	/// <param name='position'>
	/// Position.
	/// </param>
	public void SetPosition(Vector3 position)
	{
		position.y = 0.0f;
		
		this.chaseTarget = null;
		this.haveDestination = false;
		
		// Resume comes before Warp so a stopped agent is placed and active again. The position
		// still passes through avoidance and the court clamp.
		this.navMeshAgent.Resume();
		this.navMeshAgent.Warp(TrimDestination(position));
	}
}
