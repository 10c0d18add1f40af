/*
 * Moves a tutorial player on a NavMeshAgent from a coroutine that runs about every 0.05 s. Callers
 * set a goal with MoveTo, Input_Event_Move or a chase target, and can set a look target. Each pass
 * picks a speed, flattens the goal and clamps it to the court rectangle set by two corner
 * transforms, and then either pathfinds or, near the goal without the ball and with a look target,
 * side-steps by warping while facing that target. On arrival it clears the goal and shows the
 * tutorial manager's sprite. Velocity and angle come from real displacement and drive the idle and
 * run animation callbacks. isMoveable gates every new goal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(NavMeshAgent))]
public class PlayerMovingControl_Tutorial : MonoBehaviour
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
	public _PlayerInfo_Tutorial player;
	public NavMeshAgent navMeshAgent;
	
	/// <summary>
	/// The clamps treat leftTop as holding the smallest x and largest z, and rightBottom as holding
	/// the largest x and smallest z.
	/// </summary>
	public Transform leftTop_Court;
	public Transform rightBottom_Court;
	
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
	
	/// <summary>
	/// The agent's angularSpeed and acceleration are copied only here, so later inspector changes
	/// to them do not reach the agent; speed is set again on every pass.
	/// </summary>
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
		// Seeding the position and time here makes the first pass, which runs in this same frame,
		// see zero elapsed time and report zero velocity.
		player.maxSpeed = forwardSpeed;
		previousPosition = this.transform.position;
		previousTime = Time.time;
		
		//연산 시작
		StartCoroutine(this.UpdateMoving());
	}
	
	private Vector3 previousPosition;
	private float previousTime;
	IEnumerator UpdateMoving()
	{
		// Disabling the component ends the loop at its next pass; because the coroutine starts
		// only in Start, enabling the component again does not restart it.
		while (this.enabled)
		{
			//누적 연산 시간 체크
			float	deltaTime = Time.time - previousTime;
					previousTime = Time.time;
			

			//이동 목표 destination 정의
			if (chaseTarget)
			{
				destination = chaseTarget.transform.position;
				SetGroundDestination(destination);
			}
			
			//이동 시
			if (haveDestination)
			{
				 
				// The speed is chosen again on every pass: 2.5 while holding the ball and 3.0
				// otherwise, using the inspector defaults.
				if(player.havingBall == true)
				{
					//볼 소유 시 이동
					this.navMeshAgent.speed = this.dribbleSpeed;
				}
				else
				{

					this.navMeshAgent.speed = this.forwardSpeed;
				}
				
				Vector3			trimedDestination = this.TrimDestination(this.groundDestination);
				// The distance is measured to the unclamped destination with its height, not to
				// the trimmed ground point sent to the agent.
				Vector3		pathDelta = destination - this.transform.position;
				this.distanceToDestination = pathDelta.magnitude;
				
				//이동 연산
				if (this.distanceToDestination > 0.3f)
				{
					if (this.lookTarget != null)
					{
						// Side-step case: with sideMovingSpeed 2.0 and deltaTime 0.05, the player
						// warps 0.1 units per pass, bypassing pathfinding, and turns halfway
						// toward the look target (10 × 0.05).
						if (this.distanceToDestination < 1.0f && this.player.havingBall == false)
						{
							//스틸 시도 중에는 측면 이동
							pathDelta.Normalize();

						trimedDestination = this.TrimDestination(this.transform.position + pathDelta*this.sideMovingSpeed*deltaTime);
							this.navMeshAgent.Resume();
							this.navMeshAgent.Warp(trimedDestination);
							
							this.groundLookDestination = this.lookTarget.transform.position;
							this.groundLookDestination.y = 0.0f;
							
							this.lookDirection = this.groundLookDestination - this.transform.position;
							this.lookDirection.y = 0.0f;
							this.lookDirection.Normalize();
							
							this.transform.rotation = Quaternion.Lerp(this.transform.rotation, Quaternion.LookRotation(this.lookDirection), deltaTime*rotationSpeed);
						}
						else
						{
							// SetDestination is only issued while the agent is enabled; otherwise
							// this pass moves nothing.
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
				else
				{
					// Within 0.3 units the goal is dropped, so the next passes issue no more
					// movement and the sprite is activated once per goal.
					haveDestination = false;
					player._Tutorial_Mgr.sprite_C.gameObject.SetActive(true);
				}
			}
			else if (this.lookTarget != null)
			{
				// With no goal, the player only turns toward the look target, by 6 × deltaTime of
				// the remaining angle; at 0.05 s that is 0.3 per pass.
				this.groundLookDestination = this.lookTarget.transform.position;
				this.groundLookDestination.y = 0.0f;
				
				this.lookDirection = this.groundLookDestination - this.transform.position;
				this.lookDirection.y = 0.0f;
				this.lookDirection.Normalize();
				
				this.transform.rotation = Quaternion.Lerp(this.transform.rotation, Quaternion.LookRotation(this.lookDirection), deltaTime*6);
			}
			
			// Warps count toward velocity because it comes from the actual change in position.
			Vector3 deltaPosition = this.transform.position - previousPosition;				
			previousPosition = this.transform.position;
			
			//속도, 각 처리
			player.velocity = deltaTime > 0f ? deltaPosition/deltaTime : Vector3.zero;
			player.speed = player.velocity.magnitude;	
			// The angle is the cosine between the right axis and the direction of travel: +1 when
			// moving right, −1 when moving left, and 0 when moving straight ahead, moving straight
			// back or standing.
			player.angle = Vector3.Dot(this.transform.right, player.velocity.normalized);
			
			//상태에 따라 애니메이션 처리
			if(player.aiSystem.gameObject.activeSelf)
			{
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
	
	/// <summary>
	/// NavMeshAgent.Stop()으로 NavMeshAgent.Resume() 되지 않는 경우 발생
	/// </summary>
	public void TurnOffNav()
	{
		// After this call, MoveTo and SetGroundDestination are ignored until TurnOnNav is called;
		// SetPosition still works.
		this.Stop();
		this.isMoveable = false;
	}
	
	public void TurnOnNav()
	{
		this.isMoveable = true;
	}
	
	public void AllClear()
	{
		this.ClearLookTarget();
		this.Stop();
		this.ClearChase();
	}
	
	/// <summary>
	/// Stop does not clear chaseTarget, so a chase resumes on the next pass; AllClear also clears
	/// the chase.
	/// </summary>
	public void Stop()
	{
		this.destination = this.transform.position;
		this.groundDestination = this.transform.position;
		this.groundDestination.y = 0.0f;
		this.haveDestination = false;
		navMeshAgent.Stop();
	}
	
	/// <summary>
	/// Releasing the input stops the player. A press aims 5 units along moveDir from the player,
	/// for example x 0 with direction (1,0,0) gives x 5, which is clamped to 3 if the right edge is
	/// at x 3.
	/// </summary>
	public void Input_Event_Move(Vector3 moveDir, bool pressed)
    {
		if(!pressed)
        { 
			Stop();
			return;
		}
		
		
		
		Vector3 leftTop = leftTop_Court.transform.position;
        Vector3 rightBottom = rightBottom_Court.transform.position;
        
		Vector3 destination = player.transform.position + moveDir * 5.0f;
        // Mathf.Clamp needs its min first, so rightBottom.z must not exceed leftTop.z.
        destination.z = Mathf.Clamp(destination.z, rightBottom.z, leftTop.z);
        destination.x = Mathf.Clamp(destination.x, leftTop.x, rightBottom.x);

		MoveTo(destination);
	}
	
	public void MoveTo(Vector3 destination)
	{	
		if (this.isMoveable)
		{
			this.chaseTarget = null;
			this.destination = destination;
			this.SetGroundDestination(destination);
		}
	}
	
	/// <summary>
	/// Only the target is stored; the coroutine reads its position on every pass.
	/// </summary>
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
	/// Values inside the bounds pass through unchanged; y is zeroed only when an axis is clamped.
	/// </summary>
	private Vector3 TrimDestination_Court(Vector3 destination)
	{
		//x축
		if (destination.x < leftTop_Court.position.x)
		{
			destination.x = leftTop_Court.position.x;
			destination.y = 0.0f;
		}
		else if (rightBottom_Court.position.x < destination.x)
		{
			destination.x = rightBottom_Court.position.x;
			destination.y = 0.0f;
		}
		
		//z축
		if (destination.z < rightBottom_Court.position.z)
		{
			destination.z = rightBottom_Court.position.z;
			destination.y = 0.0f;
		}
		else if (leftTop_Court.position.z < destination.z)
		{
			destination.z = leftTop_Court.position.z;
			destination.y = 0.0f;
		}
		
		return destination;
	}
	
	private Vector3 TrimDestination(Vector3 destination)
	{

		// Flattening first means the court clamp always returns a point on the ground.
		destination.y = 0.0f;
		

		
		return this.TrimDestination_Court(destination);
	}
	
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
		// SetPosition is not gated by isMoveable. It cancels both the goal and the chase and warps
		// straight to the clamped ground point.
		position.y = 0.0f;
		
		this.chaseTarget = null;
		this.haveDestination = false;
		
		this.navMeshAgent.Resume();
		this.navMeshAgent.Warp(TrimDestination(position));
	}
}
